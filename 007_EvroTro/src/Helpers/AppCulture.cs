namespace EvroTro.Helpers
{
    /// <summary>
    /// The values Settings.ApplicationCulture takes for the app languages the user can choose.
    /// English is stored as "pt" and Traditional Chinese as "zh-Hant", as App does on first launch.
    /// </summary>
    public static class AppCulture
    {
        public const string English = "pt";
        public const string Chinese = "zh-Hant";
        public const string Indonesian = "id";
    }
}
