// Stand-in for Android's resource table: the app's layout and id constants and its embedded layouts.
using System.Reflection;
using System.Xml.Linq;

namespace AndroidStandIn;

/// <summary>
/// Reads the constants that the build step wrote into the app
/// (_Microsoft.Android.Resource.Designer.ResourceConstant) and the layouts it embedded.
/// </summary>
internal static class AppResources
{
    private static Assembly? _app;
    private static Dictionary<int, string> _layouts = new();
    private static Dictionary<string, int> _ids = new();

    internal static void Load(Assembly app)
    {
        _app = app;
        _layouts = Constants("Layout").ToDictionary(c => c.Value, c => c.Key);
        _ids = Constants("Id");
    }

    internal static XDocument Layout(int resource)
    {
        var name = _layouts.GetValueOrDefault(resource) ?? throw new InvalidOperationException($"No layout with id {resource}.");
        using var stream = _app!.GetManifestResourceStream($"layout/{name}.xml")
            ?? throw new InvalidOperationException($"Layout {name} is not embedded in the app.");
        return XDocument.Load(stream);
    }

    internal static int Id(string name) =>
        _ids.TryGetValue(name, out var id) ? id : throw new InvalidOperationException($"No id named {name}.");

    internal static string IdName(int id) => _ids.FirstOrDefault(i => i.Value == id).Key ?? id.ToString();

    private static Dictionary<string, int> Constants(string kind) =>
        _app!.GetType("_Microsoft.Android.Resource.Designer.ResourceConstant+" + kind)?
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue()!) ?? new Dictionary<string, int>();
}
