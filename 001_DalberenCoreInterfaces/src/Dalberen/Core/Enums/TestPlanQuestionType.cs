namespace Dalberen.Core.Enums
{
    /// <summary>
    /// Names the kind of answer a test plan question takes (ITestPlanQuestion). Its members are defined by the backend; none is named here.
    /// </summary>
    public enum TestPlanQuestionType
    {
    }
}
