// Stand-in for Android's Android.Media ringtones and Android.Net.Uri (Mono.Android): sounds are recorded, not played.
namespace Android.Media
{
    using Android.Content;
    using AndroidStandIn;

    public enum RingtoneType
    {
        Alarm,
        Notification,
        Ringtone,
        All,
    }

    public static class RingtoneManager
    {
        /// <summary>The device's default sound of that type; the Uri names the type.</summary>
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => new(type.ToString());

        public static Ringtone GetRingtone(Context context, Android.Net.Uri uri) => new(uri);
    }

    public sealed class Ringtone
    {
        private readonly Android.Net.Uri _uri;

        internal Ringtone(Android.Net.Uri uri) => _uri = uri;

        /// <summary>Records the sound, e.g. "Sound: Alarm".</summary>
        public void Play() => Recorder.Add("Sound: " + _uri);
    }
}

namespace Android.Net
{
    /// <summary>Holds the name of what it points at.</summary>
    public sealed class Uri
    {
        private readonly string _name;

        internal Uri(string name) => _name = name;

        public override string ToString() => _name;
    }
}
