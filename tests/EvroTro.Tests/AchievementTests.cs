// The achievement popup, the achievement wall and badge sharing, from the home shell. Stars are
// stored the way the speak game stores them. Nothing in the app opens the wall or the sharing popup (see
// the README), so the tests open them through the app's navigation as a caller would.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Pages.AchievementPage;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.PopUpPage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using FreshMvvm;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace EvroTro.Tests
{
    /// <summary>
    /// Runs in the server collection, so these tests share one server fixture and xUnit does not
    /// run them in parallel with the other classes in that collection.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class AchievementTests
    {
        /// <summary>
        /// Takes the fixture only so that xUnit creates and shares it. Nothing is kept from it.
        /// </summary>
        public AchievementTests(ServerFixture server)
        {
        }

        [Fact]
        public void ProgressPopupShowsStarsAgainstTheBadgeGoalAndOkCloses()
        {
            AppHost.NewSignedInDevice(1);
            AppHost.Start();
            AppHost.ShownModel<HomePageModel3>();
            // The stars are stored after the home shell is shown, so only the popup opened next
            // reads the new total.
            AddEnglishStars(45);

            var popup = OpenProgressPopup();
            Assert.Equal("45", popup.CurrentStarCount.Value);
            Assert.Equal("30", popup.BadgeGoal.Value);
            // The progress is capped at 1. With 45 stars and a goal of 30 the ratio would be 1.5,
            // but the value is 1f.
            Assert.Equal(1f, popup.progressValue.Value);
            // The bar takes the value after the model does, so the test waits for it instead of
            // asserting at once.
            AppHost.WaitUntil(() => popup.progressBar.Progress == 1);
            AppHost.Tap(popup.OKCommand);
            AppHost.WaitUntil(() => AppHost.ShownPage is HomePage3);

            // The goal passed, the next one is the next step of the ladder.
            popup = OpenProgressPopup();
            Assert.Equal("45", popup.CurrentStarCount.Value);
            Assert.Equal("60", popup.BadgeGoal.Value);
            Assert.Equal(0.75f, popup.progressValue.Value);
        }

        [Fact]
        public void OkFromNinetyStarsAsksForRatingOnlyOnce()
        {
            AppHost.NewSignedInDevice(1);
            AppHost.Start();
            AppHost.ShownModel<HomePageModel3>();
            AddEnglishStars(90);
            // The cast reaches the recorded confirms list. Its count is taken first because the
            // dialogs instance outlives a single test.
            var dialogs = (UserDialogs)UserDialogs.Instance;
            var confirms = dialogs.Confirms.Count;

            AppHost.Tap(OpenProgressPopup().OKCommand);
            AppHost.WaitUntil(() => AppHost.ShownPage is HomePage3);
            // The first OK from 90 stars asks exactly one confirm question.
            AppHost.WaitUntil(() => dialogs.Confirms.Count == confirms + 1);
            AppHost.Tap(OpenProgressPopup().OKCommand);
            AppHost.WaitUntil(() => AppHost.ShownPage is HomePage3);

            // Skipping the confirms made before this test shows that the two OKs together asked a
            // single question, the EnjoytheApp one. The second OK asked nothing.
            Assert.Equal(new[] { AppResources.EnjoytheApp }, dialogs.Confirms.Skip(confirms));
        }

        [Fact]
        public void WallOpensAtTheTierOfTheStoredStarsAndBouncesTheEarnedBadgeOnce()
        {
            AppHost.NewSignedInDevice(1);
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            // 200 stars are stored before the wall opens, so the wall reads them when it picks its
            // tier.
            AddEnglishStars(200);

            // Off the test's context: the page's ScrollToAsync waits for a renderer that headless never comes.
            Task.Run(() => home.CoreMethods.PushPageModel<UserAchievementPageModel>("Badge150")).Wait();
            var wall = AppHost.ShownModel<UserAchievementPageModel>();
            // With 200 stars stored, the wall uses the grid named achievementGridView1 from its
            // all-achievements view.
            Assert.Same(wall.allAchievementPageView.FindByName<Grid>("achievementGridView1"), wall.achievementGridView);
            // The badge to animate is the one whose StyleId equals the argument the wall was
            // pushed with.
            Assert.Equal("Badge150", wall.badgeToAnimate.StyleId);
            Assert.True(wall.isAnimationVisible.Value);
            Assert.True(wall.isPlayLottieUserAchievement.Value);

            // Tapping the finish command acts as the end of the Lottie animation. It hides the
            // overlay and starts the badge's own animation.
            AppHost.Tap(wall.UserAchievementAnimationOnFinishCommand);
            AppHost.WaitUntil(() => !wall.isAnimationVisible.Value);
            // A nonzero rotation shows the bounce has started. Once the named animation stops, the
            // rotation is back to 0 and the overlay stays hidden, so the badge bounces only once.
            AppHost.WaitUntil(() => wall.badgeToAnimate.Rotation != 0);
            AppHost.WaitUntil(() => !wall.badgeToAnimate.AnimationIsRunning("TranslateAndBounce"));
            Assert.Equal(0, wall.badgeToAnimate.Rotation);
            Assert.False(wall.isAnimationVisible.Value);
        }

        [Fact]
        public void SharingPopupSharesTheEarnedBadgeImageAndCloses()
        {
            AppHost.NewSignedInDevice(1);
            AppHost.Start();
            AppHost.ShownModel<HomePageModel3>();

            // The popup is resolved through FreshMvvm, which binds the page model to the page. The
            // badge is set before the push so the share uses it.
            var page = (PopupPage)FreshPageModelResolver.ResolvePageModel<AchievementSharingPageModel>();
            var sharing = (AchievementSharingPageModel)page.BindingContext;
            sharing.Badge.Value = "img_earned_achievement_en";
            PopupNavigation.Instance.PushAsync(page).Wait();
            AppHost.Tap(sharing.ShareAchievement, null);

            // Sharing sends a chooser intent that wraps an ActionSend intent. The stream extra of
            // that inner intent is the saved badge image.
            AppHost.WaitUntil(() => Android.App.ActivityHost.OtherIntents.Any(i => i.Action == Android.Content.Intent.ActionChooser));
            var chooser = Android.App.ActivityHost.OtherIntents.Last(i => i.Action == Android.Content.Intent.ActionChooser);
            var share = (Android.Content.Intent)chooser.GetParcelableExtra(Android.Content.Intent.ExtraIntent);
            Assert.Equal(Android.Content.Intent.ActionSend, share.Action);
            var image = ((Android.Net.Uri)share.GetParcelableExtra(Android.Content.Intent.ExtraStream)).Path;
            Assert.EndsWith(AppConstants.TempBadgeFileName, image);
            // 0x89 is the first byte of the PNG file signature, so the shared file holds PNG data.
            Assert.Equal(0x89, File.ReadAllBytes(image)[0]);

            // Closing the popup brings the home page back as the shown page.
            AppHost.Tap(sharing.CloseBadges, null);
            AppHost.WaitUntil(() => AppHost.ShownPage is HomePage3);
        }

        // What the speak game does with the stars of a word: adds them to the stored total of the language.
        static void AddEnglishStars(int stars)
        {
            // Resolved from the container so that the same IUserData the app uses reads and writes
            // the stars.
            var userData = FreshIOC.Container.Resolve<IUserData>();
            var achievement = userData.LoadUserAchievement(EnumLanguage.english);
            // The stored achievement holds English progress as JSON. It is deserialized, the total
            // is raised, and it is serialized and saved back.
            var english = userData.UserAchievementEnglishDeserialize(achievement.UserAchievementData);
            english.UserTotalStarCount += stars;
            achievement.UserAchievementData = userData.UserAchievementToJson(english, null, EnumLanguage.english);
            userData.SaveUserAchievement(achievement, EnumLanguage.english);
        }

        // The popup the speak game shows when its page is left (MainGamePageModel4.NavigateToPopupPage).
        static AchievementProgressPageModel OpenProgressPopup()
        {
            // Resolving wires the page model to its page. The push is animated and waited on, so
            // the popup is on the stack before the test reads the shown model.
            var page = (PopupPage)FreshPageModelResolver.ResolvePageModel<AchievementProgressPageModel>();
            PopupNavigation.Instance.PushAsync(page, true).Wait();
            return AppHost.ShownModel<AchievementProgressPageModel>();
        }
    }
}
