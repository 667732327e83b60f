using System;
using EvroTro.Helpers;
using EvroTro.Interfaces;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.MenuPage;
using EvroTro.Pages.PopUpPage;
using EvroTro.Pages.SplashScreenPage;
using EvroTro.Pages.WelcomePage;
using EvroTro.Services.Auth;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using DLToolkit.Forms.Controls;
using FreshMvvm;
using Plugin.Connectivity;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro
{
    using System.Globalization;
    using System.Threading.Tasks;
    using global::EvroTro.Core;
    using Plugin.Multilingual;
    using Rg.Plugins.Popup.Pages;
    using Services.Network;
    using Services.Network.Models;

    public partial class App : Application
    {
        private Page splashPage;
        private string appVersion = string.Empty;
        private bool isSessionStarted;
        private readonly INotificationManager _notificationManager;

        private readonly ILocaleInfo _localeInfo;

        private readonly FreshNavigationContainer _authContainer;
        private readonly FreshMasterDetailNavigationContainer _mainContainer;
        private readonly Page _gameContainer;

        public App()
        {
            _localeInfo = FreshIOC.Container.Resolve<ILocaleInfo>();

            Settings.IsChineseMarket = false;
#if DEBUG
            Settings.IsChineseMarket = true;
#endif
            if (Device.RuntimePlatform == "iOS")
            {
                Settings.IsChineseMarket = _localeInfo.GetLocaleCode().Contains("zh-CN");
            }

            InitializeComponent();

            FlowListView.Init();

            Resources[AppConstants.NavBarHeightResource] =
                Device.RuntimePlatform == "iOS" ? 44 : 50;

            Resources[AppConstants.SnackBarYCoordResource] =
                Device.RuntimePlatform == "iOS" ? AppConstants.DefaultSnackBarYCoord : AppConstants.DefaultSnackBarYCoord - 70;

            Resources[AppConstants.SnackBarHeightResource] =
                Device.RuntimePlatform == "iOS" ? 120 : 150;

            appVersion = FreshIOC.Container.Resolve<IVersionInfo>().GetVersionInfo();

            if (Settings.IsFirstLaunch)
            {
                var locale = CrossMultilingual.Current.DeviceCultureInfo;
                if (locale.ToString().Contains("zh-Hant"))
                {
                    Settings.ApplicationCulture = "zh-Hant";
                }
                else if (locale.TwoLetterISOLanguageName.Contains("en") || locale.TwoLetterISOLanguageName.Contains("pt"))
                {
                    Settings.ApplicationCulture = "pt";
                    CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo("pt");
                }
                else if (locale.ToString().Contains("zh-CN"))
                {
                    Settings.ApplicationCulture = "zh-CN";
                }
            }
            else
            {
                CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(Settings.ApplicationCulture);
            }
            RegisterGlobalDependencies();

            _authContainer = GetWelcomePage();
            _mainContainer = GetHomePage();
            MainPage = BuildRootPage();
            _notificationManager = FreshIOC.Container.Resolve<INotificationManager>();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the application treats the user as logged in.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the application treats the user as logged in; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoggedIn
        {
            get { return Settings.IsLoggedIn; }
            set { Settings.IsLoggedIn = value; }
        }

        /// <summary>
        /// Gets the container for pages that authorize the user,
        /// that is, that either ask for login or register.
        /// </summary>
        public FreshNavigationContainer AuthContainer => _authContainer;

        /// <summary>
        /// Gets the container for pages that require the user to be logged in.
        /// </summary>
        public FreshMasterDetailNavigationContainer MainContainer => _mainContainer;

        /// <summary>
        /// Gets the container for pages for the game.
        /// </summary>
        public Page GameContainer => _gameContainer;

        private Page BuildRootPage()
        {
            var me = FreshIOC.Container.Resolve<IUserData>().LoadProfile();
            if (string.IsNullOrWhiteSpace(me?.AccessToken) && Settings.IsFirstLaunch)
            {
                return this.AuthContainer;
            }

            AppConstants.EvroTroApiToken = me?.AccessToken;
            return this.MainContainer;
        }

        private void RegisterGlobalDependencies()
        {
            FreshIOC.Container.Register<IEvroTroAuth, EvroTroAuth>().AsSingleton();
            FreshIOC.Container.Register<IMobileAuth, MobileAuth>().AsSingleton();
            FreshIOC.Container.Register<IUserData, UserData>().AsSingleton();
            FreshIOC.Container.Register<IPackagesCreatorsData, PackagesCreatorsData>().AsSingleton();
            FreshIOC.Container.Register<IPackagesData, PackagesData>().AsSingleton();
            FreshIOC.Container.Register<IMyPackagesData, MyPackagesData>().AsSingleton();
            FreshIOC.Container.Register<IDbVersionUpdate, DbVersionUpdate>().AsSingleton();
            FreshIOC.Container.Register<IInAppPurchase, InAppPurchase.InAppPurchase>().AsSingleton();
        }

        private FreshNavigationContainer GetWelcomePage()
        {
            if (Settings.IsChineseMarket)
            {
                var m = AgreementPopupBasePageModel.CreateAgreementPopupNavigationParameters(AppConstants.PrivacyPolicyText, true, false);
                return new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<AgreementPopupBasePageModel>(m), "WelcomePage");
            }
            else
            {
                return new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<WelcomePageModel2>(), "WelcomePage");
            }
        }

        private FreshMasterDetailNavigationContainer GetHomePage()
        {
            var mainPage = new FreshMasterDetailNavigationContainer("MenuAndMainPage");
            mainPage.Master = FreshPageModelResolver.ResolvePageModel<MenuPageModel>();
            mainPage.Detail = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<HomePageModel3>());
            NavigationPage.SetHasNavigationBar(mainPage.Detail, false);
            mainPage.IsGestureEnabled = false;
            mainPage.MasterBehavior = MasterBehavior.Popover;
            return mainPage;
        }

        private async void ShowSplashScreenAsync()
        {
            splashPage = FreshPageModelResolver.ResolvePageModel<SplashScreenPageModel>();
            await this.splashPage.GetModel().CoreMethods.PushPageModel<SplashScreenPageModel>(true);
        }

        /// <summary>
        /// Let the App Container know that the user was logged from the Auth container
        /// </summary>
        public void Login()
        {
            this.IsLoggedIn = true;

            this.MainContainer.Master = FreshPageModelResolver.ResolvePageModel<MenuPageModel>();
            this.MainContainer.Detail = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<HomePageModel3>());
            // After the rebuild, so the splash OnStart shows lands on the new Detail.
            this.OnStart();
        }

        private bool IsVersionNewer()
        {
            if (string.IsNullOrWhiteSpace(Settings.LastVersion))
            {
                return true;
            }

            var current = Settings.LastVersion.Split('.');
            var next = appVersion.Split('.');
            for (var i = 0; i < Math.Max(current.Length, next.Length); i++)
            {
                long longCurrent = 0, longNew = 0;
                if (i < current.Length) long.TryParse(current[i], out longCurrent);
                if (i < next.Length) long.TryParse(next[i], out longNew);
                if (longNew != longCurrent)
                {
                    return longNew > longCurrent;
                }
            }

            return false;
        }

        protected override void OnStart()
        {
            if (this.IsLoggedIn && IsVersionNewer())
            {
                var dbUpdate = FreshIOC.Container.Resolve<IDbVersionUpdate>();
                Settings.LastVersion = appVersion;
                if (Settings.IsFirstLaunch)
                {
                    Settings.ShowHomepageTutorial = true;
                    Settings.IsUserFirstLearn = true;
                    dbUpdate.SetDbVersionForNewUser();
                    Device.BeginInvokeOnMainThread(ShowSplashScreenAsync);
                }
                else
                {
                    dbUpdate.UpgradeDbVersion();
                }
            }

            // Handle when your app starts
            Task.Run(async () =>
            {

                if (Settings.IsAllowNotification)
                {
                    if (Device.RuntimePlatform == "iOS")
                    {
                        _notificationManager.Initialize();
                    }

                    _notificationManager.CancelNotification();

                    var title = AppResources.msgAppNotificationTitle ?? string.Empty;
                    var text = AppResources.msgAppNotificationMessage ?? string.Empty;
                    _notificationManager.SendNotification(
                        title,
                        text,
                        DateTime.Now.AddDays(7));
                }

                if (CrossConnectivity.Current.IsConnected && !Settings.IsFirstLaunch)
                {
                    var api = FreshIOC.Container.Resolve<IEvroTroApi>();

                    var notifyServerVal = new NotifyServerModel();
                    notifyServerVal.notifyServerTypeId = (int)NotifyServerType.OpenApp;
                    notifyServerVal.notifyServerAppVersion = Settings.LastVersion;
                    api.NotifyServer(notifyServerVal);
                }
            });
        }

        protected override void OnSleep()
        {
            if (CrossSimpleAudioPlayer.Current.IsPlaying)
            {
                CrossSimpleAudioPlayer.Current.Pause();
            }
        }

        protected override void OnResume()
        {
            if (Settings.IsAllowPlayBgMusic && Settings.IsBgMusicOn)
            {
                CrossSimpleAudioPlayer.Current.Play();
            }
        }
    }
}
