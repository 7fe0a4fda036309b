/*
 * Named record built on the IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IService : IBaseInterface
    {
        string Name { get; set; }
    }
}
