/*
 * Tests the REST client's static server selection: an unreachable server must yield an error
 * response with a message, and an unknown selection must throw. Tests run one at a time because
 * the selection is shared static state and the test server binds one fixed port.
 */
using Dalberen.Core.Enums;
using Dalberen.Core.Services;
using Dalberen.Core.ViewModels.Scanner;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalberen.Tests;

public class ApiRestServiceTests
{
    [Fact]
    public async Task A_call_to_a_server_that_is_not_there_fails_with_a_message()
    {
        // Selection 1 is the live server, which the tests cannot reach; the finally block restores
        // selection 0 for later tests.
        ApiRestService.SetServerSelection(1);
        try
        {
            var response = await new ApiRestService().ScanInAsync(new ScanInRequestViewModel { InventoryItemId = 1, InventoryLocationId = 1 });

            Assert.Equal(ResponseStatus.Error, response.Status);
            Assert.False(string.IsNullOrWhiteSpace(response.ErrorResponse[0].Message));
        }
        finally
        {
            ApiRestService.SetServerSelection(0);
        }
    }

    [Fact]
    public void A_selection_other_than_test_or_live_throws()
    {
        Assert.ThrowsAny<ArgumentException>(() => ApiRestService.SetServerSelection(2));
    }
}
