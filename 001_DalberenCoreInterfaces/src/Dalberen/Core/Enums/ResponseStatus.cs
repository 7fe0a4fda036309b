using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Dalberen.Core.Enums
{
    /// <summary>
    /// Outcome of a call to the backend. No member is 0, so an answer without a status is not Ok.
    /// </summary>
    public enum ResponseStatus
    {
        [DisplayAttribute(Name = "Ok")]
        [Description("Ok")]
        Ok = 100,
        [DisplayAttribute(Name = "Error")]
        [Description("Error")]
        Error = 200,
    }
}
