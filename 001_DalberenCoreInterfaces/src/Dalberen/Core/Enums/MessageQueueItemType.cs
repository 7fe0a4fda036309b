namespace Dalberen.Core.Enums
{
    /// <summary>
    /// Names the kind of a queued message (IMessageQueueItem). Its members are defined by the backend; none is named here.
    /// </summary>
    public enum MessageQueueItemType
    {
    }
}
