/*
 * Price check contract under a SupplierId, with nullable product and part ids, a check date, URL,
 * decimal UnitCost and notes.
 */
using System;

namespace Dalberen.Core.Interfaces
{
    public interface ISupplierPrice : IBaseInterface
    {
        int SupplierId { get; set; }
        int? ProductId { get; set; }
        int? PartId { get; set; }
        DateTimeOffset DateChecked { get; set; }
        string Url { get; set; }
        decimal UnitCost { get; set; }
        string Notes { get; set; }
    }
}
