/*
 * Record contract holding a flat set of string columns under an InstanceId, alongside the
 * IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IInventoryLegacy : IBaseInterface
    {
        int InstanceId { get; set; }
        string Commodity { get; set; }
        string JobRef { get; set; }
        string BoxNo { get; set; }
        string FlightKit { get; set; }
        string Description { get; set; }
        string PartNo { get; set; }
        string CameFrom { get; set; }
        string ReusedOn { get; set; }
        /// <summary>
        /// Kept as a string, as is InitialJSTDate, so nothing here enforces a date format.
        /// </summary>
        string DateFrom { get; set; }
        string Note { get; set; }
        string St { get; set; }
        string InitialReused { get; set; }
        string InitialJSTDate { get; set; }
        string Manufacturer { get; set; }
    }
}
