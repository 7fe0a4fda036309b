/*
 * Record contract tying an inventory item id to a location id from a DateFrom, with operator and
 * notes.
 */
using Dalberen.Core.Enums;
using System;

namespace Dalberen.Core.Interfaces
{
    public interface IInventoryItemLocation : IBaseInterface
    {
        int InventoryItemId { get; set; }
        int InventoryLocationId { get; set; }
        DateTimeOffset DateFrom { get; set; }
        /// <summary>
        /// Nullable, unlike DateFrom, so a record can have no end date.
        /// </summary>
        DateTimeOffset? DateTo { get; set; }
        string OperatorId { get; set; }
        string Notes { get; set; }
    }
}
