using System.Collections.Generic;

namespace Dalberen.Core.ViewModels.Scanner
{
    /// <summary>
    /// Moves every item in Items to one location.
    /// </summary>
    public class BatchScanInRequestViewModel
    {
        public string OperatorId { get; set; }
        public int InventoryLocationId { get; set; }
        public string InventoryLocationReason { get; set; }
        public List<BatchScanInItemViewModel> Items { get; set; } = new List<BatchScanInItemViewModel>();
    }
}
