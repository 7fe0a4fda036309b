namespace Dalberen.Core.Enums
{
    /// <summary>
    /// Names the kind of an entry on a job's timeline (IJobEvent). Its members are defined by the backend; none is named here.
    /// </summary>
    public enum JobEventType
    {
    }
}
