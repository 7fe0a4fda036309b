namespace Dalberen.Core.Enums
{
    /// <summary>
    /// Names the kind of a photo on a job (IJobPhoto). Its members are defined by the backend; none is named here.
    /// </summary>
    public enum JobPhotoType
    {
    }
}
