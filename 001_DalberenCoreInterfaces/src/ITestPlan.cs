/*
 * Named record built on the IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface ITestPlan : IBaseInterface
    {
        string Name { get; set; }
    }
}
