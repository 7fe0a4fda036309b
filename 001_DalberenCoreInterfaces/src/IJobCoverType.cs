/*
 * Named record built on the IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IJobCoverType : IBaseInterface
    {
        string Name { get; set; }
    }
}
