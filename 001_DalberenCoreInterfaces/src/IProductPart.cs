/*
 * Joins a ProductId to a PartId with an integer Quantity.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IProductPart : IBaseInterface
    {
        int ProductId { get; set; }
        int PartId { get; set; }
        int Quantity { get; set; }
    }
}
