// Stand-in for Android.Content (Mono.Android): Context with the system services the head asks for, Intent,
// BroadcastReceiver, the clipboard. Services are one set per process, like the system's.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Content
{
    public enum TrimMemory
    {
        Complete = 80,
        Moderate = 60,
        Background = 40,
        UiHidden = 20,
        RunningCritical = 15,
        RunningLow = 10,
        RunningModerate = 5,
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x00000001,
        GrantWriteUriPermission = 0x00000002,
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        ClearTask = 0x00008000,
    }

    public class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string AudioService = "audio";
        public const string ClipboardService = "clipboard";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string VibratorService = "vibrator";
        public const string WindowService = "window";

        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        static readonly PackageManager packageManager = new PackageManager();
        static readonly Resources resources = new Resources();

        public virtual PackageManager PackageManager => packageManager;
        public virtual string PackageName => AppManifest.PackageName;
        public virtual Resources Resources => resources;
        public virtual Context ApplicationContext => Application.Context;

        // The notification, alarm and clipboard managers; the same instance for every context.
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (!services.TryGetValue(name ?? string.Empty, out var service))
                {
                    // Any other name gives null here, AudioService, ConnectivityService,
                    // InputMethodService, VibratorService and WindowService included, unlike
                    // Android, which returns a manager for each of them.
                    service = name switch
                    {
                        NotificationService => new NotificationManager(),
                        AlarmService => new AlarmManager(),
                        ClipboardService => new ClipboardManager(),
                        _ => null,
                    };
                    if (service != null)
                    {
                        services[name] = service;
                    }
                }
                return service;
            }
        }

        public Drawable GetDrawable(int id) => Resources.GetDrawable(id);

        public virtual void StartActivity(Intent intent) => ActivityHost.Start(this, intent);

        public virtual void SendBroadcast(Intent intent) => ActivityHost.Broadcast(this, intent);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// packageContext is ignored; the class is kept in ComponentType rather than in the
        /// ComponentName that Android builds from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, System.Type type)
        {
            ComponentType = type;
        }

        public string Action { get; set; }
        public string Type { get; private set; }
        public string Package { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public Bundle Extras => extras;

        // Not in Mono.Android: the managed class an explicit intent names (what a ComponentName names on a device).
        public System.Type ComponentType { get; set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);
        public Intent PutExtras(Bundle bundle) { foreach (var key in bundle.KeySet()) { Put(key, bundle.Get(key)); } return this; }
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) => Put(name, new List<IParcelable>(value));
        public string GetStringExtra(string name) => extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => extras != null && extras.ContainsKey(name) ? extras.GetInt(name) : defaultValue;
        public long GetLongExtra(string name, long defaultValue) => extras != null && extras.ContainsKey(name) ? extras.GetLong(name) : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => extras != null && extras.ContainsKey(name) ? extras.GetBoolean(name) : defaultValue;
        public Java.Lang.Object GetParcelableExtra(string name) => extras?.Get(name) as Java.Lang.Object;
        public IList<IParcelable> GetParcelableArrayListExtra(string name) => extras?.Get(name) as IList<IParcelable>;
        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Put(ExtraIntent, target);
            chooser.Put(ExtraTitle, title);
            return chooser;
        }

        public override string ToString() => "Intent { act=" + Action + " typ=" + Type + " pkg=" + Package + " cmp=" + ComponentType?.FullName + " }";

        Intent Put(string name, object value)
        {
            extras ??= new Bundle();
            extras.Put(name, value);
            return this;
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ClipData : Java.Lang.Object
    {
        public ClipData(string label, string text)
        {
            Label = label;
            Text = text;
        }

        public string Label { get; }
        public string Text { get; }
        public int ItemCount => 1;

        public static ClipData NewPlainText(string label, string text) => new ClipData(label, text);
    }

    // Keeps the clip that was set, as the system clipboard does.
    public class ClipboardManager : Java.Lang.Object
    {
        public ClipData PrimaryClip { get; set; }
        public bool HasPrimaryClip => PrimaryClip != null;
        public bool HasText => !string.IsNullOrEmpty(PrimaryClip?.Text);
        public string Text
        {
            get => PrimaryClip?.Text;
            set => PrimaryClip = ClipData.NewPlainText("Text", value);
        }
    }
}
