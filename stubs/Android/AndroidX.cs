// Stand-in for AndroidX (Fragment, AppCompat, RecyclerView), which needs the Android runtime.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidStandIn;

namespace AndroidX.Fragment.App
{
    public class Fragment
    {
        private FragmentActivity? _activity;

        public FragmentActivity Activity
        {
            // This stub throws when the fragment is not attached, unlike AndroidX, where Activity
            // is then null.
            get => _activity ?? throw new InvalidOperationException($"{GetType().Name} is not attached to an activity.");
            internal set => _activity = value;
        }

        internal bool Created { get; set; }

        public virtual void OnCreate(Bundle? savedInstanceState)
        {
        }

        public virtual View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState) => null;

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }

    public class FragmentActivity : Activity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this);
        }

        public FragmentManager SupportFragmentManager { get; }

        public override void OnBackPressed()
        {
            if (SupportFragmentManager.PopBackStack()) return;
            SupportFragmentManager.DestroyCurrent();
            base.OnBackPressed();
        }
    }

    /// <summary>
    /// Runs each committed transaction on the UI thread: the replaced fragment is paused, and
    /// destroyed unless the transaction goes on the back stack; the new one is created and resumed.
    /// </summary>
    public class FragmentManager
    {
        private readonly FragmentActivity _activity;
        private readonly Stack<(Fragment Fragment, int ContainerId)> _backStack = new();

        internal FragmentManager(FragmentActivity activity)
        {
            _activity = activity;
        }

        internal Fragment? Current { get; private set; }

        public FragmentTransaction BeginTransaction() => new(this);

        internal void Execute(int containerId, Fragment fragment, bool addToBackStack)
        {
            if (Current != null)
            {
                Current.OnPause();
                if (addToBackStack) _backStack.Push((Current, containerId));
                else Current.OnDestroy();
            }
            Show(fragment, containerId);
        }

        internal bool PopBackStack()
        {
            if (_backStack.Count == 0) return false;
            DestroyCurrent();
            var (fragment, containerId) = _backStack.Pop();
            Show(fragment, containerId);
            return true;
        }

        internal void DestroyCurrent()
        {
            Current?.OnPause();
            Current?.OnDestroy();
            Current = null;
        }

        private void Show(Fragment fragment, int containerId)
        {
            var container = _activity.ContentView?.FindViewById<ViewGroup>(containerId)
                ?? throw new InvalidOperationException("The activity has no content view.");
            fragment.Activity = _activity;
            if (!fragment.Created)
            {
                fragment.Created = true;
                fragment.OnCreate(null);
            }
            var view = fragment.OnCreateView(LayoutInflater.From(_activity), container, null);
            container.RemoveAllViews();
            if (view != null) container.AddView(view);
            Current = fragment;
            fragment.OnResume();
        }
    }

    public class FragmentTransaction
    {
        private readonly FragmentManager _manager;
        private readonly List<(int ContainerId, Fragment Fragment)> _replacements = new();
        private bool _addToBackStack;

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            _replacements.Add((containerViewId, fragment));
            return this;
        }

        public FragmentTransaction AddToBackStack(string? name)
        {
            _addToBackStack = true;
            return this;
        }

        /// <summary>As on Android, the transaction runs later on the UI thread.</summary>
        public int Commit()
        {
            UiThread.Post(() =>
            {
                foreach (var (containerId, fragment) in _replacements) _manager.Execute(containerId, fragment, _addToBackStack);
            });
            // This stub always returns 0. AndroidX returns the back stack entry's identifier after
            // AddToBackStack and a negative number otherwise.
            return 0;
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context context) : base(context)
        {
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>Shows one row a item, built through the adapter on SetAdapter and NotifyDataSetChanged.</summary>
    public class RecyclerView : ViewGroup
    {
        private Adapter? _adapter;

        public RecyclerView(Context context) : base(context)
        {
        }

        public void SetAdapter(Adapter? adapter)
        {
            _adapter = adapter;
            // This stub never unsubscribes an adapter it replaces, so the old adapter's
            // NotifyDataSetChanged still rebuilds the list. RecyclerView unregisters a replaced
            // adapter.
            if (adapter != null) adapter.Changed += Rebuild;
            Rebuild();
        }

        /// <summary>
        /// The layout manager is ignored here and every row is added in order, whereas RecyclerView
        /// shows no rows without one.
        /// </summary>
        public void SetLayoutManager(LayoutManager? layout)
        {
        }

        private void Rebuild()
        {
            RemoveAllViews();
            // This stub creates and binds a new holder for every item on each rebuild, with no
            // recycling. RecyclerView binds only the rows on screen and reuses holders.
            for (var position = 0; _adapter != null && position < _adapter.ItemCount; position++)
            {
                var holder = _adapter.OnCreateViewHolder(this, 0);
                holder.LayoutPosition = position;
                _adapter.OnBindViewHolder(holder, position);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter
        {
            internal event Action? Changed;

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public void NotifyDataSetChanged() => Changed?.Invoke();
        }

        public abstract class ViewHolder
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }

            public int LayoutPosition { get; internal set; }
        }

        public abstract class LayoutManager
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context)
        {
        }
    }
}
