// Stand-in for Android.App (Mono.Android): Activity with its lifecycle, Application.Context, the manifest
// attributes, PendingIntent, and the alarm and notification managers, which keep what is posted to them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool AlwaysRetainTaskState { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public bool ExcludeFromRecents { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
        public string Name { get; set; }
        public bool NoHistory { get; set; }
        public string RoundIcon { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string TaskAffinity { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataMimeType { get; set; }
        public int Priority { get; set; }
    }

    public class Application : Context
    {
        static Context context;
        static string dataFolder;

        // The application context. Settable by a host; by default a plain Context made on first use.
        public static Context Context
        {
            get
            {
                if (context == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref context, new Context(), null);
                }
                return context;
            }
            set => context = value;
        }

        // Not in Mono.Android: the folder the stand-in keeps device files under (external storage, the Forms
        // isolated store). Settable; else $EVROTRO_DATA_DIR, else the user's documents folder (the app's
        // MyDocuments, where MainActivity keeps its data).
        public static string DataFolder
        {
            get
            {
                if (dataFolder == null)
                {
                    var configured = System.Environment.GetEnvironmentVariable("EVROTRO_DATA_DIR");
                    dataFolder = string.IsNullOrEmpty(configured) ? System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) : configured;
                }
                return dataFolder;
            }
            set => dataFolder = value;
        }
    }

    public class Activity : Context
    {
        Window window;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public bool IsResumed { get; private set; }
        public Window Window => window ??= new Window(this);
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        // Not in Mono.Android: the layout id given to SetContentView (0 when none).
        public int ContentLayoutId { get; private set; }

        /// <summary>
        /// Only OnCreate, OnResume and OnPause run in this stub; Android also calls OnStart, OnStop
        /// and OnDestroy, which this stub does not have.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public virtual void OnTrimMemory(TrimMemory level)
        {
        }

        public virtual void OnLowMemory()
        {
        }

        /// <summary>
        /// Only the id is recorded; Android inflates the layout into the window, which does not
        /// happen here.
        /// </summary>
        public virtual void SetContentView(int layoutResID) => ContentLayoutId = layoutResID;

        public override void StartActivity(Intent intent) => ActivityHost.Start(this, intent);

        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            // Finishing pauses this activity and resumes the one below it at once, on the calling
            // thread, while Android does so later and also stops and destroys it.
            ActivityHost.Finished(this);
        }

        internal void PerformCreate(Bundle state) => OnCreate(state);

        internal void PerformResume()
        {
            IsResumed = true;
            OnResume();
        }

        internal void PerformPause()
        {
            IsResumed = false;
            OnPause();
        }

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }

    // Not in Mono.Android: the part of the device that runs activities. StartActivity of an explicit intent
    // creates the activity (Activator.CreateInstance), sets its Intent, calls OnCreate(null) and then OnResume()
    // unless it finished, on the calling thread, after pausing the activity on top (which resumes again when the
    // new one finishes). SingleTop reuses the top instance through OnNewIntent; NoHistory finishes an activity
    // once another starts over it. Intents no activity of the app handles (share, chooser …) are kept.
    public static class ActivityHost
    {
        static readonly object sync = new object();
        static readonly List<Activity> started = new List<Activity>();
        static readonly List<Activity> stack = new List<Activity>();
        static readonly List<Intent> otherIntents = new List<Intent>();
        static readonly Dictionary<Type, Type> substitutes = new Dictionary<Type, Type>();

        // Raised after an activity has been created and resumed (or finished in OnCreate).
        public static event Action<Activity> ActivityStarted;

        // Activities whose start has completed (OnCreate and OnResume returned), in order.
        public static IReadOnlyList<Activity> Started { get { lock (sync) { return started.ToArray(); } } }
        public static IReadOnlyList<Activity> BackStack { get { lock (sync) { return stack.ToArray(); } } }
        public static IReadOnlyList<Intent> OtherIntents { get { lock (sync) { return otherIntents.ToArray(); } } }
        public static Activity Top { get { lock (sync) { return stack.LastOrDefault(); } } }

        public static T Find<T>() where T : Activity
        {
            lock (sync)
            {
                return started.OfType<T>().LastOrDefault();
            }
        }

        // Waits until an activity of type T has completed its start; null after the timeout.
        public static T WaitFor<T>(TimeSpan timeout) where T : Activity
        {
            var deadline = DateTime.UtcNow + timeout;
            while (true)
            {
                var found = Find<T>();
                if (found != null || DateTime.UtcNow >= deadline)
                {
                    return found;
                }
                System.Threading.Thread.Sleep(20);
            }
        }

        // What the launcher does: starts the activity from the application context.
        public static Activity Launch(Type activityType)
        {
            Application.Context.StartActivity(new Intent(Application.Context, activityType).AddFlags(ActivityFlags.NewTask));
            lock (sync)
            {
                return started.LastOrDefault(activityType.IsInstanceOfType);
            }
        }

        // Starts the activity the assembly marks [Activity(MainLauncher = true)].
        public static Activity LaunchMain(System.Reflection.Assembly assembly)
        {
            var type = assembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && Attribute(t)?.MainLauncher == true);
            if (type == null)
            {
                throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + assembly.GetName().Name);
            }
            return Launch(type);
        }

        // Makes intents for `declared` create `replacement` (a host's subclass of it) instead.
        public static void Substitute(Type declared, Type replacement)
        {
            lock (sync)
            {
                substitutes[declared] = replacement;
            }
        }

        public static void Pause(Activity activity) => activity.PerformPause();
        public static void Resume(Activity activity) => activity.PerformResume();
        public static void PressBack() => Top?.OnBackPressed();

        public static void Reset()
        {
            lock (sync)
            {
                started.Clear();
                stack.Clear();
                otherIntents.Clear();
                substitutes.Clear();
            }
        }

        internal static void Start(Context source, Intent intent)
        {
            var type = intent?.ComponentType;
            if (type == null || !typeof(Activity).IsAssignableFrom(type) || type.IsAbstract)
            {
                lock (sync)
                {
                    otherIntents.Add(intent);
                }
                return;
            }

            Activity previous;
            lock (sync)
            {
                previous = stack.LastOrDefault();
                type = substitutes.TryGetValue(type, out var replacement) ? replacement : type;
            }
            if (previous != null && previous.GetType() == type && Attribute(type)?.LaunchMode == LaunchMode.SingleTop)
            {
                previous.Intent = intent;
                previous.PerformNewIntent(intent);
                return;
            }
            if (previous != null && previous.IsResumed)
            {
                previous.PerformPause();
            }

            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            lock (sync)
            {
                stack.Add(activity);
            }
            try
            {
                activity.PerformCreate(null);
                if (!activity.IsFinishing)
                {
                    activity.PerformResume();
                    if (previous != null && !previous.IsFinishing && Attribute(previous.GetType())?.NoHistory == true)
                    {
                        previous.Finish();
                    }
                }
            }
            catch
            {
                lock (sync)
                {
                    stack.Remove(activity);
                }
                throw;
            }
            lock (sync)
            {
                started.Add(activity);
            }
            ActivityStarted?.Invoke(activity);
        }

        internal static void Finished(Activity activity)
        {
            Activity resume = null;
            lock (sync)
            {
                var wasTop = stack.LastOrDefault() == activity;
                if (!stack.Remove(activity))
                {
                    return;
                }
                if (wasTop)
                {
                    resume = stack.LastOrDefault();
                }
            }
            if (activity.IsResumed)
            {
                activity.PerformPause();
            }
            if (resume != null && !resume.IsResumed)
            {
                resume.PerformResume();
            }
        }

        // Delivers a broadcast to the app's receiver the intent names.
        internal static void Broadcast(Context context, Intent intent)
        {
            var type = intent?.ComponentType;
            if (type != null && typeof(BroadcastReceiver).IsAssignableFrom(type) && !type.IsAbstract)
            {
                ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(context, intent);
                return;
            }
            lock (sync)
            {
                otherIntents.Add(intent);
            }
        }

        static ActivityAttribute Attribute(Type type) => (ActivityAttribute)System.Attribute.GetCustomAttribute(type, typeof(ActivityAttribute), true);
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000,
        Mutable = 0x02000000,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Context context, int requestCode, Intent intent, PendingIntentFlags flags, bool broadcast)
        {
            Context = context;
            RequestCode = requestCode;
            Intent = intent;
            Flags = flags;
            IsBroadcast = broadcast;
        }

        // Not in Mono.Android: what the token stands for.
        public Context Context { get; }
        public int RequestCode { get; }
        public Intent Intent { get; }
        public PendingIntentFlags Flags { get; }
        public bool IsBroadcast { get; }

        /// <summary>
        /// Flags are kept but not acted on, and each call makes a new token; on Android, NoCreate
        /// gives null when no matching token exists, and UpdateCurrent or CancelCurrent act on the
        /// existing one.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, requestCode, intent, flags, true);
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, requestCode, intent, flags, false);

        // Performs the operation: the broadcast reaches its receiver, or the activity starts.
        public void Send()
        {
            if (IsBroadcast)
            {
                ActivityHost.Broadcast(Context, Intent);
            }
            else
            {
                Context.StartActivity(Intent);
            }
        }

        // The same token on a device: same kind, request code, action and component (extras do not count).
        internal bool SameAs(PendingIntent other)
        {
            // Compares action and component only, while Android's intent matching also counts
            // data, type and categories.
            return other != null && other.IsBroadcast == IsBroadcast && other.RequestCode == RequestCode
                && other.Intent?.Action == Intent?.Action && other.Intent?.ComponentType == Intent?.ComponentType;
        }
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
        ElapsedRealtimeWakeup = 2,
        ElapsedRealtime = 3,
    }

    // Keeps the scheduled alarms; nothing fires by itself (a test may call Operation.Send()).
    public class AlarmManager : Java.Lang.Object
    {
        public sealed class ScheduledAlarm
        {
            public AlarmType Type { get; internal set; }
            public long TriggerAtMillis { get; internal set; }
            public long IntervalMillis { get; internal set; }
            public bool Repeating { get; internal set; }
            public PendingIntent Operation { get; internal set; }
        }

        readonly List<ScheduledAlarm> alarms = new List<ScheduledAlarm>();

        public IReadOnlyList<ScheduledAlarm> Alarms { get { lock (alarms) { return alarms.ToArray(); } } }

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => Add(new ScheduledAlarm { Type = type, TriggerAtMillis = triggerAtMillis, Operation = operation });

        public void SetInexactRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Add(new ScheduledAlarm { Type = type, TriggerAtMillis = triggerAtMillis, IntervalMillis = intervalMillis, Repeating = true, Operation = operation });

        /// <summary>
        /// An exact repeating alarm is stored just like an inexact one, so the recorded alarm does
        /// not show which of the two calls made it; Android schedules them differently.
        /// </summary>
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => SetInexactRepeating(type, triggerAtMillis, intervalMillis, operation);

        public void Cancel(PendingIntent operation)
        {
            lock (alarms)
            {
                alarms.RemoveAll(a => a.Operation.SameAs(operation));
            }
        }

        void Add(ScheduledAlarm alarm)
        {
            lock (alarms)
            {
                alarms.RemoveAll(a => a.Operation.SameAs(alarm.Operation));
                alarms.Add(alarm);
            }
        }
    }

    public enum NotificationImportance
    {
        Unspecified = -1000,
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    [Flags]
    public enum NotificationDefaults
    {
        All = -1,
        Sound = 1,
        Vibrate = 2,
        Lights = 4,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance)
        {
            Id = id;
            Name = name?.ToString();
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; set; }
        public string Description { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }
        public string ContentTitle { get; set; }
        public string ContentText { get; set; }
        public int SmallIcon { get; set; }
        public int Defaults { get; set; }
        public bool AutoCancel { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public string StyleName { get; set; }
    }

    // Keeps the channels and the notifications posted (by id, and every post in order).
    public class NotificationManager : Java.Lang.Object
    {
        readonly List<NotificationChannel> channels = new List<NotificationChannel>();
        readonly Dictionary<int, Notification> active = new Dictionary<int, Notification>();
        readonly List<(int Id, Notification Notification)> posted = new List<(int, Notification)>();

        public IList<NotificationChannel> NotificationChannels { get { lock (channels) { return channels.ToList(); } } }
        public IReadOnlyDictionary<int, Notification> ActiveNotifications { get { lock (channels) { return new Dictionary<int, Notification>(active); } } }
        public IReadOnlyList<(int Id, Notification Notification)> Posted { get { lock (channels) { return posted.ToArray(); } } }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (channels)
            {
                // An existing channel with the same id is replaced outright; Android keeps the
                // existing channel and lets a later create change only some of its settings, such
                // as name and description.
                channels.RemoveAll(c => c.Id == channel.Id);
                channels.Add(channel);
            }
        }

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            lock (channels)
            {
                return channels.FirstOrDefault(c => c.Id == channelId);
            }
        }

        public void Notify(int id, Notification notification)
        {
            lock (channels)
            {
                // The notification is kept even when its channel was never created; Android drops
                // such a notification from API level 26 on.
                active[id] = notification;
                posted.Add((id, notification));
            }
        }

        public void Cancel(int id)
        {
            lock (channels)
            {
                active.Remove(id);
            }
        }

        public void CancelAll()
        {
            lock (channels)
            {
                active.Clear();
            }
        }
    }
}
