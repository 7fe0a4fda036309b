namespace Dalberen.Core.ViewModels.Scanner
{
    /// <summary>
    /// Creates an inventory item of a product under a new barcode at a location.
    /// </summary>
    public class CreateInventoryRequestViewModel
    {
        public string OperatorId { get; set; }
        public int ProductId { get; set; }
        public string BarCodeId { get; set; }
        public int InventoryLocationId { get; set; }
    }
}
