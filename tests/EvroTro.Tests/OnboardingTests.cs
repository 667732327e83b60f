// Onboarding jobs from the real start: guest sign-up, the Chinese-market agreement, the first
// start's version check and splash download, the weekly reminder and NotifyServer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Com.Umeng.Commonsdk;
using EvroTro.Core;
using EvroTro.Helpers;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.PopUpPage;
using EvroTro.Pages.SplashScreenPage;
using EvroTro.Pages.WelcomePage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using EvroTroServer;
using FFImageLoading.Forms;
using FreshMvvm;
using LiteDB;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xunit;

namespace EvroTro.Tests
{
    /// <summary>
    /// These tests join the same server collection as the Learn tests, so they do not run in
    /// parallel with them and share the server fixture.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class OnboardingTests
    {
        public OnboardingTests(ServerFixture server)
        {
        }

        [Fact]
        public void GuestSignUpChoosingChineseStoresProfileAndReachesHomeShell()
        {
            // NewDevice gives a device without a profile, so the start shows the welcome page.
            AppHost.NewDevice();
            AppHost.Start();
            var welcome = AppHost.ShownModel<WelcomePageModel2>();
            var alerts = new List<string>();
            // The alerts list also serves as the subscriber object, so every alert message shown
            // during the offline attempt is collected in it.
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(alerts, Page.AlertSignalName, (page, alert) => alerts.Add(alert.Message));
            var players = ServerState.Players.Count;
            try
            {
                // Forcing connectivity off makes guest sign-up stop with one connection alert. No
                // server player is created and no profile is stored.
                ConnectivityImplementation.IsConnectedOverride = false;
                AppHost.Tap(welcome.GuestLoginCommand, new CachedImage());
                AppHost.WaitUntil(() => welcome.GuestLoginCommand.CanExecute());
                Assert.Equal(new[] { AppResources.pleasecheckyourinternetconnection }, alerts);
                Assert.Equal(players, ServerState.Players.Count);
                Assert.Null(new UserData().LoadProfile());
            }
            finally
            {
                // Setting the override back to null and unsubscribing the list keeps later steps
                // and tests from being affected.
                ConnectivityImplementation.IsConnectedOverride = null;
                MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.AlertArguments>(alerts, Page.AlertSignalName);
            }

            AppHost.Tap(welcome.GuestLoginCommand, new CachedImage());
            var choose = AppHost.ShownModel<ChooseLearningLanguagePageModel>();
            AppHost.Tap(choose.SelectLearningLanguageCommand, EnumLanguage.chinese);
            AppHost.Tap(choose.OkCommnad, new CachedImage());

            // After the language is chosen, the main page becomes a master-detail container. The
            // stored profile is then linked to the server player by its guest id and access token.
            AppHost.WaitUntil(() => Xamarin.Forms.Application.Current.MainPage is FreshMasterDetailNavigationContainer);
            var profile = new UserData().LoadProfile();
            var player = ServerState.FindByToken(profile.AccessToken);
            Assert.Equal(player.GuestId, profile.GuestId);
            Assert.Equal(RegistrationMethod.Guest, profile.RegistrationMethod);
            Assert.Equal(profile.AccessToken, AppConstants.EvroTroApiToken);
            Assert.Equal(3, Settings.SelectedLearningLanguageId);
            Assert.True(Settings.IsLoggedIn);
            // Sign-up continues through the splash screen to the home shell. The home page is
            // given a longer wait.
            AppHost.ShownModel<SplashScreenPageModel>();
            AppHost.ShownModel<HomePageModel3>(60);
        }

        /// <summary>
        /// On Android App always stores IsChineseMarket false (only DEBUG or iOS make it true), so the
        /// stored market is set after the start and the auth root is rebuilt by App's own
        /// GetWelcomePage and shown as the root, as BuildRootPage does.
        /// </summary>
        [Fact]
        public void ChineseMarketAgreementLeadsToWelcomeWhereTheBoxGatesSignUp()
        {
            AppHost.NewDevice();
            AppHost.Start();
            AppHost.ShownModel<WelcomePageModel2>();
            Settings.IsChineseMarket = true;
            var app = Xamarin.Forms.Application.Current;
            // The private GetWelcomePage instance method is invoked through reflection with no
            // arguments, and its page is set as MainPage.
            app.MainPage = (Page)typeof(App).GetMethod("GetWelcomePage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app, null);

            // In the Chinese market, the agreement popup is shown before welcome, with the Chinese
            // privacy text and no close button.
            var agreement = AppHost.ShownModel<AgreementPopupBasePageModel>();
            Assert.Equal(new[] { AppResources.msgPrivacyPolicyCN }, agreement.agreementTextList.Value);
            Assert.False(agreement.ShowCloseButton.Value);
            // The first Disagree switches to the disagree text. A second Disagree returns to the
            // agreement text.
            AppHost.Tap(agreement.DisagreeCommand);
            Assert.True(agreement.ShowDisagreeAgreementTextPopup.Value);
            Assert.False(agreement.ShowAgreementTextPopup.Value);
            AppHost.Tap(agreement.DisagreeCommand);
            Assert.True(agreement.ShowAgreementTextPopup.Value);

            AppHost.Tap(agreement.OpenTosCommand, null);
            var terms = AppHost.ShownModel<AgreementPopupBasePageModel>();
            // The loop polls until the shown model is no longer the agreement popup, so terms ends
            // up holding the popup that shows the terms text.
            AppHost.WaitUntil(() => (terms = AppHost.ShownModel<AgreementPopupBasePageModel>()) != agreement);
            Assert.Equal(new[] { AppResources.msgTermOfServiceCN }, terms.agreementTextList.Value);
            AppHost.Tap(terms.ClosePopUpCommand);

            // Agreeing leads to welcome, and UMConfigure has been initialised by then. The
            // agreement checkbox is shown on welcome.
            AppHost.Tap(agreement.AgreeCommand);
            var welcome = AppHost.ShownModel<WelcomePageModel2>();
            Assert.True(UMConfigure.IsInit);
            Assert.True(welcome.IsShowAgreementCheckBox.Value);

            var players = ServerState.Players.Count;
            // While the box is unchecked, guest sign-up shows the notice and creates no server
            // player.
            AppHost.Tap(welcome.GuestLoginCommand, new CachedImage());
            AppHost.WaitUntil(() => welcome.GuestLoginCommand.CanExecute());
            Assert.True(welcome.ShowNoticeUserAgreePolicy.Value);
            Assert.Equal(players, ServerState.Players.Count);

            // Checking the box hides the notice at once. Sign-up then creates exactly one server
            // player.
            welcome.agreeCheckBox.IsChecked = true;
            Assert.False(welcome.ShowNoticeUserAgreePolicy.Value);
            AppHost.Tap(welcome.GuestLoginCommand, new CachedImage());
            AppHost.ShownModel<ChooseLearningLanguagePageModel>();
            Assert.Equal(players + 1, ServerState.Players.Count);
        }

        [Fact]
        public void FirstStartAfterSignUpStampsNewUserAndSplashDownloadsDefaultPackages()
        {
            AppHost.NewSignedInDevice(1);
            // Only IsLoggedIn is set here; IsFirstLaunch and LastVersion are not set.
            Settings.IsLoggedIn = true;

            AppHost.Start();

            AppHost.ShownModel<SplashScreenPageModel>();
            AppHost.ShownModel<HomePageModel3>(60);
            var stored = new MyPackagesData().LoadPackages().ToList();
            // The splash screen stores exactly three default packages, and each one is downloaded
            // with at least one word.
            Assert.Equal(new[] { 100101, 100102, 100301 }, stored.Select(p => p.Id).OrderBy(id => id));
            Assert.All(stored, p => Assert.True(p.Package.Downloaded && p.Package.Words.Length > 0));
            // The first start writes the current version and clears IsFirstLaunch. It also leaves
            // the profile database at UserVersion 4 and the package database at 6.
            Assert.Equal("4.4.500", Settings.LastVersion);
            Assert.False(Settings.IsFirstLaunch);
            Assert.Equal(4, DbVersion(new BaseLiteDbData().ProfileConnection));
            Assert.Equal(6, DbVersion(new BaseLiteDbData().PackageConnection));
        }

        [Fact]
        public void LaterStartWithOlderStoredVersionUpgradesDatabasesWithoutSplash()
        {
            AppHost.NewSignedInDevice(1);
            Settings.IsLoggedIn = true;
            Settings.IsFirstLaunch = false;
            Settings.LastVersion = "4.4.400";
            // Both databases are stamped with UserVersion 2 and the stored version is set older,
            // as on an earlier install.
            DbVersion(new BaseLiteDbData().ProfileConnection, 2);
            DbVersion(new BaseLiteDbData().PackageConnection, 2);

            AppHost.Start();

            // Polling for the written version marks the end of the upgrade, and the home page is
            // then shown without the splash screen.
            AppHost.WaitUntil(() => Settings.LastVersion == "4.4.500");
            Assert.Equal(4, DbVersion(new BaseLiteDbData().ProfileConnection));
            Assert.Equal(6, DbVersion(new BaseLiteDbData().PackageConnection));
            Assert.IsType<HomePage3>(AppHost.ShownPage);
        }

        [Fact]
        public void StartSchedulesWeeklyReminderAndSendsAppVersionToServer()
        {
            AppHost.NewSignedInDevice(1);
            Settings.IsLoggedIn = true;
            Settings.IsFirstLaunch = false;
            Settings.LastVersion = "4.4.500";
            var player = ServerState.FindByToken(new UserData().LoadProfile().AccessToken);
            // A week is 604800000 ms, so earliest is now plus a week. The alarm's first trigger
            // must come at least that late.
            var week = (long)TimeSpan.FromDays(7).TotalMilliseconds;
            var earliest = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + week;

            AppHost.Start();

            var alarms = (AlarmManager)Android.App.Application.Context.GetSystemService(Context.AlarmService);
            AppHost.WaitUntil(() => alarms.Alarms.Any(a => a.Repeating && a.IntervalMillis == week && a.TriggerAtMillis >= earliest));
            // The notification list is copied with ToArray before searching it, because the server
            // may still be adding to it.
            AppHost.WaitUntil(() => ServerState.Notifications.ToArray().Any(n => n.PlayerId == player.Id && n.TypeId == (int)NotifyServerType.OpenApp && n.AppVersion == "4.4.500"));
        }

        /// <summary>
        /// The database's UserVersion, first stamped with the given one (an older install's).
        /// </summary>
        static int DbVersion(ConnectionString connection, int stamp = -1)
        {
            using (var db = new LiteDatabase(connection))
            {
                // With the default stamp of -1 the helper only reads the version. With a stamp of
                // 0 or more it writes UserVersion first, so the call returns that stamp.
                if (stamp >= 0)
                {
                    db.UserVersion = stamp;
                }
                return db.UserVersion;
            }
        }
    }
}
