/*
 * Named record built on the IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IPartType : IBaseInterface
    {
        string Name { get; set; }
    }
}
