/*
 * Payment contract under a JobId and payment type id, recording title, description, transaction
 * and auth code strings and a decimal Amount.
 */
namespace Dalberen.Core.Interfaces
{
    public interface IJobPayment : IBaseInterface
    {
        int JobId { get; set; }
        int JobPaymentTypeId { get; set; }        
        string Title { get; set; }
        string Description { get; set; }
        string TransactionId { get; set; }
        string AuthCode { get; set; }
        decimal Amount { get; set; }
    }
}
