/*
 * Popup page model that shows the user's star progress toward the next badge for the current
 * learning language. Init loads and deserializes the achievement data for English or Chinese,
 * fills the bound star count and goal strings, and computes a progress fraction capped at 1.
 * ViewIsAppearing then animates the page's progress bar to that fraction. The OK command closes
 * the popup, and when the star count is at least 90 and a settings flag is still unset, it also
 * sets the flag and asks for a rating.
 */
using System;
using System.Threading.Tasks;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using Reactive.Bindings;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EvroTro.Pages.PopUpPage
{
    public class AchievementProgressPageModel : ViewModels.PageModelBase
    {
        private readonly IUserData _user;

        private readonly AsyncReactiveCommand _okCommand = new AsyncReactiveCommand();
        public AsyncReactiveCommand OKCommand => _okCommand;

        readonly ReactiveProperty<float> _progressValue = new ReactiveProperty<float>(0);
        public ReactiveProperty<float> progressValue => _progressValue;

        readonly ReactiveProperty<string> _starCount = new ReactiveProperty<string>(string.Empty);
        public ReactiveProperty<string> CurrentStarCount => _starCount;

        readonly ReactiveProperty<string> _badgeGoal = new ReactiveProperty<string>(string.Empty);
        public ReactiveProperty<string> BadgeGoal => _badgeGoal;

        /// <summary>
        /// Init replaces this with the bar named progress_bar_id on the page, which the appearing
        /// animation then drives.
        /// </summary>
        public ProgressBar progressBar = new ProgressBar();

        public AchievementProgressPageModel(IUserData user)
        {
            _user = user;
            OKCommand.Subscribe(SendReq);
        }

        /// <summary>
        /// The flag is set before the popup closes, so later presses take the plain close path. For
        /// example, 95 stars with the flag unset sets the flag, closes and asks for a rating, while
        /// 95 stars with the flag set only closes.
        /// </summary>
        async Task SendReq()
        {
            if (int.Parse(CurrentStarCount.Value) >= 90 && !EvroTro.Helpers.Settings.IsShowAchieveSpeakRating)
            {
                Helpers.Settings.IsShowAchieveSpeakRating = true;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                await AskForRating();
            }
            else
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            progressBar = CurrentPage.FindByName<ProgressBar>("progress_bar_id");

            var userData = _user.LoadUserAchievement(currentSelectedLearningLanguage);
            if (currentSelectedLearningLanguage == EnumLanguage.english)
            {
                var deserializeData = _user.UserAchievementEnglishDeserialize(userData.UserAchievementData);
                CurrentStarCount.Value = $"{deserializeData.UserTotalStarCount}";
                BadgeGoal.Value = $"{deserializeData.NextBadgeGoal}";
                CheckUserTotalStarsEN();
                // For example, 30 stars with a goal of 60 gives 0.5.
                progressValue.Value = (float)deserializeData.UserTotalStarCount / (float)deserializeData.NextBadgeGoal;
            }
            else if (currentSelectedLearningLanguage == EnumLanguage.chinese)
            {
                var deserializeData = _user.UserAchievementChineseDeserialize(userData.UserAchievementData);
                CurrentStarCount.Value = $"{deserializeData.UserTotalStarCount}";
                BadgeGoal.Value = $"{deserializeData.NextBadgeGoal}";
                CheckUserTotalStarsZH();
                progressValue.Value = (float)deserializeData.UserTotalStarCount / (float)deserializeData.NextBadgeGoal;
            }

            // For example, 75 stars of 60 gives 1.25, which is capped to a full bar. For any other
            // language, the value is left unchanged.
            if (progressValue.Value >= 1.0f)
            {
                progressValue.Value = 1.0f;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Animates linearly over 1000 ms to the computed fraction on the main thread, where UI
            // changes must run.
            Device.BeginInvokeOnMainThread(async () => await progressBar.ProgressTo(progressValue.Value, 1000, Easing.Linear));
        }
    }
}
