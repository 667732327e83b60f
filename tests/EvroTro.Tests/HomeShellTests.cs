// The home shell's jobs (side menu, home tabs and learning language, the Me area's settings), run from
// a signed-in device through MainActivity and driven by the page models' commands, as taps would.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using EvroTro.Helpers;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.MenuPage;
using EvroTro.Pages.PopUpPage;
using EvroTro.Pages.UserProfilePage;
using EvroTro.Pages.WelcomePage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTroServer;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace EvroTro.Tests
{
    [Collection(ServerCollection.Name)]
    public class HomeShellTests
    {
        public HomeShellTests(ServerFixture server)
        {
        }

        [Fact]
        public void MenuShareAndLogoutBackToWelcome()
        {
            AppHost.NewSignedInDevice();
            var token = new UserData().LoadProfile().AccessToken;
            // Start returns the main activity. The logout step later moves the alert handling off
            // it.
            var main = AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            // The side menu's page model is the binding context of the master page of the root
            // MasterDetailPage.
            var menu = (MenuPageModel)((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Master.BindingContext;

            // Setting the selected item runs that item. The share item leaves a chooser intent on
            // the activity host.
            menu.SelectedMenuItem.Value = menu.MenuItems.Single(e => e.Title.Value == AppResources.SHARETHISAPP);
            AppHost.WaitUntil(() => ActivityHost.OtherIntents.Any(e => e.Action == Android.Content.Intent.ActionChooser));

            // The logout question dismissed keeps the user signed in.
            var logout = menu.MenuItems.Single(e => e.Title.Value == AppResources.LOGOUT);
            menu.SelectedMenuItem.Value = logout;
            // The logout command can run again only after the first question has been answered,
            // which the activity does by dismissing it. At that point the user is still signed in
            // on the home page.
            AppHost.WaitUntil(() => logout.Command.CanExecute());
            Assert.Same(home, AppHost.ShownPage.BindingContext);
            Assert.Equal(token, new UserData().LoadProfile().AccessToken);

            using (AnswerAlertsYes(main))
            {
                menu.SelectedMenuItem.Value = logout;
                // With alerts answered yes, logout goes back to the welcome page. It clears the
                // stored token, and the server no longer finds a player by it.
                AppHost.WaitUntil(() => AppHost.ShownPage is WelcomePage2);
            }
            Assert.True(string.IsNullOrEmpty(new UserData().LoadProfile().AccessToken));
            Assert.Null(ServerState.FindByToken(token));
        }

        [Fact]
        public void LanguageSwitchStoresItAndReloadsTheLevelCards()
        {
            AppHost.NewSignedInDevice(1);
            // A downloaded Chinese level 1 package of three words with one word of two stars.
            var words = new[] { new PackageWord { Id = 1 }, new PackageWord { Id = 2 }, new PackageWord { Id = 3 } };
            new PackagesData().SavePackage(new Package { Id = 100301, LanguageId = 3, Level = 1, Words = words, Downloaded = true });
            new PackagesData().SaveWordStarCount(new WordStarCount { PackageId = 100301, Level = 1, WordsId = 1, StarCount = StarCount.Star2 });
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            AppHost.WaitUntil(() => home.LanguageLevelPackageItem.Value?.Any() == true);
            // Before the switch, every level card belongs to language 1.
            Assert.All(home.LanguageLevelPackageItem.Value, e => Assert.Equal(1, e.LanguageId.Value));

            AppHost.Tap(home.SelectChineseLearningLanguageCommand, EnumLanguage.chinese);

            AppHost.WaitUntil(() => home.LanguageLevelPackageItem.Value?.All(e => e.LanguageId.Value == 3) == true);
            // The switch stores language 3 as the learning language in the settings.
            Assert.Equal(3, Settings.SelectedLearningLanguageId);
            var level1 = home.LanguageLevelPackageItem.Value.Single(e => e.Level.Value == 1);
            // The level total is 3 words times 3 stars, which gives 9. The earned count is 2, from
            // the one word saved with Star2.
            Assert.Equal(9, level1.LevelTotalStarCount.Value);
            Assert.Equal(2, level1.LevelTotalStarEarned.Value);
        }

        [Fact]
        public void ResetStarsClearsTheLearningLanguageStars()
        {
            AppHost.NewSignedInDevice(1);
            new PackagesData().SaveWordStarCount(new WordStarCount { PackageId = 100101, Level = 1, WordsId = 1, StarCount = StarCount.Star3 });
            // Stars are stored in two packages, 100101 and 100301. Only the learning language's
            // package should lose them.
            new PackagesData().SaveWordStarCount(new WordStarCount { PackageId = 100301, Level = 1, WordsId = 2, StarCount = StarCount.Star1 });
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            AppHost.WaitUntil(() => home.LanguageLevelPackageItem.Value?.Any() == true);
            OpenMe(home);

            AppHost.Tap(home.ResetAllWordsStarCommand, null);
            // The reset command opens a confirm popup, and only its OK clears the stars.
            AppHost.Tap(AppHost.ShownModel<ResetStarPageModel>().OkCommand);

            AppHost.WaitUntil(() => AppHost.ShownPage is HomePage3);
            var data = FreshIOC.Container.Resolve<IPackagesData>();
            AppHost.WaitUntil(() => !data.LoadWordStarCount().Any(e => e.PackageId == 100101));
            // The stars of package 100301, which belongs to the other language, are kept.
            Assert.Contains(data.LoadWordStarCount(), e => e.PackageId == 100301);
        }

        [Fact]
        public void SettingsPersistAcrossARestart()
        {
            AppHost.NewSignedInDevice();
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            // The test waits for the reminders that start schedules, so that turning the switch
            // off can be seen removing them.
            AppHost.WaitUntil(() => Reminders().Any());
            OpenMe(home);
            // The Me area's view is found by walking the logical tree of the home page's current
            // page.
            var view = Descendants((Page)home.CurrentPage).OfType<UserNameView>().Single();

            // The controls are set directly, as a drag and a toggle would set them. The player's
            // volume follows the slider.
            view.FindByName<Slider>("slider").Value = 0.37;
            view.FindByName<Switch>("notificationSwitch").IsToggled = false;
            AppHost.WaitUntil(() => Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current.Volume == 0.37);
            AppHost.WaitUntil(() => !Reminders().Any());

            // A later start (not the first launch) tells the server it opened, after it decided on the reminder.
            Settings.IsFirstLaunch = false;
            // The number of OpenApp notices is taken before the restart, so exactly one new notice
            // can be checked.
            var opened = AppHost.Notified(EvroTro.Services.Network.Models.NotifyServerType.OpenApp).Length;
            AppHost.Start();
            home = AppHost.ShownModel<HomePageModel3>();
            view = Descendants((Page)home.CurrentPage).OfType<UserNameView>().Single();
            Assert.False(view.FindByName<Switch>("notificationSwitch").IsToggled);
            Assert.Equal(0.37, view.FindByName<Slider>("slider").Value);
            AppHost.WaitUntil(() => AppHost.Notified(EvroTro.Services.Network.Models.NotifyServerType.OpenApp).Length == opened + 1);
            // Turning reminders off survives the restart, and no reminder is scheduled again.
            Assert.Empty(Reminders());
        }

        [Fact]
        public void ContentRefreshStoresANewServerPackage()
        {
            AppHost.NewSignedInDevice();
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            AppHost.WaitUntil(() => home.LanguageLevelPackageItem.Value?.Any() == true);
            var packages = FreshIOC.Container.Resolve<IPackagesData>();
            Assert.NotEmpty(packages.LoadPackages());
            var version = ServerState.Catalogue.ContentVersion;
            // The new package has the next content version, so a refresh sees that the server has
            // newer content than the device.
            var added = new SeedPackage { Id = 100199, CreatorId = 1, PlayScreenTypeId = 1, Title = "New words", Level = 2, IsActive = true, LanguageId = 1, DateTime = DateTime.UtcNow, ContentVersion = version + 1 };
            try
            {
                // The catalogue is changed under the server's lock because the server reads it on
                // its own threads.
                lock (ServerState.Gate)
                {
                    ServerState.Catalogue.Packages.Add(added);
                    ServerState.Catalogue.ContentVersion = version + 1;
                }

                AppHost.Tap(home.RefreshCommand, null);

                AppHost.WaitUntil(() => Settings.ContentVersionNo == version + 1);
                // The refresh stores the new version number and saves the new package with its
                // level.
                AppHost.WaitUntil(() => packages.LoadPackages().Any(e => e.Id == 100199 && e.Level == 2));
            }
            finally
            {
                // The catalogue and its version are restored even if the test fails, so later
                // tests on the shared server see the original content.
                lock (ServerState.Gate)
                {
                    ServerState.Catalogue.Packages.Remove(added);
                    ServerState.Catalogue.ContentVersion = version;
                }
            }
        }

        // Passes the parental gate through the Me tab.
        static void OpenMe(HomePageModel3 home)
        {
            AppHost.Tap(home.ParentCommand);
            // The gate is answered with its shown digits, which opens the Me tab and closes the
            // popup.
            AppHost.AnswerParentGate(AppHost.ShownModel<ParentVerificationPageModel>());
            AppHost.WaitUntil(() => home.IsMeActive.Value && AppHost.ShownPage is HomePage3);
        }

        // A person answers the app's alerts with yes until disposed (the Android stand-in answers them as dismissed).
        static IDisposable AnswerAlertsYes(Android.App.Activity main)
        {
            var person = new object();
            // The activity's own alert handler is removed first, so the alerts are answered only
            // by the new subscriber.
            MessagingCenter.Unsubscribe<Page, AlertArguments>(main, Page.AlertSignalName);
            // Each alert raised while subscribed gets a yes result.
            MessagingCenter.Subscribe<Page, AlertArguments>(person, Page.AlertSignalName, (page, alert) => alert.SetResult(true));
            return new Unsubscriber(person);
        }

        /// <summary>
        /// Disposing removes the yes-answering subscriber. The activity's handler is not put back
        /// by this class.
        /// </summary>
        sealed class Unsubscriber : IDisposable
        {
            readonly object person;

            public Unsubscriber(object person) => this.person = person;

            public void Dispose() => MessagingCenter.Unsubscribe<Page, AlertArguments>(person, Page.AlertSignalName);
        }

        // The weekly reminder alarms scheduled on the device.
        static IEnumerable<AlarmManager.ScheduledAlarm> Reminders() =>
            ((AlarmManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.AlarmService)).Alarms;

        /// <summary>
        /// Walks the tree depth first, each element before its logical children, and yields the
        /// element itself as well.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(element.LogicalChildren.SelectMany(Descendants));
    }
}
