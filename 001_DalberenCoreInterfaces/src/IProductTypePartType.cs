/*
 * Pairs a PartTypeId with a ProductTypeId; both are required integers.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IProductTypePartType : IBaseInterface
    {
        int PartTypeId { get; set; }
        int ProductTypeId { get; set; }
    }
}
