namespace Dalberen.Core.ViewModels.Scanner
{
    /// <summary>
    /// Picks an inventory item, found by InventoryItemId or else by BarcodeId, for a job cost and
    /// moves it to a location.
    /// </summary>
    public class PickingListScanRequestViewModel
    {
        public string OperatorId { get; set; }
        public int JobCostId { get; set; }
        public int InventoryItemId { get; set; }
        public string BarcodeId { get; set; }
        public int InventoryLocationId { get; set; }
        public string InventoryLocationReason { get; set; }
    }
}
