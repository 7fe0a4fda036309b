/*
 * Record contract adding AppId, Name and DocumentName to the IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IAppDocumentTemplate : IBaseInterface
    {
        int AppId { get; set; }
        string Name { get; set; }
        string DocumentName { get; set; }
    }
}
