/*
 * Named record built on the IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface ITestPlanService : IBaseInterface
    {
        string Name { get; set; }
    }
}
