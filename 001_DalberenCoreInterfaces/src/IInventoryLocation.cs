/*
 * Location record contract under a warehouse id, with a type enum, a non-warehouse flag, optional
 * row, shelf and bay numbers, and notes.
 */
using Dalberen.Core.Enums;

namespace Dalberen.Core.Interfaces
{
    public interface IInventoryLocation : IBaseInterface
    {
        int InventoryWarehouseId { get; set; }
        string Name { get; set; }
        bool IsNonWarehouseLocation { get; set; }
        InventoryLocationType InventoryLocationType { get; set; }
        /// <summary>
        /// Nullable, so any position part can be left unset.
        /// </summary>
        int? Row { get; set; }
        int? Shelf { get; set; }
        int? Bay { get; set; }
        string Notes { get; set; }
    }
}
