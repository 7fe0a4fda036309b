/*
 * Answer contract tying a TestPlanId to a JobId, holding responses as a JSON string, with a
 * completion flag and an optional approver and approval time.
 */
using Dalberen.Core.Enums;

namespace Dalberen.Core.Interfaces
{
    public interface ITestPlanAnswer : IBaseInterface
    {
        int TestPlanId { get; set; }
        int JobId { get; set; }
        string Name { get; set; }
        string TestPlanResponseJson { get; set; }
        bool IsComplete { get; set; }
        string ApprovedByUserId { get; set; }
        System.DateTimeOffset? ApprovedByDateTime { get; set; }
    }
}
