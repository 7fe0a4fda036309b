// Stand-in for Android's Android.Content, Android.OS and Android.Util namespaces (Mono.Android).
namespace Android.Content
{
    public class Context
    {
        public virtual Context ApplicationContext => Android.App.Application.Context;
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        /// <summary>The item's index, or -1 for the positive and -2 for the negative button.</summary>
        public int Which { get; }
    }
}

namespace Android.OS
{
    public sealed class Bundle
    {
    }
}

namespace Android.Util
{
    public static class Log
    {
    }
}

namespace Android
{
    /// <summary>The platform's own resources.</summary>
    public sealed class Resource
    {
        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043;
        }
    }
}
