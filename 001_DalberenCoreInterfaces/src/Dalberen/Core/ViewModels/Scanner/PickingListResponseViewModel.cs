namespace Dalberen.Core.ViewModels.Scanner
{
    /// <summary>
    /// One open job cost still waiting for its inventory item.
    /// </summary>
    public class PickingListResponseViewModel
    {
        public int JobCostId { get; set; }
        public int JobId { get; set; }
        public string Description { get; set; }
    }
}
