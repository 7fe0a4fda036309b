/*
 * Pairs an integer InstanceId with a string UserId on the base fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IInstanceUser : IBaseInterface
    {
        int InstanceId { get; set; }
        string UserId { get; set; }
    }
}
