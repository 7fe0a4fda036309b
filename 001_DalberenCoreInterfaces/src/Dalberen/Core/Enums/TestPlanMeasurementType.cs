namespace Dalberen.Core.Enums
{
    /// <summary>
    /// Names the measurement an answer to a test plan question is given in (ITestPlanQuestion). Its members are defined by the backend; none is named here.
    /// </summary>
    public enum TestPlanMeasurementType
    {
    }
}
