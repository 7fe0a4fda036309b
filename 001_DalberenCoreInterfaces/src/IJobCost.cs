/*
 * Job cost line contract with a required JobId and JobCostTypeId, nullable links to a call type,
 * part, product or inventory item, and four decimal amounts.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IJobCost : IBaseInterface
    {
        int JobId { get; set; }
        int? AccountJobCallTypeId { get; set; }
        int? PartId { get; set; }
        int? ProductId { get; set; }
        int? InventoryItemId { get; set; }
        int JobCostTypeId { get; set; }
        string Description { get; set; }
        string Notes { get; set; }
        decimal Cost { get; set; }
        decimal Fee { get; set; }
        decimal Margin { get; set; }
        /// <summary>
        /// Set on its own; nothing here computes it from Cost, Fee or Margin.
        /// </summary>
        decimal Total { get; set; }
    }
}
