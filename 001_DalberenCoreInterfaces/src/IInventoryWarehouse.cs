/*
 * Record contract adding an InstanceId and Name to the IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IInventoryWarehouse : IBaseInterface
    {
        int InstanceId { get; set; }
        string Name { get; set; }
    }
}
