/*
 * Runs the splash screen, which holds the user on screen while content loads. The page ignores the
 * back button. Its page model fills a progress bar from a Progress<double> reporter; when a report
 * reaches 1 it waits two seconds, stops the download animation and pops itself. ViewIsAppearing
 * picks one of three paths: the first launch gets the content version and default packages, a
 * supplied DailyPackageUpdateModel refreshes store data, and otherwise a server-issue alert is
 * shown before the page pops. Init must run before ViewIsAppearing, since it finds the progress
 * bar and creates the reporter that both loading paths use.
 */
using EvroTro.Services.Network.Models;
using System.Threading.Tasks;
using Xamarin.Forms;
using EvroTro.Pages.Abstractions;
using FreshMvvm;
using EvroTro.Helpers;
using Device = Xamarin.Forms.Device;
using System;
using Rg.Plugins.Popup.Services;
using EvroTro.ViewModels;
using Reactive.Bindings;
using EvroTro.Interfaces;
using System.Reactive.Linq;

namespace EvroTro.Pages.SplashScreenPage
{
    public partial class SplashScreenPage : ContentPageBase
    {
        public SplashScreenPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so it never navigates away
            // from the splash.
            return true;
        }
    }

    public class SplashScreenPageModel : PageModelBase
    {
        private readonly ReactiveProperty<bool> _isPlayLottieDownloadAnimation = new ReactiveProperty<bool>();
        private double _progressValue;
        private ProgressBar progressBar;
        private Progress<double> progress;
        private DailyPackageUpdateModel _model;
        public double ProgressValue
        {
            get => _progressValue;
            set => _progressValue = value;
        }

        public ReactiveProperty<bool> isPlayLottieDownloadAnimation => _isPlayLottieDownloadAnimation;

        public SplashScreenPageModel()
        {
            
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            progressBar = CurrentPage.FindByName<ProgressBar>("SplashScreenProgressBar");
            isPlayLottieDownloadAnimation.Value = true;

            // Progress<double> captures the current SynchronizationContext, so reports made from
            // the Task.Run workers below are raised there and not on the worker thread.
            progress = new Progress<double>(DisplayPackageDownloadProgress);

            // Starts the bar slightly above zero so some fill shows before the first report
            // arrives.
            progressBar.Progress = 0.01;
            progress.ProgressChanged += async (s, value) =>
            {
                progressBar.ProgressTo(value, 1, Easing.BounceOut);
                // Only a report of exactly 1.0 closes the splash; for example, a final report of
                // 0.999 leaves the page open.
                if (value == 1)
                {
                    await Task.Delay(2000);
                    isPlayLottieDownloadAnimation.Value = false;
                    await CoreMethods.PopPageModel(false, true);
                }
            };

            // A null initData leaves _model null, which sends a later launch to the alert branch;
            // any other type throws InvalidCastException.
            _model = (DailyPackageUpdateModel)initData;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            // A first launch takes this branch even when a model was passed in.
            if (Settings.IsFirstLaunch)
            {
                Task.Run(async () =>
                {
                    await GetContentVersion();
                    await DownloadDefaultPackagesAsync(progress);
                    // The first launch ends with its default packages in place; later starts upgrade
                    // and notify the server (App.OnStart).
                    Settings.IsFirstLaunch = false;
                });
            }
            else if (_model != null)
            {
                Task.Run(async () =>
                {
                    isPlayLottieDownloadAnimation.Value = true;
                    await RefreshStoreData(progress, _model);
                });
            }
            else
            {
                // Runs on the main thread so the alert can be shown; the page pops only after the
                // user dismisses it.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await CoreMethods.DisplayAlert(AppResources.Garvovia, AppResources.serverissuemessage, AppResources.okay);
                    isPlayLottieDownloadAnimation.Value = false;
                    await CoreMethods.PopPageModel(false, true);
                });
            }
        }

        /// <summary>
        /// Callback given to the Progress constructor; it only records the latest value, while the
        /// ProgressChanged handler moves the bar.
        /// </summary>
        internal void DisplayPackageDownloadProgress(double value)
        {
            ProgressValue = value;
        }
    }
}
