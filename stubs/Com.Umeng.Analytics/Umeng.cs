// Stand-in for the Umeng analytics Android bindings: Com.Umeng.Commonsdk.UMConfigure and
// Com.Umeng.Analytics.MobclickAgent. Nothing is sent; the settings and calls are recorded (IsInit is true after
// Init). 010_ComUmeng's own Com.Umeng.* types are not declared here.
using Android.Content;

namespace Com.Umeng.Commonsdk
{
    public static class UMConfigure
    {
        public enum DevicType
        {
            UmDeviceTypePhone = 1,
            UmDeviceTypeBox = 2,
        }

        public static bool IsInit { get; private set; }
        public static bool IsPreInit { get; private set; }
        public static bool LogEnabled { get; private set; }
        public static bool EncryptEnabled { get; private set; }
        public static string AppKey { get; private set; }
        public static string Channel { get; private set; }
        public static int DeviceType { get; private set; }

        public static void PreInit(Context context, string appkey, string channel)
        {
            IsPreInit = true;
            AppKey = appkey;
            Channel = channel;
        }

        /// <summary>
        /// The pushSecret argument is ignored here, while the SDK's Init hands it to Umeng's push
        /// service.
        /// </summary>
        public static void Init(Context context, string appkey, string channel, int deviceType, string pushSecret)
        {
            AppKey = appkey;
            Channel = channel;
            DeviceType = deviceType;
            IsInit = true;
        }

        public static void SetLogEnabled(bool enabled) => LogEnabled = enabled;

        public static void SetEncryptEnabled(bool enabled) => EncryptEnabled = enabled;
    }
}

namespace Com.Umeng.Analytics
{
    public static class MobclickAgent
    {
        public enum PageMode
        {
            Auto = 0,
            Manual = 1,
            LegacyAuto = 2,
            LegacyManual = 3,
        }

        public static long SessionContinueMillis { get; private set; } = 30000;
        public static bool CatchUncaughtExceptions { get; private set; } = true;
        public static PageMode PageCollectionMode { get; private set; } = PageMode.Auto;
        public static int ResumeCount { get; private set; }
        public static int PauseCount { get; private set; }

        public static void OnResume(Context context) => ResumeCount++;

        public static void OnPause(Context context) => PauseCount++;

        public static void SetSessionContinueMillis(long interval) => SessionContinueMillis = interval;

        public static void SetCatchUncaughtExceptions(bool enabled) => CatchUncaughtExceptions = enabled;

        public static void SetPageCollectionMode(PageMode mode) => PageCollectionMode = mode;
    }
}
