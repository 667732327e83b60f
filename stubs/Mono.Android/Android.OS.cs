// Stand-in for Android.OS, Android.Net and Android.Util (Mono.Android): Bundle, Handler over timers, Build
// (answers Android 11), StrictMode, external storage under the stand-in's data folder, Uri, ComplexUnitType.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public int Size() => values.Count;
        public bool ContainsKey(string key) => values.ContainsKey(key);
        public ICollection<string> KeySet() => values.Keys.ToList();
        public void Remove(string key) => values.Remove(key);
        public object Get(string key) => values.TryGetValue(key, out var v) ? v : null;
        public void PutString(string key, string value) => values[key] = value;
        public void PutInt(string key, int value) => values[key] = value;
        public void PutLong(string key, long value) => values[key] = value;
        public void PutBoolean(string key, bool value) => values[key] = value;
        public void PutParcelable(string key, IParcelable value) => values[key] = value;
        public string GetString(string key) => Get(key) as string;
        public int GetInt(string key) => Get(key) is int v ? v : 0;
        public long GetLong(string key) => Get(key) is long v ? v : Get(key) is int i ? i : 0;
        public bool GetBoolean(string key) => Get(key) is bool v && v;
        internal void Put(string key, object value) => values[key] = value;
    }

    // Runs posted callbacks on timer threads after their delay.
    public class Handler : Java.Lang.Object
    {
        readonly Dictionary<Action, List<Timer>> pending = new Dictionary<Action, List<Timer>>();

        public bool Post(Action action) => PostDelayed(action, 0);

        public bool PostDelayed(Action action, long delayMillis)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (pending)
                {
                    if (!pending.TryGetValue(action, out var timers) || !timers.Remove(timer))
                    {
                        return;
                    }
                    if (timers.Count == 0)
                    {
                        pending.Remove(action);
                    }
                }
                timer.Dispose();
                action();
            });
            lock (pending)
            {
                if (!pending.TryGetValue(action, out var timers))
                {
                    pending[action] = timers = new List<Timer>();
                }
                timers.Add(timer);
            }
            timer.Change(Math.Max(0, delayMillis), Timeout.Infinite);
            return true;
        }

        public void RemoveCallbacks(Action action)
        {
            List<Timer> timers;
            lock (pending)
            {
                if (!pending.TryGetValue(action, out timers))
                {
                    return;
                }
                pending.Remove(action);
            }
            foreach (var timer in timers)
            {
                timer.Dispose();
            }
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
    }

    public static class Build
    {
        public static string Manufacturer => "EvroTro";
        public static string Model => "Headless";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
            public static string Release => "11";
        }
    }

    public static class StrictMode
    {
        static VmPolicy current = new VmPolicy();

        public sealed class VmPolicy : Java.Lang.Object
        {
            public static VmPolicy Lax => new VmPolicy();

            public sealed class Builder : Java.Lang.Object
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }

        public static void SetVmPolicy(VmPolicy policy) => current = policy;
        public static VmPolicy GetVmPolicy() => current;
    }

    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";
        public const string DirectoryMusic = "Music";
        public const string DirectoryDownloads = "Download";
        public const string MediaMounted = "mounted";

        // A folder under the stand-in's data folder (Application.DataFolder/external-storage).
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.Combine(Android.App.Application.DataFolder, "external-storage"));
        public static string ExternalStorageState => MediaMounted;
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public string Scheme => text.Contains(':') ? text.Substring(0, text.IndexOf(':')) : null;
        public string Path => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u.AbsolutePath : text;

        public static Uri Parse(string uriString) => new Uri(uriString ?? string.Empty);

        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException()
        {
        }

        public AndroidException(string message) : base(message)
        {
        }
    }
}
