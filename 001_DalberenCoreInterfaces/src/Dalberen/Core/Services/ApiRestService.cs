/*
 * Sends each scanner request to the backend and turns every reply into an ApiResponse the screens
 * can read. The public methods only choose the HTTP method, route and body. SendAsync does the
 * work: it resolves the route against the base address, sends the body as JSON, reads the reply as
 * the awaited type, and then passes it on or replaces it with one built by Failed. The HttpClient
 * and base address are static, so all instances share them, and SetServerSelection affects every
 * call that starts after it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Dalberen.Core.Enums;
using Dalberen.Core.Models;
using Dalberen.Core.ViewModels.Scanner;

namespace Dalberen.Core.Services
{
    /// <summary>
    /// Calls the backend's scanner routes. Every failure comes back as a response whose Status is
    /// not Ok and whose ErrorResponse holds at least one message; no call throws.
    /// </summary>
    public class ApiRestService
    {
        public const string TestServerAddress = "http://localhost:5080/";
        public const string LiveServerAddress = "http://localhost:5081/";

        private static readonly HttpClient _httpClient = new HttpClient();
        /// <summary>
        /// Calls go to the Test server until SetServerSelection picks another one.
        /// </summary>
        private static Uri _baseAddress = new Uri(TestServerAddress);

        /// <summary>
        /// 0 selects the Test server and 1 the Live server; any other value throws and leaves the
        /// selection as it was.
        /// </summary>
        public static void SetServerSelection(int serverSelection)
        {
            _baseAddress = serverSelection switch
            {
                0 => new Uri(TestServerAddress),
                1 => new Uri(LiveServerAddress),
                _ => throw new ArgumentOutOfRangeException(nameof(serverSelection), serverSelection, "0 is Test and 1 is Live."),
            };
        }

        public Task<ApiResponse> ScanInAsync(ScanInRequestViewModel request) =>
            SendAsync<ApiResponse>(HttpMethod.Post, "api/scanner/scanin", request);

        public Task<ApiResponse> BatchScanInAsync(BatchScanInRequestViewModel request) =>
            SendAsync<ApiResponse>(HttpMethod.Post, "api/scanner/batchscanin", request);

        public Task<ApiResponse> CreateInventoryItemAsync(CreateInventoryRequestViewModel request) =>
            SendAsync<ApiResponse>(HttpMethod.Post, "api/scanner/inventoryitem", request);

        /// <summary>
        /// A GET with a null body, so SendAsync attaches no content.
        /// </summary>
        public Task<ApiResponse<List<PickingListResponseViewModel>>> GetPickingListAsync() =>
            SendAsync<ApiResponse<List<PickingListResponseViewModel>>>(HttpMethod.Get, "api/scanner/pickinglist", null);

        public Task<ApiResponse> PickingListScanAsync(PickingListScanRequestViewModel request) =>
            SendAsync<ApiResponse>(HttpMethod.Post, "api/scanner/pickinglistscan", request);

        /// <summary>
        /// The new() constraint lets Failed build an error answer of the exact type the caller
        /// awaits. A failed GetPickingListAsync therefore still gives an
        /// ApiResponse&lt;List&lt;PickingListResponseViewModel&gt;&gt;, with Content null.
        /// </summary>
        private static async Task<T> SendAsync<T>(HttpMethod method, string route, object body) where T : ApiResponse, new()
        {
            try
            {
                // The routes have no leading slash and both base addresses end in one, so the
                // route is appended to the base path rather than replacing its last segment.
                using var request = new HttpRequestMessage(method, new Uri(_baseAddress, route));
                if (body != null)
                {
                    request.Content = JsonContent.Create(body, body.GetType());
                }
                // Nothing after these awaits touches the UI, so they do not resume on the caller's
                // context.
                using var response = await _httpClient.SendAsync(request).ConfigureAwait(false);
                T result = null;
                try
                {
                    // A body that is empty or is not JSON of this shape throws here. The catch
                    // leaves result null, so the HTTP status chooses the message.
                    result = await response.Content.ReadFromJsonAsync<T>().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // Not a response body; reported below from the HTTP status.
                }
                // Success needs both an Ok status in the body and a 2xx HTTP status.
                if (result != null && result.Status == ResponseStatus.Ok && response.IsSuccessStatusCode)
                {
                    return result;
                }
                // A backend error that carries messages is passed on whatever its HTTP status, for
                // example a 400 with Status Error and one message. An error with no messages, or
                // an Ok body under a non-2xx status, falls through so the caller still gets a
                // message.
                if (result != null && result.Status != ResponseStatus.Ok && result.ErrorResponse?.Count > 0)
                {
                    return result;
                }
                // For example, a 500 with an unreadable body gives "The server answered 500 " plus
                // the reason phrase. A 2xx whose body could not be read, or had no status, gives
                // the first message.
                return Failed<T>(response.IsSuccessStatusCode
                    ? "The server's answer could not be read."
                    : $"The server answered {(int)response.StatusCode} {response.ReasonPhrase}.");
            }
            catch (Exception exception)
            {
                // Failures to send land here with the exception's message, such as no connection,
                // a name that does not resolve, or the HttpClient timeout.
                return Failed<T>("The server could not be reached: " + exception.Message);
            }
        }

        private static T Failed<T>(string message) where T : ApiResponse, new()
        {
            // ErrorResponse starts as an empty list from its initializer, so Add needs no null
            // check; Content keeps its default.
            var response = new T { Status = ResponseStatus.Error };
            response.ErrorResponse.Add(new ApiError { Message = message });
            return response;
        }
    }
}
