/*
 * Supplier contract adding an InstanceId and Name to the base fields.
 */
using Dalberen.Core.Enums;

namespace Dalberen.Core.Interfaces
{
    public interface ISupplier : IBaseInterface
    {
        int InstanceId { get; set; }
        string Name { get; set; }
    }
}
