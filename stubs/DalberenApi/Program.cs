// Stand-in for the backend server: the five scanner routes that ApiRestService calls, on http://localhost:5080 unless --urls says otherwise.
using Dalberen.Core.Enums;
using Dalberen.Core.Models;
using Dalberen.Core.ViewModels.Scanner;
using DalberenApi;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://localhost:5080");
}

var seedPath = Path.Combine(AppContext.BaseDirectory, "seed.json");
var store = Store.Load(seedPath);
Console.WriteLine($"Seeded from {seedPath}");

var app = builder.Build();
var scanner = app.MapGroup("/api/scanner");

scanner.MapPost("/scanin", (ScanInRequestViewModel request) => Answer(() => store.ScanIn(request)));
scanner.MapPost("/batchscanin", (BatchScanInRequestViewModel request) => Answer(() => store.BatchScanIn(request)));
scanner.MapPost("/inventoryitem", (CreateInventoryRequestViewModel request) => Answer(() => store.CreateInventoryItem(request)));
scanner.MapGet("/pickinglist", () => Results.Ok(new ApiResponse<List<PickingListResponseViewModel>>
{
    Status = ResponseStatus.Ok,
    Content = store.PickingList(),
}));
scanner.MapPost("/pickinglistscan", (PickingListScanRequestViewModel request) => Answer(() => store.PickingListScan(request)));

app.Run();

// Success is 200 with Status Ok; a refusal is 400 with Status Error and one message naming what is wrong.
static IResult Answer(Action change)
{
    try
    {
        change();
        return Results.Ok(new ApiResponse { Status = ResponseStatus.Ok });
    }
    catch (RefusedException refusal)
    {
        Console.WriteLine($"Refused: {refusal.Message}");
        var response = new ApiResponse { Status = ResponseStatus.Error };
        response.ErrorResponse.Add(new ApiError { Message = refusal.Message });
        return Results.BadRequest(response);
    }
}
