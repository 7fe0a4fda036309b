/*
 * Lists exception categories with fixed integers, each labelled identically through Display and
 * Description; no member is 0.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Dalberen.Core.Enums
{
    public enum ExceptionType
    {
        [DisplayAttribute(Name = "Task Direction")]
        [Description("Task Direction")]
        TaskDirection = 100,
        [DisplayAttribute(Name = "Task Output")]
        [Description("Task Output")]
        TaskOutput = 200,
        /// <summary>
        /// 250 sits between TaskOutput (200) and Blocked (300), so value order still matches
        /// declaration order.
        /// </summary>
        [DisplayAttribute(Name = "Contract Review")]
        [Description("Contract Review")]
        ContractReview = 250,
        [DisplayAttribute(Name = "Blocked")]
        [Description("Blocked")]
        Blocked = 300,
        [DisplayAttribute(Name = "Other")]
        [Description("Other")]
        Other = 1000,
    }
}
