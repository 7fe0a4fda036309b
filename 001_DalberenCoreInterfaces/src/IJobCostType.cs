/*
 * Record contract adding a Name and an integer Type code.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IJobCostType : IBaseInterface
    {

        string Name { get; set; }
        int Type { get; set; }
    }
}
