namespace Dalberen.Core.ViewModels.Scanner
{
    /// <summary>
    /// Moves one inventory item, found by InventoryItemId or else by BarcodeId, to a location.
    /// </summary>
    public class ScanInRequestViewModel
    {
        public string OperatorId { get; set; }
        public int InventoryItemId { get; set; }
        public string BarcodeId { get; set; }
        public int InventoryLocationId { get; set; }
        public string InventoryLocationReason { get; set; }
    }
}
