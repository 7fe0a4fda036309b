/*
 * Group contract under a TestPlanServiceId, ordered by SortOrder, with an optional ParentId.
 */
namespace Dalberen.Core.Interfaces
{
    public interface ITestPlanQuestionGroup : IBaseInterface
    {
        string Name { get; set; }
        int SortOrder { get; set; }
        int TestPlanServiceId { get; set; }
        int? ParentId { get; set; }
    }


}
