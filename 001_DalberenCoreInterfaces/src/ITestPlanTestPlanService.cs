/*
 * Links a TestPlanId to a TestPlanServiceId with a SortOrder.
 */
namespace Dalberen.Core.Interfaces
{
    public interface ITestPlanTestPlanService : IBaseInterface
    {
        int TestPlanId { get; set; }
        int TestPlanServiceId { get; set; }
        int SortOrder { get; set; }
    }
}
