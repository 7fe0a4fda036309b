/*
 * Static helpers that build and show Android dialogs and report the user's choice through
 * callbacks. One variant wraps the choice in a Task instead. The message and yes/no dialogs are
 * not cancelable, so the user must press one of their buttons.
 */
using Android.App;
using Android.Content;

namespace Dalberen.Mobile.Droid.Services;

public static class DialogService
{
    /// <summary>
    /// The optional callback runs after OK is pressed. With no callback, the dialog simply closes.
    /// </summary>
    public static void ShowMessage(Context context, string title, string message, System.Action? callback = null)
    {
        new AlertDialog.Builder(context)
            .SetTitle(title)
            .SetMessage(message)
            .SetCancelable(false)
            .SetPositiveButton("OK", (s, args) => { if (callback != null) callback(); })
            .Create().Show();
    }    
    
    /// <summary>
    /// Yes always runs callback, while No runs callbackNo only if it was given.
    /// </summary>
    public static void ShowYesNoChoice(Context context, string title, string message, System.Action callback, System.Action? callbackNo = null)
    {
        new AlertDialog.Builder(context)
            .SetTitle(title)
            .SetMessage(message)
            .SetCancelable(false)
            .SetPositiveButton("Yes", (s, args) => { callback(); })
            .SetNegativeButton("No", (s, args) => { if (callbackNo != null) callbackNo(); })
            .Create().Show();
    }    
    
    /// <summary>
    /// e.Which is the index in items. This dialog stays cancelable, so dismissing it by back or by
    /// Close calls nothing.
    /// </summary>
    public static void ShowChoiceDialog(Context context, string title, string[] items, System.Action<int> callback)
    {
        new AlertDialog.Builder(context)
            .SetTitle(title)
            .SetItems(items,
                (sender, e) => {
                    callback(e.Which);
                })
            .SetPositiveButton("Close", (s, args) => { })
            .Create().Show();
    }    
    
    /// <summary>
    /// The task completes with the chosen index, or with -1 for Close. The dialog cannot be
    /// dismissed by back or an outside tap, so the task always completes.
    /// </summary>
    public static Task<int> ShowChoiceDialogAsync(Android.Content.Context context, string title, string[] items)
    {
        // TrySetResult is used so that a second click does not throw when the task already has a
        // result.
        var tcs = new TaskCompletionSource<int>();

        // Only the builder is disposed when this block ends. The dialog that Show created stays on
        // screen.
        using (var builder = new AlertDialog.Builder(context))
        {
            builder.SetTitle(title);
            builder.SetCancelable(false);
            builder.SetItems(items, (sender, e) => {
                tcs.TrySetResult(e.Which);
            });
            builder.SetPositiveButton("Close", (s, args) => { tcs.TrySetResult(-1); });
            builder.Show();
        }

        return tcs.Task;
    }
    
    public static void ShowDatePickerDialog(Context context, DateTime selectedDate, System.Action<DateTime> callback, DateTime? minDate, DateTime? maxDate)
    {
        var dateDialog = new DatePickerDialog(
            context,
            (sender, e) => {
                callback(e.Date);
            },
            selectedDate.Year,
            selectedDate.Month - 1,
            selectedDate.Day);

        if(minDate != null) {
            // The limits are milliseconds since the Unix epoch; an unspecified DateTime Kind is
            // taken as local time, as the picker shows its dates.
            dateDialog.DatePicker.MinDate = new DateTimeOffset(minDate.Value).ToUnixTimeMilliseconds();
        }

        if (maxDate != null)
        {
            dateDialog.DatePicker.MaxDate = new DateTimeOffset(maxDate.Value).ToUnixTimeMilliseconds();
        }

        dateDialog.Show();
    }
}
