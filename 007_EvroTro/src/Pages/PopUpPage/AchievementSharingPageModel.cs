/*
 * Shows one achievement badge in a popup and lets the user close or share it. Closing dims the
 * badge image, pops the popup and restores the image. If more than one badge was flagged, it then
 * reads the stored badge list and pushes a new popup for the badge that follows the current one.
 * Sharing first checks connectivity and, on Android, a permission. It then passes the badge name
 * to the sharing service.
 */
using System;
using Plugin.Share.Abstractions;
using FFImageLoading.Forms;
using Plugin.Connectivity;
using Xamarin.Forms;
using FreshMvvm;
using EvroTro.ViewModels;
using Reactive.Bindings;
using EvroTro.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using EvroTro.Services.VoiceSpeaker.Abstractions;

namespace EvroTro.Pages.PopUpPage
{
    public class AchievementSharingPageModel : PageModelBase
    {
        private readonly ISharing _sharing;
        private readonly ReactiveProperty<string> _badge = new ReactiveProperty<string>();
        private readonly ReactiveProperty<bool> _moreThanOneBadges = new ReactiveProperty<bool>();
        private readonly IVoiceSpeaker _voiceSpeaker;
        public ReactiveProperty<string> Badge => _badge;
        public ReactiveProperty<bool> MoreThanOneBadges => _moreThanOneBadges;

        public AchievementSharingPageModel(ISharing sharing, IVoiceSpeaker voiceSpeaker)
        {
            _sharing = sharing;
            _voiceSpeaker = voiceSpeaker;
            // Each page model created by the chaining in CloseBadges runs this initialization
            // again.
            _voiceSpeaker.Init(44100);
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData != null)
            {
                // Only a boolean init value is expected here; a non-null value of another type
                // would fail this cast.
                MoreThanOneBadges.Value = ((bool?)initData).Value;
            }
        }

        public Command CloseBadges => new Command(async () =>
        {
            CachedImage _badgeImage = (CurrentPage.FindByName("BadgeImage") as CachedImage);
            await _badgeImage.FadeTo(0.5, 155);
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync();
            await _badgeImage.FadeTo(1, 155);
            if (MoreThanOneBadges.Value)
            {
                var customBadges = JsonConvert.DeserializeObject<List<string>>(Settings.BagdesList);
                var badgeName = Badge.Value;
                // For the list ["a","b","c"], badge "b" gives index 1, and since 2 is not 3 the
                // next popup shows "c". Badge "c" gives index 2, 3 equals the count, and the chain
                // ends. A name missing from the list gives -1, so the first badge is shown.
                var currentIndex = customBadges.IndexOf(badgeName);
                if (currentIndex + 1 != customBadges.Count)
                {
                    // Passing true as init data makes the new model's Init set MoreThanOneBadges,
                    // so the chain continues.
                    var page = (PopupPage)(object)FreshMvvm.FreshPageModelResolver.ResolvePageModel<AchievementSharingPageModel>(true);
                    var model = page.GetModel() as AchievementSharingPageModel;
                    model.Badge.Value = customBadges[currentIndex + 1];
                    PopupNavigation.PushAsync(page);

                    _voiceSpeaker.PlaySoundEffect("star_accomplished_new_badge_appear.mp3");

                }
            }
        });

        public Command ShareAchievement => new Command(async () =>
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await CoreMethods.DisplayAlert(string.Empty, AppResources.pleasecheckyourinternetconnection, AppResources.okay);
                return;
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                // A false permission result shows an alert and stops before any image or sharing
                // work.
                var resultCamera = StorageRuntimePermission().Result;
                if (!resultCamera)
                {
                    await CoreMethods.DisplayAlert(AppResources.Ulingo, "Please allow Permission to our App First", AppResources.okay);
                    return;
                }
            }

            CachedImage _badgeImage = (CurrentPage.FindByName("BadgeImage") as CachedImage);
            // The image stays dimmed while sharing runs. If sharing throws, the exception
            // propagates and the fade back to full opacity is not reached.
            await _badgeImage.FadeTo(0.5, 155);
            try
            {

                await _sharing.ShareAchievementImages(Badge.Value);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            await _badgeImage.FadeTo(1, 155);
        });
    }
}
