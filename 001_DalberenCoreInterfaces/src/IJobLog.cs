/*
 * Job log entry contract: a JobId with a title and text.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IJobLog : IBaseInterface
    {
        int JobId { get; set; }
        string Title { get; set; }
        string Text { get; set; }
    }
}
