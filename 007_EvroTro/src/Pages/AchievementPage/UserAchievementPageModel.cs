/*
 * Highlights one achievement badge on an achievement page. Init picks a level grid from the star
 * total of the current learning language, then finds that grid and the badge named by the
 * navigation data. ViewIsAppearing scrolls to the grid, turns on the Lottie overlay and plays a
 * success sound. When UserAchievementAnimationOnFinishCommand runs, the overlay is hidden after a
 * pause and the badge bounces. Init must run before the page appears, since appearing uses the
 * controls it looks up.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using EvroTro.Services.Data.Models;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using EvroTro.ViewModels;
using EvroTro.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EvroTro.Pages.AchievementPage
{
    public class UserAchievementPageModel : PageModelBase
    {
        readonly IVoiceSpeaker VoiceSpeaker;
        /// <summary>
        /// Name of the level grid to scroll to; set by CheckAchievementLevel and used as a control
        /// name in Init.
        /// </summary>
        string achievementCategory = string.Empty;
        /// <summary>
        /// Name of the FlipView badge to animate, taken from the navigation data passed to Init.
        /// </summary>
        string labelInAchievementGridView = string.Empty;
        /// <summary>
        /// These placeholders are replaced in Init by the controls found on the current page, and a
        /// failed lookup leaves null.
        /// </summary>
        public Grid achievementGridView = new Grid();
        public ScrollView scrollViewInAllAchievement = new ScrollView();
        public ContentView allAchievementPageView = new ContentView();
        public FlipView badgeToAnimate = new FlipView();
        int userStarCount;
        readonly ReactiveProperty<bool> _IsAnimationVisible = new ReactiveProperty<bool>();
        readonly ReactiveProperty<bool> _IsPlayLottieUserAchievement = new ReactiveProperty<bool>();
        readonly AsyncReactiveCommand _UserAchievementAnimationOnFinishCommand = new AsyncReactiveCommand();

        public ReactiveProperty<bool> isAnimationVisible => _IsAnimationVisible;
        public ReactiveProperty<bool> isPlayLottieUserAchievement => _IsPlayLottieUserAchievement;
        public AsyncReactiveCommand UserAchievementAnimationOnFinishCommand => _UserAchievementAnimationOnFinishCommand;

        public UserAchievementPageModel(IVoiceSpeaker voiceSpeaker)
        {
            VoiceSpeaker = voiceSpeaker;
            VoiceSpeaker.Init(44100);

            // Each run of the command waits two seconds, hides the overlay, then bounces the badge
            // found in Init; the subscription is released with Disposables.
            UserAchievementAnimationOnFinishCommand.Subscribe(async () =>
            {
                await Task.Delay(2000);
                isAnimationVisible.Value = false;
                TranslateAndBounceAnimation(badgeToAnimate);
            }).AddTo(Disposables);
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData != null)
            {
                // A non-string initData makes this cast throw.
                labelInAchievementGridView = (string)initData;
            }

            LoadAchievementPoster(currentSelectedLearningLanguage);
            // Star totals are read only for English and Chinese; for any other language
            // userStarCount keeps its current value.
            if (currentSelectedLearningLanguage == EnumLanguage.english)
            {
                userStarCount = achievementEN.UserTotalStarCount;
            }
            else if (currentSelectedLearningLanguage == EnumLanguage.chinese)
            {
                userStarCount = achievementZH.UserTotalStarCount;
            }
            // Must run before the grid lookup below, which uses achievementCategory as the control
            // name.
            CheckAchievementLevel(userStarCount);
            allAchievementPageView = CurrentPage.FindByName<ContentView>("allAchievementPageView");
            scrollViewInAllAchievement = allAchievementPageView.FindByName<ScrollView>("scrollViewInAllAchievement");
            achievementGridView = allAchievementPageView.FindByName<Grid>(achievementCategory);
            // The badge is searched for inside the scroll view, under the name passed in as
            // navigation data.
            badgeToAnimate = scrollViewInAllAchievement.FindByName<FlipView>(labelInAchievementGridView);
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Posted to the main thread so the scroll runs after this method returns; it snaps the
            // level grid to the top without animation.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (achievementGridView != null)
                {
                    await scrollViewInAllAchievement.ScrollToAsync(achievementGridView, ScrollToPosition.Start, false);
                }
            });
            isAnimationVisible.Value = true;
            isPlayLottieUserAchievement.Value = true;
            VoiceSpeaker.PlaySoundEffect("VoiceSpeak_success");

        }

        #region top level methods
        /// <summary>
        /// Maps a star count to a grid name by half-open ranges, e.g. 500 falls in 420–809 and
        /// gives achievementGridView2; counts below 0 or from 1950 up match no branch and leave the
        /// earlier name.
        /// </summary>
        private void CheckAchievementLevel(int userStarCount)
        {
            if (userStarCount >= 0 && userStarCount < 150)
            {
                achievementCategory = "achievementGridView0";
            }
            else if (userStarCount >= 150 && userStarCount < 420)
            {
                achievementCategory = "achievementGridView1";
            }
            else if (userStarCount >= 420 && userStarCount < 810)
            {
                achievementCategory = "achievementGridView2";
            }
            else if (userStarCount >= 810 && userStarCount < 1320)
            {
                achievementCategory = "achievementGridView3";
            }
            else if (userStarCount >= 1320 && userStarCount < 1950)
            {
                achievementCategory = "achievementGridView4";
            }
        }

        /// <summary>
        /// Runs three bounces on a 3000 ms timeline at 0–0.3, 0.3–0.6 and 0.6–0.9, about 900 ms
        /// each, then idles for the last 300 ms; the finished callback resets Rotation and
        /// TranslationY to 0. A null badge, from a failed lookup, is skipped.
        /// </summary>
        private void TranslateAndBounceAnimation(FlipView flipView)
        {
            if (flipView == null)
            {
                return;
            }
            var animation = new Animation();
            //Start and End position are normalized
            //      startPosition, endPosition, animation
            animation.Add(0, 0.3, BounceAnimation(flipView));
            animation.Add(0.3, 0.6, BounceAnimation(flipView));
            animation.Add(0.6, 0.9, BounceAnimation(flipView));

            //   Animation, AnimationName, Rate, Length of Animation, Easing function, Finished callback, Repeat function
            animation.Commit(flipView, "TranslateAndBounce", 100, 3000, Easing.Linear, (v, c) => {
                flipView.Rotation = 0;
                flipView.TranslationY = 0;
            }, null);

        }

        /// <summary>
        /// Start and end values are read from RotationX and TranslationY when this is built, so all
        /// three bounces share them. With both at 0, rotation swings -10 to 10, 10 to -15, -10 to
        /// 5, then holds 0, while the badge drops from 10 above back down in each of the first
        /// three steps; nothing runs from 0.8 to 1.
        /// </summary>
        private Animation BounceAnimation(FlipView flipView)
        {
            var distance = 10;
            var animation = new Animation();

            animation.WithConcurrent((d) => flipView.Rotation = d, flipView.RotationX - distance, flipView.RotationX + distance, Easing.Linear, 0, 0.2);
            animation.WithConcurrent((d) => flipView.TranslationY = d, flipView.TranslationY - distance, flipView.TranslationY, Easing.Linear, 0, 0.2);

            animation.WithConcurrent((d) => flipView.Rotation = d, flipView.RotationX + distance, flipView.RotationX - distance - 5, Easing.Linear, 0.2, 0.4);
            animation.WithConcurrent((d) => flipView.TranslationY = d, flipView.TranslationY - distance, flipView.TranslationY, Easing.Linear, 0.2, 0.4);

            animation.WithConcurrent((d) => flipView.Rotation = d, flipView.RotationX - distance, flipView.RotationX + distance - 5, Easing.Linear, 0.4, 0.6);
            animation.WithConcurrent((d) => flipView.TranslationY = d, flipView.TranslationY - distance, flipView.TranslationY, Easing.Linear, 0.4, 0.6);

            animation.WithConcurrent((d) => flipView.Rotation = d, flipView.RotationX, flipView.RotationX, Easing.Linear, 0.6, 0.8);
            animation.WithConcurrent((d) => flipView.TranslationY = d, flipView.TranslationY, flipView.TranslationY, Easing.Linear, 0.6, 0.8);
            return animation;
        }
        #endregion
    }
}
