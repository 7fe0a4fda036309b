/*
 * Named record built on the IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IProductType : IBaseInterface
    {

        string Name { get; set; }
    }
}
