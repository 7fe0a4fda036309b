namespace Dalberen.Core.ViewModels.Scanner
{
    /// <summary>
    /// One item of a batch, found by InventoryItemId or else by BarcodeId.
    /// </summary>
    public class BatchScanInItemViewModel
    {
        public int InventoryItemId { get; set; }
        public string BarcodeId { get; set; }
    }
}
