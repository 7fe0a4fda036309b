// Stand-in for the backend server: its records and its in-memory store, seeded from seed.json.
using System.Text.Json;
using Dalberen.Core.Enums;
using Dalberen.Core.Interfaces;
using Dalberen.Core.ViewModels.Scanner;

namespace DalberenApi;

public abstract class Record : IBaseInterface
{
    public int Id { get; set; }
    public bool Deleted { get; set; }
    public DateTimeOffset DateCreated { get; set; }
    public DateTimeOffset DateModified { get; set; }
    public string ModifiedUserId { get; set; } = "";
    public string CreatedUserId { get; set; } = "";

    public void Stamp(string userId, DateTimeOffset now, bool created = false)
    {
        if (created)
        {
            DateCreated = now;
            CreatedUserId = userId;
        }
        DateModified = now;
        ModifiedUserId = userId;
    }
}

public sealed class InventoryLocation : Record, IInventoryLocation
{
    public int InventoryWarehouseId { get; set; }
    public string Name { get; set; } = "";
    public bool IsNonWarehouseLocation { get; set; }
    public InventoryLocationType InventoryLocationType { get; set; }
    public int? Row { get; set; }
    public int? Shelf { get; set; }
    public int? Bay { get; set; }
    public string Notes { get; set; } = "";
}

/// <summary>One stay of an inventory item at a location; DateTo null while the item is still there.</summary>
public sealed class InventoryItemLocation : Record, IInventoryItemLocation
{
    public int InventoryItemId { get; set; }
    public int InventoryLocationId { get; set; }
    public DateTimeOffset DateFrom { get; set; }
    public DateTimeOffset? DateTo { get; set; }
    public string OperatorId { get; set; } = "";
    public string Notes { get; set; } = "";
}

/// <summary>A job cost is on the picking list while InventoryItemId is null.</summary>
public sealed class JobCost : Record, IJobCost
{
    public int JobId { get; set; }
    public int? AccountJobCallTypeId { get; set; }
    public int? PartId { get; set; }
    public int? ProductId { get; set; }
    public int? InventoryItemId { get; set; }
    public int JobCostTypeId { get; set; }
    public string Description { get; set; } = "";
    public string Notes { get; set; } = "";
    public decimal Cost { get; set; }
    public decimal Fee { get; set; }
    public decimal Margin { get; set; }
    public decimal Total { get; set; }
}

public sealed record Product(int Id, string Name);

public sealed record InventoryItem(int Id, int ProductId, string Barcode);

/// <summary>A request the store turns down; its message is the answer's ErrorResponse.</summary>
public sealed class RefusedException(string message) : Exception(message);

public sealed class Store
{
    private const string SeedUser = "seed";

    private sealed record SeedItem(int Id, int ProductId, string Barcode, int InventoryLocationId);

    private sealed class Seed
    {
        public List<InventoryLocation> Locations { get; set; } = [];
        public List<Product> Products { get; set; } = [];
        public List<SeedItem> InventoryItems { get; set; } = [];
        public List<JobCost> JobCosts { get; set; } = [];
    }

    private readonly object _lock = new();
    private readonly Dictionary<int, InventoryLocation> _locations = [];
    private readonly Dictionary<int, Product> _products = [];
    private readonly Dictionary<int, InventoryItem> _items = [];
    private readonly Dictionary<int, JobCost> _jobCosts = [];
    private readonly List<InventoryItemLocation> _stays = [];

    public static Store Load(string path)
    {
        var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web))
            ?? throw new InvalidDataException($"{path} holds no seed");
        var store = new Store();
        var now = DateTimeOffset.Now;
        foreach (var location in seed.Locations)
        {
            location.Stamp(SeedUser, now, created: true);
            store._locations.Add(location.Id, location);
        }
        foreach (var product in seed.Products)
        {
            store._products.Add(product.Id, product);
        }
        foreach (var item in seed.InventoryItems)
        {
            var location = store.FindLocation(item.InventoryLocationId);
            var product = store.FindProduct(item.ProductId);
            var created = new InventoryItem(item.Id, product.Id, item.Barcode);
            store._items.Add(created.Id, created);
            store.Move(created, location, SeedUser, "Seeded", now);
        }
        foreach (var jobCost in seed.JobCosts)
        {
            jobCost.Stamp(SeedUser, now, created: true);
            store._jobCosts.Add(jobCost.Id, jobCost);
        }
        return store;
    }

    public void ScanIn(ScanInRequestViewModel request)
    {
        lock (_lock)
        {
            var item = FindItem(request.InventoryItemId, request.BarcodeId);
            var location = FindLocation(request.InventoryLocationId);
            var from = Move(item, location, request.OperatorId, request.InventoryLocationReason, DateTimeOffset.Now);
            Console.WriteLine($"Moved inventory item {item.Id} ({item.Barcode}) from location {from} to location {location.Id} by {request.OperatorId} ({request.InventoryLocationReason})");
        }
    }

    public void BatchScanIn(BatchScanInRequestViewModel request)
    {
        lock (_lock)
        {
            if (request.Items == null || request.Items.Count == 0)
            {
                throw new RefusedException("No items to scan in");
            }
            // Everything is checked before anything moves, so a refusal leaves every item where it was.
            var items = request.Items.Select(i => FindItem(i.InventoryItemId, i.BarcodeId)).Distinct().ToList();
            var location = FindLocation(request.InventoryLocationId);
            var now = DateTimeOffset.Now;
            foreach (var item in items)
            {
                var from = Move(item, location, request.OperatorId, request.InventoryLocationReason, now);
                Console.WriteLine($"Batch moved inventory item {item.Id} ({item.Barcode}) from location {from} to location {location.Id} by {request.OperatorId} ({request.InventoryLocationReason})");
            }
        }
    }

    public void CreateInventoryItem(CreateInventoryRequestViewModel request)
    {
        lock (_lock)
        {
            var product = FindProduct(request.ProductId);
            var location = FindLocation(request.InventoryLocationId);
            if (string.IsNullOrWhiteSpace(request.BarCodeId))
            {
                throw new RefusedException("Barcode is empty");
            }
            if (_items.Values.Any(i => i.Barcode == request.BarCodeId))
            {
                throw new RefusedException($"Barcode {request.BarCodeId} is already in use");
            }
            var item = new InventoryItem(_items.Keys.DefaultIfEmpty(0).Max() + 1, product.Id, request.BarCodeId);
            _items.Add(item.Id, item);
            Move(item, location, request.OperatorId, "Created", DateTimeOffset.Now);
            Console.WriteLine($"Created inventory item {item.Id} ({item.Barcode}) of product {product.Id} at location {location.Id} by {request.OperatorId}");
        }
    }

    public List<PickingListResponseViewModel> PickingList()
    {
        lock (_lock)
        {
            return _jobCosts.Values
                .Where(j => j.InventoryItemId == null && !j.Deleted)
                .OrderBy(j => j.Id)
                .Select(j => new PickingListResponseViewModel { JobCostId = j.Id, JobId = j.JobId, Description = j.Description })
                .ToList();
        }
    }

    public void PickingListScan(PickingListScanRequestViewModel request)
    {
        lock (_lock)
        {
            if (!_jobCosts.TryGetValue(request.JobCostId, out var jobCost) || jobCost.Deleted)
            {
                throw new RefusedException($"Job cost {request.JobCostId} not found");
            }
            if (jobCost.InventoryItemId != null)
            {
                throw new RefusedException($"Job cost {jobCost.Id} is already picked");
            }
            var item = FindItem(request.InventoryItemId, request.BarcodeId);
            var location = FindLocation(request.InventoryLocationId);
            var now = DateTimeOffset.Now;
            jobCost.InventoryItemId = item.Id;
            jobCost.Stamp(request.OperatorId ?? "", now);
            var from = Move(item, location, request.OperatorId, request.InventoryLocationReason, now);
            Console.WriteLine($"Picked inventory item {item.Id} ({item.Barcode}) for job cost {jobCost.Id} (job {jobCost.JobId}) and moved it from location {from} to location {location.Id} by {request.OperatorId} ({request.InventoryLocationReason})");
        }
    }

    private InventoryItem FindItem(int inventoryItemId, string? barcode)
    {
        if (inventoryItemId != 0)
        {
            return _items.GetValueOrDefault(inventoryItemId)
                ?? throw new RefusedException($"Inventory item {inventoryItemId} not found");
        }
        if (string.IsNullOrWhiteSpace(barcode))
        {
            throw new RefusedException("No inventory item or barcode given");
        }
        return _items.Values.FirstOrDefault(i => i.Barcode == barcode)
            ?? throw new RefusedException($"Barcode {barcode} not found");
    }

    private InventoryLocation FindLocation(int id) =>
        _locations.TryGetValue(id, out var location) && !location.Deleted
            ? location
            : throw new RefusedException($"Inventory location {id} not found");

    private Product FindProduct(int id) =>
        _products.GetValueOrDefault(id) ?? throw new RefusedException($"Product {id} not found");

    /// <summary>Ends the item's open stay and starts one at the location; answers the location it left ("none" if new).</summary>
    private string Move(InventoryItem item, InventoryLocation location, string? operatorId, string? reason, DateTimeOffset now)
    {
        operatorId ??= "";
        var open = _stays.FirstOrDefault(s => s.InventoryItemId == item.Id && s.DateTo == null);
        if (open != null)
        {
            open.DateTo = now;
            open.Stamp(operatorId, now);
        }
        var stay = new InventoryItemLocation
        {
            Id = _stays.Count + 1,
            InventoryItemId = item.Id,
            InventoryLocationId = location.Id,
            DateFrom = now,
            OperatorId = operatorId,
            Notes = reason ?? "",
        };
        stay.Stamp(operatorId, now, created: true);
        _stays.Add(stay);
        return open?.InventoryLocationId.ToString() ?? "none";
    }
}
