// Stand-in for a Zebra handheld: starts the app's launcher activity and drives it from commands.
using System.Reflection;
using System.Text;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Microsoft.Maui.Storage;
using Symbol.XamarinEMDK.Barcode;

namespace AndroidStandIn;

/// <summary>
/// The device. Each command acts as the operator would, lets the app run until it is idle, and
/// returns the screen. A command the operator could not do throws InvalidOperationException.
/// </summary>
public sealed class Device
{
    private static readonly TimeSpan BusyLimit = TimeSpan.FromSeconds(30);
    private readonly Activity _activity;

    private Device(Activity activity)
    {
        _activity = activity;
    }

    public bool Ended => _activity.IsFinished;

    /// <summary>
    /// Starts the app's [Activity(MainLauncher = true)] class on the calling thread, which becomes
    /// the UI thread. key=value arguments seed SecureStorage.
    /// </summary>
    public static Device Start(Assembly app, params string[] args)
    {
        Recorder.TakeAll();
        Dialog.Open.Clear();
        Scanner.Reset();
        AndHUD.Shared.Dismiss();
        SecureStorage.Seed(args.Select(a => a.Split('=', 2)).Where(p => p.Length == 2).Select(p => KeyValuePair.Create(p[0], p[1])));
        AppResources.Load(app);
        UiThread.Attach();
        var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        var device = new Device((Activity)Activator.CreateInstance(launcher)!);
        device._activity.PerformCreate();
        device.Settle();
        return device;
    }

    /// <summary>
    /// The console device: prints the screen after each command read from standard input. The
    /// app's own console output is its log, as logcat is on Android, and goes to standard error.
    /// </summary>
    public static int Run(Assembly app, string[] args)
    {
        var screen = Console.Out;
        Console.SetOut(Console.Error);
        var device = Start(app, args);
        screen.WriteLine(device.Screen());
        string? line;
        while (!device.Ended && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0) continue;
            try
            {
                screen.WriteLine(device.Execute(line.Trim()));
            }
            catch (InvalidOperationException refused)
            {
                screen.WriteLine("! " + refused.Message);
            }
        }
        if (device.Ended) screen.WriteLine("The app has ended.");
        return 0;
    }

    public string Execute(string command)
    {
        var parts = command.Split(' ', 2);
        var argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        return parts[0] switch
        {
            "tap" => Tap(argument),
            "item" => Item(int.Parse(argument)),
            "scan" => Scan(argument),
            "press" => Press(argument),
            "choose" => Choose(int.Parse(argument)),
            "date" => Date(DateTime.ParseExact(argument, "yyyy-MM-dd", null)),
            "back" => Back(),
            _ => throw new InvalidOperationException("Commands: tap <id>, item <n>, scan <data>, press <button text>, choose <n>, date <yyyy-mm-dd>, back, quit."),
        };
    }

    public string Tap(string id)
    {
        NoDialog();
        var view = Root().Find(AppResources.Id(id)) ?? throw new InvalidOperationException($"No view {id} on the screen.");
        if (!Shown(view) || !view.Enabled) throw new InvalidOperationException($"{id} is {(view.Enabled ? "not shown" : "disabled")}.");
        view.PerformClick();
        return Settle();
    }

    /// <summary>Taps row n of the list on the screen.</summary>
    public string Item(int n)
    {
        NoDialog();
        var list = ShownViews(Root()).FirstOrDefault(v => v is ListView || v is RecyclerView)
            ?? throw new InvalidOperationException("No list on the screen.");
        if (n < 0 || n >= list.Children.Count) throw new InvalidOperationException($"The list has no row {n}.");
        list.Children[n].PerformClick();
        return Settle();
    }

    public string Scan(string data)
    {
        if (!Scanner.Deliver(data)) throw new InvalidOperationException("The scanner is not reading.");
        return Settle();
    }

    public string Press(string buttonText)
    {
        TopDialog<AlertDialog>().Press(buttonText);
        return Settle();
    }

    public string Choose(int n)
    {
        TopDialog<AlertDialog>().Choose(n);
        return Settle();
    }

    public string Date(DateTime date)
    {
        TopDialog<DatePickerDialog>().SetDate(date);
        return Settle();
    }

    /// <summary>Back closes a cancelable dialog, else goes back in the app.</summary>
    public string Back()
    {
        if (Dialog.Open.Count > 0)
        {
            var dialog = Dialog.Open[^1];
            if (dialog is AlertDialog { Cancelable: false }) throw new InvalidOperationException("The dialog cannot be cancelled.");
            dialog.Dismiss();
        }
        else
        {
            _activity.OnBackPressed();
        }
        return Settle();
    }

    /// <summary>
    /// The screen: the fragment, each view with an id (text, and gone, invisible or disabled),
    /// list rows, open dialogs, the HUD, the scanner, then what was shown or played since the last
    /// screen.
    /// </summary>
    public string Screen()
    {
        var screen = new StringBuilder();
        var fragment = (_activity as FragmentActivity)?.SupportFragmentManager.Current;
        screen.AppendLine($"== {fragment?.GetType().Name ?? _activity.GetType().Name} ==");
        if (_activity.ContentView != null) Describe(_activity.ContentView, screen);
        foreach (var dialog in Dialog.Open) screen.AppendLine(dialog.Describe());
        if (AndHUD.Shared.Status != null) screen.AppendLine("HUD: " + AndHUD.Shared.Status);
        screen.AppendLine("Scanner: " + Scanner.State);
        foreach (var line in Recorder.TakeAll()) screen.AppendLine(line);
        return screen.ToString().TrimEnd();
    }

    private string Settle()
    {
        var idle = UiThread.Pump(BusyLimit);
        return Screen() + (idle ? string.Empty : "\n(the app is still busy)");
    }

    private static void Describe(View view, StringBuilder screen)
    {
        if (view.Id != 0 && view.GetType() != typeof(ViewGroup))
        {
            var state = view.Visibility != ViewStates.Visible ? $" ({view.Visibility.ToString().ToLowerInvariant()})"
                : view.Enabled ? string.Empty : " (disabled)";
            var text = view is TextView textView ? $" \"{textView.Text}\"" : string.Empty;
            screen.AppendLine($"{AppResources.IdName(view.Id)} {view.GetType().Name}{text}{state}");
        }
        if (view is ListView || view is RecyclerView)
        {
            for (var i = 0; i < view.Children.Count; i++)
            {
                var texts = All(view.Children[i]).OfType<TextView>().Select(t => t.Text);
                screen.AppendLine($"  row {i}: {string.Join(" | ", texts)}");
            }
            return;
        }
        foreach (var child in view.Children) Describe(child, screen);
    }

    private ViewGroup Root() => _activity.ContentView ?? throw new InvalidOperationException("The activity shows nothing.");

    private static IEnumerable<View> All(View view) => view.Children.SelectMany(All).Prepend(view);

    private bool Shown(View view) => ShownViews(Root()).Contains(view);

    /// <summary>The views the operator sees: a view that is not Visible hides its children too.</summary>
    private static IEnumerable<View> ShownViews(View view) =>
        view.Visibility == ViewStates.Visible ? view.Children.SelectMany(ShownViews).Prepend(view) : Enumerable.Empty<View>();

    private static void NoDialog()
    {
        if (Dialog.Open.Count > 0) throw new InvalidOperationException("A dialog is open.");
    }

    private static T TopDialog<T>() where T : Dialog =>
        Dialog.Open.LastOrDefault() as T ?? throw new InvalidOperationException($"No {typeof(T).Name} is open.");
}
