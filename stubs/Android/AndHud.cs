// Stand-in for AndHUD (AndroidHUD), the progress overlay: what it shows is recorded for the device to print.
using Android.Content;
using AndroidStandIn;

namespace AndroidHUD;

public enum MaskType
{
    None,
    Clear,
    Black,
}

public sealed class AndHUD
{
    private AndHUD()
    {
    }

    public static AndHUD Shared { get; } = new();

    /// <summary>The status of the overlay on screen; null when none is shown.</summary>
    internal string? Status { get; private set; }

    public void Show(Context context, string? status = null, int progress = -1, MaskType maskType = MaskType.Black)
    {
        Status = status ?? string.Empty;
        Recorder.Add("HUD: " + status);
    }

    public void Dismiss(Context? context = null) => Status = null;
}
