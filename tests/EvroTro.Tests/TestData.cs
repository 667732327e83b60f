using System;
using System.IO;
using EvroTro.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvroTro.Tests
{
    /// <summary>
    /// Points the app's data folder at a new temporary folder for one test.
    /// </summary>
    public sealed class TempDataFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evrotro-tests", Guid.NewGuid().ToString("N"));

        public TempDataFolder()
        {
            Directory.CreateDirectory(Path);
            AppConstants.MyDocumentsPath = Path;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }
}

namespace EvroTro.Tests
{
    using Android.App;

    /// <summary>
    /// Starts the app the way the example does: a fresh device data folder, the launcher activity,
    /// then MainActivity on the Android stand-in.
    /// </summary>
    public static class AppHost
    {
        public static string NewDevice()
        {
            var home = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evrotro-tests", Guid.NewGuid().ToString("N"));
            var documents = System.IO.Path.Combine(home, "Documents");
            Directory.CreateDirectory(documents);
            Environment.SetEnvironmentVariable("HOME", home);
            Android.App.Application.DataFolder = home;
            AppConstants.MyDocumentsPath = documents;
            return documents;
        }

        public static EvroTro.Droid.MainActivity Start()
        {
            ActivityHost.Reset();
            ActivityHost.LaunchMain(typeof(EvroTro.Droid.MainActivity).Assembly);
            var main = ActivityHost.WaitFor<EvroTro.Droid.MainActivity>(TimeSpan.FromSeconds(30));
            Assert.NotNull(main);
            return main;
        }
    }
}
