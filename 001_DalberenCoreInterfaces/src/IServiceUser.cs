/*
 * Pairs an integer ServiceId with a string UserId on the base fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IServiceUser : IBaseInterface
    {
        int ServiceId { get; set; }
        string UserId { get; set; }
    }
}
