/*
 * Launcher activity that shows the splash layout, waits two seconds off the UI thread, and then
 * opens MainActivity. NoHistory keeps it out of the back stack, so going back from MainActivity
 * does not return here.
 */
using AndroidX.AppCompat.App;
using Android.Content;
using Android.OS;
using System.Diagnostics;
using System.Threading.Tasks;
using Android.App;

namespace EvroTro.Droid
{
    [Activity(Theme = "@style/SplashTheme.Base", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SplashScreenLayout);
        }

        protected override void OnResume()
        {
            base.OnResume();
            var registerTask = new Task(() =>
            {
                SimulateStartup();
            });
            registerTask.Start();
        }

        private async void SimulateStartup()
        {
            // Awaiting the 2000 ms delay holds no thread; MainActivity is started through the
            // application context afterwards.
            await Task.Delay(2000);
            StartActivity(new Intent(Application.Context, typeof(MainActivity)));
        }
    }
}
