/*
 * Shows local notifications at once or schedules them through AlarmManager, and AlarmHandler turns
 * alarm broadcasts into notifications. The first constructed instance creates the notification
 * channel and becomes the static Instance, which AlarmHandler reuses. A scheduled notification
 * stores its title and message as extras on a broadcast intent. When the alarm fires, OnReceive
 * reads them back and calls ShowNotification. After a device boot, AlarmHandler schedules a weekly
 * reminder with localized text.
 */
using System;
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using EvroTro.Droid;
using EvroTro.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(EvroTro.Droid.DependencyServices.AndroidNotificationManager))]
namespace EvroTro.Droid.DependencyServices
{
    public class AndroidNotificationManager : Interfaces.INotificationManager
    {
        const string channelId = "NOTIFICATION_OPEN_APP";
        const string channelName = "Default";
        const string channelDescription = "Default";
        public const string TitleKey = "title";
        public const string MessageKey = "message";

        /// <summary>
        /// Set by CreateNotificationChannel. SendNotification checks it so that the channel and the
        /// manager field exist before they are used.
        /// </summary>
        bool channelInitialized = false;
        /// <summary>
        /// Incremented after each ShowNotification, so each shown notification gets its own id and
        /// earlier ones are not replaced.
        /// </summary>
        int messageId = 0;
        /// <summary>
        /// Stays 0, so scheduling and cancelling build PendingIntents with the same request code
        /// and refer to the same alarm.
        /// </summary>
        int pendingIntentId = 0;

        /// <summary>
        /// Set only by the first instance whose Initialize runs while it is null; later instances
        /// leave it unchanged.
        /// </summary>
        public static AndroidNotificationManager Instance { get; private set; }

        NotificationManager manager;

        public AndroidNotificationManager()
        {
            Initialize();
        }
        public void Initialize()
        {
            try
            {
                if (Instance == null)
                {
                    CreateNotificationChannel();
                    Instance = this;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void CancelNotification()
        {
            try
            {
                // To find the scheduled alarm, AlarmManager.Cancel needs an intent that matches
                // the one built in SendNotification: same receiver class and same request code.
                // Extras are not part of the match.
                var alarmIntent = new Intent(Application.Context, typeof(AlarmHandler));
                var pendingIntent = PendingIntent.GetBroadcast(Application.Context, pendingIntentId, alarmIntent, PendingIntentFlags.CancelCurrent);

                var alarmManager = Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
                alarmManager.Cancel(pendingIntent);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void SendNotification(string title, string message, DateTime? notifyTime = null)
        {
            try
            {
                if (!channelInitialized)
                {
                    CreateNotificationChannel();
                }
                if (notifyTime != null)
                {
                    Intent alarmIntent = new Intent(Application.Context, typeof(AlarmHandler));
                    alarmIntent.PutExtra(TitleKey, title);
                    alarmIntent.PutExtra(MessageKey, message);

                    // CancelCurrent discards any existing PendingIntent with this request code, so
                    // a new schedule replaces the previous one and its extras.
                    PendingIntent pendingIntent = PendingIntent.GetBroadcast(Application.Context, pendingIntentId, alarmIntent, PendingIntentFlags.CancelCurrent);

                    long triggerTime = GetNotifyTime(notifyTime.Value);
                    AlarmManager alarmManager = Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;

                    // One week in milliseconds: 7 × 24 × 60 × 60 × 1000 = 604,800,000, which fits
                    // in an int.
                    var intervalMiliseconds = 7 * 24 * 60 * 60 * 1000;
                    // The alarm repeats weekly from triggerTime. Inexact repeating lets the system
                    // batch delivery, and RtcWakeup wakes the device at wall-clock time.
                    alarmManager.SetInexactRepeating(AlarmType.RtcWakeup, triggerTime, intervalMiliseconds, pendingIntent);
                }
                else
                {
                    ShowNotification(title, message);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void ShowNotification(string title, string message)
        {
            try
            {
                Intent resultIntent = new Intent(Application.Context, typeof(SplashActivity));
                resultIntent.PutExtra(TitleKey, title);
                resultIntent.PutExtra(MessageKey, message);

                // UpdateCurrent keeps one PendingIntent for this request code but refreshes its
                // extras, so a tap opens SplashActivity with the latest title and message.
                PendingIntent resultPendingIntent = PendingIntent.GetActivity(Application.Context, pendingIntentId, resultIntent, PendingIntentFlags.UpdateCurrent);

                var notification = new NotificationCompat.Builder(Application.Context, channelId)
                .SetContentIntent(resultPendingIntent)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetSmallIcon(Resource.Mipmap.icon)
                .SetStyle(new NotificationCompat.BigTextStyle())
                .SetDefaults((int)NotificationDefaults.Sound | (int)NotificationDefaults.Vibrate)
                .SetAutoCancel(true)
                .Build();
                manager.Notify(messageId++, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        void CreateNotificationChannel()
        {
            manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

            // Notification channels exist from Android 8.0 (API 26); on older versions only the
            // manager is fetched.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                var name = new Java.Lang.String(channelName);
                var channel = new NotificationChannel(channelId, name, NotificationImportance.Default)
                {
                    Description = channelDescription,
                };

                manager.CreateNotificationChannel(channel);
            }

            channelInitialized = true;
        }

        // The notification time should always be UTC.
        private long GetNotifyTime(DateTime notifyTime)
        {
            // ConvertTimeToUtc treats a DateTime of Unspecified kind as local time before
            // converting it.
            DateTime utcTime = TimeZoneInfo.ConvertTimeToUtc(notifyTime);
            // epochDiff is the number of seconds from DateTime.MinValue to 1970-01-01, which is
            // 62,135,596,800. Subtracting it turns .NET ticks into ticks since the Unix epoch.
            double epochDiff = (new DateTime(1970, 1, 1) - DateTime.MinValue).TotalSeconds;
            // Example: a UTC time of 1970-01-01 00:00:01 leaves 10,000,000 ticks. Dividing by
            // 10,000 ticks per millisecond gives 1000, the epoch milliseconds that AlarmManager
            // expects.
            long utcAlarmTimeInMillis = utcTime.AddSeconds(-epochDiff).Ticks / TimeSpan.TicksPerMillisecond;
            return utcAlarmTimeInMillis;
        }
    }

    /// <summary>
    /// Listens for the boot-completed broadcast because AlarmManager alarms are cleared when the
    /// device restarts. It also receives the alarm broadcasts scheduled by SendNotification.
    /// </summary>
    [IntentFilter(new[] { Intent.ActionBootCompleted })]
    [BroadcastReceiver(Enabled = true, Label = "Local Notifications Broadcast Receiver")]
    public class AlarmHandler : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                // A broadcast can arrive before any instance exists, so one is created here, which
                // also creates the channel.
                var manager = AndroidNotificationManager.Instance ?? new AndroidNotificationManager();

                if (intent.Action == Android.Content.Intent.ActionBootCompleted)
                {
                    string title = AppResources.msgAppNotificationTitle ?? "";
                    string message = AppResources.msgAppNotificationMessage ?? "";

                    // After a boot, the weekly reminder is scheduled to start seven days from now.
                    manager.SendNotification(title, message, System.DateTime.Now.AddDays(7));
                }
                else if (intent?.Extras != null)
                {
                    string title = intent.GetStringExtra(AndroidNotificationManager.TitleKey);
                    string message = intent.GetStringExtra(AndroidNotificationManager.MessageKey);
                    manager.ShowNotification(title, message);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
