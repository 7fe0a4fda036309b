/*
 * Named record built on the IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IJobPaymentType : IBaseInterface
    {
        string Name { get; set; }
    }
}
