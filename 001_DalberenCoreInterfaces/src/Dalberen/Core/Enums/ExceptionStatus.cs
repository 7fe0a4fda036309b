/*
 * Lists the states an exception can be in, each with a fixed integer and one label given both as a
 * Display name and as a Description, so either lookup yields the same text.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Dalberen.Core.Enums
{
    /// <summary>
    /// No member is 0, so default(ExceptionStatus) matches no named state.
    /// </summary>
    public enum ExceptionStatus
    {
        [DisplayAttribute(Name = "Pending")]
        [Description("Pending")]
        Pending = 100,
        [DisplayAttribute(Name = "Awaiting Customer")]
        [Description("Awaiting Customer")]
        AwaitingCustomer = 200,
        [DisplayAttribute(Name = "Awaiting Supervisor")]
        [Description("Awaiting Supervisor")]
        AwaitingSupervisor = 300,
        [DisplayAttribute(Name = "Customer Responded")]
        [Description("Customer Responded")]
        CustomerResponded = 400,
        [DisplayAttribute(Name = "Supervisor Responded")]
        [Description("Supervisor Responded")]
        SupervisorResponded = 500,
        [DisplayAttribute(Name = "Blocked")]
        [Description("Blocked")]
        Blocked = 600,
        [DisplayAttribute(Name = "Other")]
        [Description("Other")]
        Other = 1000,
        /// <summary>
        /// Resolved is 700 even though it is declared after Other (1000), so sorting by value
        /// places it between Blocked and Other.
        /// </summary>
        [DisplayAttribute(Name = "Resolved")]
        [Description("Resolved")]
        Resolved = 700,
        [DisplayAttribute(Name = "Unknown")]
        [Description("Unknown")]
        Unknown = 2000,
    }
}
