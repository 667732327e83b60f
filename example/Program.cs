using System;
using System.IO;
using Android.App;
using Xamarin.Forms;

// Does the Android host's part: launches the app's launcher activity (SplashActivity), which starts
// MainActivity, on the Android stand-in, then prints the page App shows.
// EVROTRO_DATA_DIR names the device's data folder (default ./evrotro-data); EVROTRO_API_URL the server.
class Program
{
    static int Main()
    {
        var dataFolder = Path.GetFullPath(Environment.GetEnvironmentVariable("EVROTRO_DATA_DIR") ?? "evrotro-data");
        Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
        Environment.SetEnvironmentVariable("HOME", dataFolder);
        Android.App.Application.DataFolder = dataFolder;

        ActivityHost.LaunchMain(typeof(EvroTro.Droid.MainActivity).Assembly);
        var main = ActivityHost.WaitFor<EvroTro.Droid.MainActivity>(TimeSpan.FromSeconds(30));
        if (main == null)
        {
            Console.WriteLine("MainActivity did not start");
            return 1;
        }

        var page = Xamarin.Forms.Application.Current.MainPage;
        var shown = page is NavigationPage navigation ? navigation.CurrentPage : page is MasterDetailPage masterDetail ? masterDetail.Detail : page;
        if (shown is NavigationPage detail)
        {
            shown = detail.CurrentPage;
        }
        Console.WriteLine($"{page.GetType().FullName}: {shown.GetType().FullName} \"{shown.Title}\"");
        return 0;
    }
}
