/*
 * Returns the installed app's version name, read from the package manager for the current
 * context's package.
 */
using Android.Content;
using EvroTro.Interfaces;
using Xamarin.Forms;

namespace EvroTro.Droid.DependencyServices
{
    public class VersionInfo : IVersionInfo
    {
        public string GetVersionInfo()
        {
            Context context = global::Xamarin.Forms.Forms.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }
    }
}
