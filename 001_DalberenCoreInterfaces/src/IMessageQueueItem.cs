/*
 * Queue item contract with a name, external id, item type enum, string Data payload and a nullable
 * processed time.
 */
using Dalberen.Core.Enums;
using System;

namespace Dalberen.Core.Interfaces
{
    public interface IMessageQueueItem : IBaseInterface
    {
        string Name { get; set; }
        string ExternalId { get; set; }
        MessageQueueItemType ItemType { get; set; }
        string Data { get; set; }
        DateTimeOffset? DateTimeProcessed { get; set; }
    }
}
