/*
 * User contract standing apart from IBaseInterface: it has no Id and keeps its creation and
 * modification times as DateTime, with CreatedBy and ModifiedBy strings.
 */
using System;

namespace Dalberen.Core.Interfaces
{
    public interface IUser
    {
        string CurrentInstanceName { get; set; }
        int CurrentInstanceId { get; set; }
        /// <summary>
        /// Allowed instances and allowed services are each held as one JSON string rather than as
        /// typed lists.
        /// </summary>
        string AllowedInstanceJson { get; set; }
        string AllowedServiceJson { get; set; }
        string Fullname { get; set; }
        string Firstname { get; set; }
        string Surname { get; set; }
        string Email { get; set; }
        bool IsLockedOut { get; set; }
        bool IsUserAdmin { get; set; }
        bool IsTestPlanApprover { get; set; }
        bool IsEngineer { get; set; }
        bool Deleted { get; set; }
        DateTime DateCreated { get; set; }
        DateTime DateModified { get; set; }
        string ModifiedBy { get; set; }
        string CreatedBy { get; set; }
    }
}
