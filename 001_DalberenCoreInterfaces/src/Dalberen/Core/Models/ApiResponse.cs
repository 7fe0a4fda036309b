using System.Collections.Generic;
using Dalberen.Core.Enums;

namespace Dalberen.Core.Models
{
    /// <summary>
    /// The answer to every backend call. A failed answer carries at least one entry in
    /// ErrorResponse, which the screens show.
    /// </summary>
    public class ApiResponse
    {
        public ResponseStatus Status { get; set; }
        public List<ApiError> ErrorResponse { get; set; } = new List<ApiError>();
    }

    /// <summary>
    /// An answer that also carries what was asked for.
    /// </summary>
    public class ApiResponse<T> : ApiResponse
    {
        public T Content { get; set; }
    }

    public class ApiError
    {
        public string Message { get; set; }
    }
}
