// Stand-in for MAUI's SecureStorage (Microsoft.Maui.Storage), whose net10.0 build only throws: an in-memory store seeded by the device.
namespace Microsoft.Maui.Storage;

public static class SecureStorage
{
    private static readonly Dictionary<string, string> _values = new();

    /// <summary>The stored value, or null when the key is missing.</summary>
    public static Task<string?> GetAsync(string key)
    {
        lock (_values) return Task.FromResult(_values.TryGetValue(key, out var value) ? value : null);
    }

    /// <summary>Replaces everything stored with these values (the device's key=value arguments).</summary>
    internal static void Seed(IEnumerable<KeyValuePair<string, string>> values)
    {
        lock (_values)
        {
            _values.Clear();
            foreach (var (key, value) in values) _values[key] = value;
        }
    }
}
