// Stand-in for Android's Android.Views namespace (Mono.Android): views built from the app's layout XML.
using System.Xml.Linq;
using Android.Content;
using Android.Widget;
using AndroidStandIn;
using AndroidX.RecyclerView.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;

        public event EventHandler? Click;

        internal virtual IReadOnlyList<View> Children => Array.Empty<View>();

        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        /// <summary>A id that this view and its children lack is an error, not a missing view.</summary>
        public T FindViewById<T>(int id) where T : View
        {
            // A missing id throws here, where Android's FindViewById returns null.
            var view = Find(id) ?? throw new InvalidOperationException($"No view with id {AppResources.IdName(id)} in this layout.");
            return view as T ?? throw new InvalidCastException($"View {AppResources.IdName(id)} is a {view.GetType().Name}, not a {typeof(T).Name}.");
        }

        internal View? Find(int id) => Id == id ? this : Children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new();

        public ViewGroup(Context context) : base(context)
        {
        }

        internal override IReadOnlyList<View> Children => _children;

        internal void AddView(View child) => _children.Add(child);

        internal void RemoveAllViews() => _children.Clear();
    }

    /// <summary>Builds views from the app's own Resources/layout XML, which the build embeds.</summary>
    public class LayoutInflater
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly Context _context;

        private LayoutInflater(Context context)
        {
            _context = context;
        }

        public static LayoutInflater From(Context context) => new(context);

        public View Inflate(int resource, ViewGroup? root, bool attachToRoot)
        {
            var view = Build(AppResources.Layout(resource).Root!);
            if (!attachToRoot || root == null) return view;
            root.AddView(view);
            return root;
        }

        private View Build(XElement element)
        {
            // A tag not listed here becomes a plain ViewGroup, where Android would inflate that
            // class or throw InflateException.
            View view = element.Name.LocalName.Split('.').Last() switch
            {
                "Button" => new Button(_context),
                "TextView" => new TextView(_context),
                "ListView" => new ListView(_context),
                "RecyclerView" => new RecyclerView(_context),
                _ => new ViewGroup(_context),
            };
            var id = (string?)element.Attribute(AndroidNs + "id");
            if (id != null) view.Id = AppResources.Id(id.Substring(id.IndexOf('/') + 1));
            if (view is TextView textView) textView.Text = (string?)element.Attribute(AndroidNs + "text") ?? string.Empty;
            view.Visibility = (string?)element.Attribute(AndroidNs + "visibility") switch
            {
                null or "visible" => ViewStates.Visible,
                "invisible" => ViewStates.Invisible,
                "gone" => ViewStates.Gone,
                var other => throw new InvalidOperationException($"Unknown visibility {other}."),
            };
            if (view is ViewGroup group)
            {
                foreach (var child in element.Elements()) group.AddView(Build(child));
            }
            return view;
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; } = string.Empty;
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class ListView : ViewGroup
    {
        private BaseAdapter? _adapter;

        public ListView(Context context) : base(context)
        {
        }

        public BaseAdapter? Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                if (value != null) value.Changed += Rebuild;
                Rebuild();
            }
        }

        private void Rebuild()
        {
            RemoveAllViews();
            // Every item gets its row at once, where Android's ListView builds only the rows on
            // screen and reuses them.
            for (var i = 0; _adapter != null && i < _adapter.Count; i++) AddView(_adapter.GetView(i, this));
        }
    }

    public abstract class BaseAdapter
    {
        internal event Action? Changed;

        internal abstract int Count { get; }

        internal abstract View GetView(int position, ViewGroup parent);

        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    /// <summary>Shows each item's text in a one-line row.</summary>
    public class ArrayAdapter<T> : BaseAdapter
    {
        private readonly IList<T> _objects;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            // The row layout id is ignored and each row is a bare TextView, where Android inflates
            // that layout for each row.
            _objects = objects;
        }

        internal override int Count => _objects.Count;

        internal override View GetView(int position, ViewGroup parent) =>
            new TextView(parent.Context) { Text = _objects[position]?.ToString() ?? string.Empty };
    }

    public class DatePicker
    {
        /// <summary>The earliest and latest days, in milliseconds since 1970; 1900-01-01 to 2100-12-31 by default.</summary>
        public long MinDate { get; set; } = -2208988800000;
        public long MaxDate { get; set; } = 4133894400000;
    }

    public enum ToastLength
    {
        Short,
        Long,
    }

    public class Toast
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        /// <summary>
        /// The duration is ignored: Show only records the text, where Android shows it on screen
        /// for that long.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new(text);

        public void Show() => Recorder.Add("Toast: " + _text);
    }
}
