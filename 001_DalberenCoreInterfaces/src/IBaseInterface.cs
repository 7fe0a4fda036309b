/*
 * Base contract that every interface here except IUser extends, giving each an integer Id, a
 * Deleted flag, DateTimeOffset created and modified times, and creator and modifier user ids.
 */
using System;

namespace Dalberen.Core.Interfaces
{
    public interface IBaseInterface
    {
        int Id { get; set; }
        bool Deleted { get; set; }
        DateTimeOffset DateCreated { get; set; }
        DateTimeOffset DateModified { get; set; }
        string ModifiedUserId { get; set; }
        string CreatedUserId { get; set; }
    }
}
