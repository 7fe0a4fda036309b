/*
 * Photo contract under a JobId with a JobPhotoType, location, external id, a required status id
 * and a FilesJson string.
 */
using Dalberen.Core.Enums;

namespace Dalberen.Core.Interfaces
{
    public interface IJobPhoto : IBaseInterface
    {
        int JobId { get; set; }
        string Name { get; set; }
        JobPhotoType Type { get; set; }
        string Location { get; set; }
        string ExternalId { get; set; }
        int AccountJobStatusId { get; set; }
        string FilesJson { get; set; }
    }
}
