// Stand-in for the device's screen and speaker: what the app shows or plays in passing.
namespace AndroidStandIn;

/// <summary>
/// Lines (toasts, sounds, HUD messages) recorded since the device last printed the screen.
/// </summary>
public static class Recorder
{
    private static readonly List<string> _lines = new();

    internal static void Add(string line)
    {
        lock (_lines) _lines.Add(line);
    }

    internal static List<string> TakeAll()
    {
        lock (_lines)
        {
            var lines = _lines.ToList();
            _lines.Clear();
            return lines;
        }
    }
}
