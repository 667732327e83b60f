// Stand-in for Plugin.Multilingual: the device's UI culture and the app's current culture, whose setter
// moves the culture of the calling thread and the default culture of all threads; written from EvroTro's
// call sites only.
using System;
using System.Globalization;
using Plugin.Multilingual.Abstractions;

namespace Plugin.Multilingual.Abstractions
{
    public interface IMultilingual
    {
        CultureInfo DeviceCultureInfo { get; }

        CultureInfo CurrentCultureInfo { get; set; }
    }
}

namespace Plugin.Multilingual
{
    public static class CrossMultilingual
    {
        public static IMultilingual Current { get; } = new MultilingualImplementation();
    }

    internal sealed class MultilingualImplementation : IMultilingual
    {
        private CultureInfo current = CultureInfo.CurrentUICulture;

        /// <summary>The operating system's UI culture (from LANG/LC_ALL here).</summary>
        public CultureInfo DeviceCultureInfo => CultureInfo.InstalledUICulture;

        public CultureInfo CurrentCultureInfo
        {
            get => current;
            set
            {
                current = value ?? throw new ArgumentNullException(nameof(value));
                CultureInfo.CurrentCulture = value;
                CultureInfo.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentCulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
            }
        }
    }
}
