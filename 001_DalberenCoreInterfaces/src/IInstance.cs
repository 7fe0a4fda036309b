/*
 * Record contract adding only a Name to the IBaseInterface fields.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IInstance : IBaseInterface
    {
        string Name { get; set; }
    }
}
