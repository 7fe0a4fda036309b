// Stand-in for Android's Android.App namespace (Mono.Android): activities and dialogs.
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        internal ViewGroup? ContentView { get; private set; }
        internal bool IsFinished { get; private set; }

        public void RunOnUiThread(Action action)
        {
            if (UiThread.IsCurrent) action();
            else UiThread.Post(action);
        }

        public void SetContentView(int layoutResID)
        {
            // The inflated root must be a ViewGroup here or the cast throws, whereas Android
            // accepts any root view.
            ContentView = (ViewGroup)LayoutInflater.From(this).Inflate(layoutResID, null, false);
        }

        protected virtual void OnCreate(Bundle? savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        /// <summary>Back with nothing else to go back to ends the activity.</summary>
        public virtual void OnBackPressed()
        {
            IsFinished = true;
        }

        internal void PerformCreate()
        {
            OnCreate(null);
            OnResume();
        }
    }

    public class Dialog
    {
        internal static readonly List<Dialog> Open = new();

        public void Show()
        {
            if (!Open.Contains(this)) Open.Add(this);
        }

        /// <summary>
        /// This is internal in this stub, so app code cannot dismiss a dialog itself, unlike
        /// Android, where Dismiss is public.
        /// </summary>
        internal void Dismiss() => Open.Remove(this);

        internal virtual string Describe() => GetType().Name;
    }

    public class AlertDialog : Dialog, IDisposable
    {
        internal string? Title;
        internal string? Message;
        internal bool Cancelable = true;
        internal string[]? Items;
        internal EventHandler<DialogClickEventArgs>? ItemClick;
        internal readonly List<(string Text, int Which, EventHandler<DialogClickEventArgs> Handler)> Buttons = new();

        public void Dispose()
        {
        }

        internal void Press(string text)
        {
            var button = Buttons.FirstOrDefault(b => b.Text == text);
            if (button.Handler == null) throw new InvalidOperationException($"The dialog has no button \"{text}\".");
            Dismiss();
            button.Handler(this, new DialogClickEventArgs(button.Which));
        }

        internal void Choose(int index)
        {
            if (Items == null || index < 0 || index >= Items.Length) throw new InvalidOperationException($"The dialog has no item {index}.");
            Dismiss();
            ItemClick?.Invoke(this, new DialogClickEventArgs(index));
        }

        internal override string Describe()
        {
            var lines = new List<string> { $"Dialog: {Title}" };
            if (Message != null) lines.Add("  " + Message.Replace("\n", "\n  "));
            for (var i = 0; Items != null && i < Items.Length; i++) lines.Add($"  item {i}: {Items[i]}");
            if (Buttons.Count > 0) lines.Add("  buttons: " + string.Join(" ", Buttons.Select(b => $"[{b.Text}]")));
            return string.Join("\n", lines);
        }

        public class Builder : IDisposable
        {
            private readonly AlertDialog _dialog = new();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                _dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                _dialog.Cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(text, -1, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(text, -2, handler);

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Items = items;
                _dialog.ItemClick = handler;
                return this;
            }

            /// <summary>
            /// This stub returns the same dialog on every call, unlike Android, where each Create
            /// builds a new one.
            /// </summary>
            public AlertDialog Create() => _dialog;

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }

            public void Dispose()
            {
            }

            private Builder SetButton(string text, int which, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Buttons.RemoveAll(b => b.Which == which);
                _dialog.Buttons.Add((text, which, handler));
                return this;
            }
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        private readonly EventHandler<DateSetEventArgs> _callBack;
        private readonly DateTime _date;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
        {
            _callBack = callBack;
            _date = new DateTime(year, monthOfYear + 1, dayOfMonth);
        }

        public DatePicker DatePicker { get; } = new();

        /// <summary>Sets the date as the picker does: a day outside MinDate..MaxDate is refused.</summary>
        internal void SetDate(DateTime date)
        {
            if (date.Date < Day(DatePicker.MinDate) || date.Date > Day(DatePicker.MaxDate))
            {
                throw new InvalidOperationException($"{date:yyyy-MM-dd} is outside the picker's dates {Day(DatePicker.MinDate):yyyy-MM-dd} to {Day(DatePicker.MaxDate):yyyy-MM-dd}.");
            }
            Dismiss();
            _callBack(this, new DateSetEventArgs(date.Date));
        }

        internal override string Describe() =>
            $"Date picker: {_date:yyyy-MM-dd} (from {Day(DatePicker.MinDate):yyyy-MM-dd} to {Day(DatePicker.MaxDate):yyyy-MM-dd})";

        private static DateTime Day(long millisecondsSinceEpoch) => DateTimeOffset.FromUnixTimeMilliseconds(millisecondsSinceEpoch).LocalDateTime.Date;

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date)
            {
                Date = date;
            }

            public DateTime Date { get; }
        }
    }
}
