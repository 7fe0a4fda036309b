/*
 * Job event contract with a JobEventType, title, text, event date, an optional status id and an
 * external id string.
 */
using Dalberen.Core.Enums;
using System;

namespace Dalberen.Core.Interfaces
{
    public interface IJobEvent : IBaseInterface
    {
        int JobId { get; set; }
        int? AccountJobStatusId { get; set; }
        JobEventType Type { get; set; }
        string Title { get; set; }
        string Text { get; set; }
        DateTimeOffset EventDate { get; set; }
        string ExternalId { get; set; }
    }
}
