// Stand-in for Android.Content.PM and Android.Content.Res (Mono.Android): the package manager answers from
// the app's AndroidManifest.xml (next to the entry assembly or in the app base directory), and resources
// answer from the app's generated Resource classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
        Receivers = 2,
        Services = 4,
        MetaData = 128,
    }

    [Flags]
    public enum ConfigChanges
    {
        Mcc = 1,
        Mnc = 2,
        Locale = 4,
        Touchscreen = 8,
        Keyboard = 16,
        KeyboardHidden = 32,
        Navigation = 64,
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
        Density = 4096,
        LayoutDirection = 8192,
        FontScale = 1073741824,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2,
        Behind = 3,
        Sensor = 4,
        Nosensor = 5,
        SensorLandscape = 6,
        SensorPortrait = 7,
        ReverseLandscape = 8,
        ReversePortrait = 9,
        FullSensor = 10,
        Locked = 14,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public long LongVersionCode { get; set; }
        public ApplicationInfo ApplicationInfo { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string Label { get; set; }
    }

    // Only the app itself is installed.
    public class PackageManager : Java.Lang.Object
    {
        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException()
            {
            }

            public NameNotFoundException(string name) : base(name)
            {
            }
        }

        /// <summary>
        /// The flags argument is ignored here, whereas Android fills in the package's activities,
        /// receivers, services or meta-data when the matching flags are passed.
        /// </summary>
        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var app = GetApplicationInfo(packageName, flags);
            return new PackageInfo { PackageName = app.PackageName, VersionName = AppManifest.VersionName, LongVersionCode = AppManifest.VersionCode, ApplicationInfo = app };
        }

        public virtual IList<ApplicationInfo> GetInstalledApplications(PackageInfoFlags flags) => new List<ApplicationInfo> { GetApplicationInfo(AppManifest.PackageName, flags) };

        public virtual ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            if (!string.Equals(packageName, AppManifest.PackageName, StringComparison.Ordinal))
            {
                throw new NameNotFoundException(packageName);
            }
            return new ApplicationInfo { PackageName = AppManifest.PackageName, Label = AppManifest.Label };
        }

        public virtual string GetApplicationLabel(ApplicationInfo info) => info?.Label ?? info?.PackageName ?? string.Empty;
    }

    // Reads AndroidManifest.xml once: package, android:versionName, android:versionCode, application android:label.
    internal static class AppManifest
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly Lazy<(string Package, string VersionName, long VersionCode, string Label)> manifest = new Lazy<(string, string, long, string)>(Load);

        public static string PackageName => manifest.Value.Package;
        public static string VersionName => manifest.Value.VersionName;
        public static long VersionCode => manifest.Value.VersionCode;
        public static string Label => manifest.Value.Label;

        public static string FindFile()
        {
            var folders = new List<string>();
            var entry = Assembly.GetEntryAssembly()?.Location;
            if (!string.IsNullOrEmpty(entry))
            {
                folders.Add(System.IO.Path.GetDirectoryName(entry));
            }
            folders.Add(AppContext.BaseDirectory);
            return folders.SelectMany(f => new[] { System.IO.Path.Combine(f, "AndroidManifest.xml"), System.IO.Path.Combine(f, "Properties", "AndroidManifest.xml") })
                .FirstOrDefault(File.Exists);
        }

        static (string, string, long, string) Load()
        {
            var fallbackName = Assembly.GetEntryAssembly()?.GetName().Name ?? "app";
            var path = FindFile();
            if (path == null)
            {
                return (fallbackName, "1.0", 1, fallbackName);
            }
            var root = XDocument.Load(path).Root;
            var package = (string)root.Attribute("package") ?? fallbackName;
            var versionName = (string)root.Attribute(AndroidNs + "versionName") ?? "1.0";
            long.TryParse((string)root.Attribute(AndroidNs + "versionCode"), out var versionCode);
            var label = (string)root.Element("application")?.Attribute(AndroidNs + "label") ?? package;
            return (package, versionName, versionCode, label);
        }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(Color defaultColor)
        {
            DefaultColor = defaultColor;
        }

        public Color DefaultColor { get; }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(color);
    }

    public class Resources : Java.Lang.Object
    {
        /// <summary>
        /// Any id gives a new Drawable here without a lookup, unlike Android, which throws
        /// Resources.NotFoundException for an id it does not have.
        /// </summary>
        public Drawable GetDrawable(int id) => new Drawable { ResourceId = id };

        // Looks the name up in the app's generated Resource classes (Resource.Raw, Resource.Drawable …); 0 when absent.
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(defType))
            {
                return 0;
            }
            // defPackage is ignored, and a name that differs only in case still matches through
            // the second, case-insensitive search, unlike Android, where resource names must match
            // exactly.
            var field = ResourceFields(defType).FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.Ordinal))
                ?? ResourceFields(defType).FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            return field == null ? 0 : (int)field.GetValue(null);
        }

        // The name of a resource id, from the same classes; null when absent.
        public string GetResourceEntryName(int id, string defType = "drawable")
        {
            // An unknown id gives null here, unlike Android, which throws
            // Resources.NotFoundException; the search also covers only the one type named by
            // defType (drawable by default), where Android needs just the id.
            return ResourceFields(defType).FirstOrDefault(f => f.GetValue(null) is int v && v == id)?.Name;
        }

        internal static IEnumerable<FieldInfo> ResourceFields(string defType)
        {
            var nested = char.ToUpperInvariant(defType[0]) + defType.Substring(1);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic || assembly.FullName.StartsWith("System", StringComparison.Ordinal) || assembly.FullName.StartsWith("Microsoft", StringComparison.Ordinal))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in types.Where(t => t.Name == nested && t.DeclaringType?.Name == "Resource"))
                {
                    foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        yield return field;
                    }
                }
            }
        }
    }
}
