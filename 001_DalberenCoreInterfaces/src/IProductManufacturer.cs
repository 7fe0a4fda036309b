/*
 * Named record built on the IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IProductManufacturer : IBaseInterface
    {
        string Name { get; set; }
    }
}
