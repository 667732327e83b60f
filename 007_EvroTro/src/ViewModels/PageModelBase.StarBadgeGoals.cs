using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FreshMvvm;
using System.Reactive.Linq;
using EvroTro.Core;
using EvroTro.Helpers;
using EvroTro.Enums;
using EvroTro.Services.Auth;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using EvroTro.Services.VoiceRecorder.Abstractions;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using Plugin.SimpleAudioPlayer;
using Acr.UserDialogs;
using System.Reflection;
using System.IO;
using Newtonsoft.Json;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Plugin.StoreReview;
using Plugin.Multilingual;
using Plugin.DeviceInfo;
using Plugin.Connectivity;
using Lottie.Forms;
using SkiaSharp;
using System.Net.Http;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.CreatorPackagesPage;

namespace EvroTro.ViewModels
{
    public abstract partial class PageModelBase : FreshBasePageModel, IDisposable
    {               
        public void CheckUserTotalStarsEN()
        {
            var achievement = _userData.LoadUserAchievement((EnumLanguage)Settings.SelectedLearningLanguageId);
            var userData = _userData.UserAchievementEnglishDeserialize(achievement.UserAchievementData);
            var TotalStarCount = userData.UserTotalStarCount;
            // Star ladder: a count in [30, 1950) moves the goal to the next step above it, so 95
            // stars gives 150, and a count equal to a step (60) already targets the next one (90).
            // Below 30 or from 1950 up, NextBadgeGoal stays as stored.
            if (TotalStarCount >= 30 && TotalStarCount < 60)
                userData.NextBadgeGoal = 60;
            else if (TotalStarCount >= 60 && TotalStarCount < 90)
                userData.NextBadgeGoal = 90;
            else if (TotalStarCount >= 90 && TotalStarCount < 150)
                userData.NextBadgeGoal = 150;
            else if (TotalStarCount >= 150 && TotalStarCount < 210)
                userData.NextBadgeGoal = 210;
            else if (TotalStarCount >= 210 && TotalStarCount < 270)
                userData.NextBadgeGoal = 270;
            else if (TotalStarCount >= 270 && TotalStarCount < 330)
                userData.NextBadgeGoal = 330;
            else if (TotalStarCount >= 330 && TotalStarCount < 420)
                userData.NextBadgeGoal = 420;
            else if (TotalStarCount >= 420 && TotalStarCount < 510)
                userData.NextBadgeGoal = 510;
            else if (TotalStarCount >= 510 && TotalStarCount < 600)
                userData.NextBadgeGoal = 600;
            else if (TotalStarCount >= 600 && TotalStarCount < 690)
                userData.NextBadgeGoal = 690;
            else if (TotalStarCount >= 690 && TotalStarCount < 810)
                userData.NextBadgeGoal = 810;
            else if (TotalStarCount >= 810 && TotalStarCount < 930)
                userData.NextBadgeGoal = 930;
            else if (TotalStarCount >= 930 && TotalStarCount < 1050)
                userData.NextBadgeGoal = 1050;
            else if (TotalStarCount >= 1050 && TotalStarCount < 1170)
                userData.NextBadgeGoal = 1170;
            else if (TotalStarCount >= 1170 && TotalStarCount < 1320)
                userData.NextBadgeGoal = 1320;
            else if (TotalStarCount >= 1320 && TotalStarCount < 1470)
                userData.NextBadgeGoal = 1470;
            else if (TotalStarCount >= 1470 && TotalStarCount < 1620)
                userData.NextBadgeGoal = 1620;
            else if (TotalStarCount >= 1620 && TotalStarCount < 1770)
                userData.NextBadgeGoal = 1770;
            else if (TotalStarCount >= 1770 && TotalStarCount < 1950)
                userData.NextBadgeGoal = 1950;

            // The English data goes in the first argument and the Chinese slot is null. The data
            // is re-serialized and saved even when no step matched, so the stored goal is then
            // written back unchanged.
            achievement.UserAchievementData = _userData.UserAchievementToJson(userData, chineseLanguage: null, languageId: (EnumLanguage)Settings.SelectedLearningLanguageId);
            _userData.SaveUserAchievement(achievement, (EnumLanguage)Settings.SelectedLearningLanguageId);
        }

        public void CheckUserTotalStarsZH()
        {
            var achievement = _userData.LoadUserAchievement((EnumLanguage)Settings.SelectedLearningLanguageId);
            var userData = _userData.UserAchievementChineseDeserialize(achievement.UserAchievementData);
            var TotalStarCount = userData.UserTotalStarCount;
            // Same ladder as CheckUserTotalStarsEN. Any change to a step has to be made in both
            // methods, or English and Chinese learners will get different goals.
            if (TotalStarCount >= 30 && TotalStarCount < 60)
                userData.NextBadgeGoal = 60;
            else if (TotalStarCount >= 60 && TotalStarCount < 90)
                userData.NextBadgeGoal = 90;
            else if (TotalStarCount >= 90 && TotalStarCount < 150)
                userData.NextBadgeGoal = 150;
            else if (TotalStarCount >= 150 && TotalStarCount < 210)
                userData.NextBadgeGoal = 210;
            else if (TotalStarCount >= 210 && TotalStarCount < 270)
                userData.NextBadgeGoal = 270;
            else if (TotalStarCount >= 270 && TotalStarCount < 330)
                userData.NextBadgeGoal = 330;
            else if (TotalStarCount >= 330 && TotalStarCount < 420)
                userData.NextBadgeGoal = 420;
            else if (TotalStarCount >= 420 && TotalStarCount < 510)
                userData.NextBadgeGoal = 510;
            else if (TotalStarCount >= 510 && TotalStarCount < 600)
                userData.NextBadgeGoal = 600;
            else if (TotalStarCount >= 600 && TotalStarCount < 690)
                userData.NextBadgeGoal = 690;
            else if (TotalStarCount >= 690 && TotalStarCount < 810)
                userData.NextBadgeGoal = 810;
            else if (TotalStarCount >= 810 && TotalStarCount < 930)
                userData.NextBadgeGoal = 930;
            else if (TotalStarCount >= 930 && TotalStarCount < 1050)
                userData.NextBadgeGoal = 1050;
            else if (TotalStarCount >= 1050 && TotalStarCount < 1170)
                userData.NextBadgeGoal = 1170;
            else if (TotalStarCount >= 1170 && TotalStarCount < 1320)
                userData.NextBadgeGoal = 1320;
            else if (TotalStarCount >= 1320 && TotalStarCount < 1470)
                userData.NextBadgeGoal = 1470;
            else if (TotalStarCount >= 1470 && TotalStarCount < 1620)
                userData.NextBadgeGoal = 1620;
            else if (TotalStarCount >= 1620 && TotalStarCount < 1770)
                userData.NextBadgeGoal = 1770;
            else if (TotalStarCount >= 1770 && TotalStarCount < 1950)
                userData.NextBadgeGoal = 1950;

            // This mirrors the English method: the English slot is null and the Chinese data is
            // passed by name.
            achievement.UserAchievementData = _userData.UserAchievementToJson(null, chineseLanguage: userData, languageId: (EnumLanguage)Settings.SelectedLearningLanguageId);
            _userData.SaveUserAchievement(achievement, (EnumLanguage)Settings.SelectedLearningLanguageId);
        }

        /// <summary>
        /// Loads the learner's achievement record for the language into userAchievement, and its
        /// English or Chinese data into achievementEN or achievementZH.
        /// </summary>
        public void LoadAchievementPoster(EnumLanguage languageId)
        {
            userAchievement = _userData.LoadUserAchievement(languageId);
            if (languageId == EnumLanguage.english)
            {
                achievementEN = _userData.UserAchievementEnglishDeserialize(userAchievement.UserAchievementData);
            }
            else if (languageId == EnumLanguage.chinese)
            {
                achievementZH = _userData.UserAchievementChineseDeserialize(userAchievement.UserAchievementData);
            }
        }

        public async Task GetContentVersion()
        {            
        }

        public void PlayBubbleSoundEffect()
        {
            // The file name is built from the enum member name plus ".mp3". Renaming
            // SkillBubbleTap changes which file is played.
            _voiceSpeaker.PlaySoundEffect(nameof(SoundEffects.SkillBubbleTap) + ".mp3");                        
        }

        public void PlayProgressSoundEffect()
        {
            // Same naming rule: the Progress member name selects the file.
            _voiceSpeaker.PlaySoundEffect(nameof(SoundEffects.Progress) + ".mp3");                        
        }

        public Xamarin.Forms.ImageSource GetImageSource(string path, string extention)
        {
            Stream streamSpeechResponse = null;

            var imageStream = _packagesData.LoadImageFile(path, extention);
            streamSpeechResponse = imageStream;
            // The bytes are copied out before the file stream is disposed, so the image no longer
            // depends on that stream.
            var imageBytes = GetPhotoAsBytes(streamSpeechResponse);
            // FromStream takes a factory that may run each time the image loads. A fresh
            // MemoryStream over the copied bytes lets it be read again after the file stream is
            // disposed below.
            Xamarin.Forms.ImageSource src = Xamarin.Forms.ImageSource.FromStream(() => new MemoryStream(imageBytes));                
            streamSpeechResponse.Dispose();
            return src;
        }

        public byte[] GetPhotoAsBytes(Stream input)
        {
            // Copies from the stream's current position to its end in 16 KB chunks. It neither
            // rewinds nor disposes the input, and an empty stream gives an empty array.
            var buffer = new byte[16 * 1024];
            using (var ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }



        /// <summary>
        /// The two LoadingStatusChanged events bracket the awaited navigation, so the indicator
        /// stays up until the push finishes.
        /// </summary>
        public virtual async Task NavigateToLanguagePackages(LanguageLevelPackageViewModel languageLevelModel)
        {
            //open loading indicator
            TurnIsBuzyOn();            

            await GoToPackagesDetailPage(languageLevelModel);

            //close loading indicator
            TurnIsBuzyOff();
        }

        /// <summary>
        /// Same indicator bracketing as NavigateToLanguagePackages.
        /// </summary>
        public virtual async Task NavigateToLanguagePackagesForMainCompact()
        {
            //open loading indicator
            TurnIsBuzyOn();

            // The compact main page shows the first level's words, so its packages are that level's.
            await CoreMethods.PushPageModel<CreatorPackagesPageModel3>(CreatorPackagesPageModel3.CreateInitParameters(1, CurrentPresentedTab.Value));

            //close loading indicator
            TurnIsBuzyOff();
        }

#if EVROTRO_OTHER_VERSION

        private async Task NavigateToLanguagePackagesAsync(double scrollToValue)
        {
            // With no cached packages, the page gets only the language id and no scroll position.
            // Otherwise it gets the cached list and where to scroll.
            if (selectedLearningLanguagePackagesList == null || !selectedLearningLanguagePackagesList.Any())
            {
                await CoreMethods.PushPageModel<LanguageLevelPackageListCompactPageModel>(new LanguageLevelPackageListCompactPageModel
                {
                    SelectedLearningLanguageId = (EnumLanguage)Settings.SelectedLearningLanguageId
                }, animate: false);
            }
            else
            {
                await CoreMethods.PushPageModel<LanguageLevelPackageListCompactPageModel>(new LanguageLevelPackageListCompactPageModel
                {
                    LanguagePackage = selectedLearningLanguagePackagesList,
                    SelectedLearningLanguageId = (EnumLanguage)Settings.SelectedLearningLanguageId,
                    scrollToPosition = scrollToValue
                }, animate: false);
            }
        }

        private async Task NavigateToLanguagePackagesAsync(LanguageIdAndLevelModel languageLevelModel)
        {
            if (selectedLearningLanguagePackagesList == null || !selectedLearningLanguagePackagesList.Any())
            {
                await CoreMethods.PushPageModel<LanguageLevelPackageListCompactPageModel>(new LanguageLevelPackageListCompactPageModel { LanguagePackage = selectedLearningLanguagePackagesList, SelectedLevel = languageLevelModel  }, animate: false);
            }
            else
            {
                await CoreMethods.PushPageModel<LanguageLevelPackageListCompactPageModel>(new LanguageLevelPackageListCompactPageModel { LanguagePackage = selectedLearningLanguagePackagesList, SelectedLevel = languageLevelModel   }, animate: false);
            }
        }

#endif

        public void LoadSelectedLearningLanguagePackages()
        {
            try
            {
                // Packages are loaded only while the cached list is null or empty. Once filled, it
                // is kept for this page model even if the selected learning language changes
                // later.
                if (selectedLearningLanguagePackagesList == null || !selectedLearningLanguagePackagesList.Any())
                {
                    // The list is filtered by the language selected now. If nothing matches, the
                    // list stays empty and the next call tries loading again.
                    selectedLearningLanguagePackagesList = _packagesData.LoadPackages().Where(x => x.LanguageId == Settings.SelectedLearningLanguageId)?.ToList();
                }
            }
            catch (Exception ex)
            {                
                throw ex;
            }            
        }

        public async Task AskForRating()
        {

            try
            {
                // This task completes when the first dialog closes. The follow-up chosen by the
                // answer runs afterwards and is not awaited here.
                await UserDialogs.Instance.ConfirmAsync(
                            message: AppResources.EnjoytheApp,
                            title: AppResources.StoreReviewRating,
                            okText: AppResources.YesLabel,
                            cancelText: AppResources.NotReally)
                    .ContinueWith(async ask =>
                    {
                        // Yes leads to ConfirmTokenRedirectionAsync, and any other answer requests
                        // a store review.
                        if (ask.Result)
                            Common.StoreReview();
                        else
                            await CrossStoreReview.Current.RequestReview();
                    });
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Six 50 ms moves with shrinking amplitude (15, 10, 5 each way) take about 300 ms.
        /// TranslateTo also sets TranslationY to 0 on every step.
        /// </summary>
        public async Task ShakeAnimation(View element)
        {
            await element.TranslateTo(-15, 0, 50);
            await element.TranslateTo(15, 0, 50);
            await element.TranslateTo(-10, 0, 50);
            await element.TranslateTo(10, 0, 50);
            await element.TranslateTo(-5, 0, 50);
            await element.TranslateTo(5, 0, 50);
            // The last move leaves the element at +5, so X is put back to its rest position.
            element.TranslationX = 0;                 
                             
        }

#if EVROTRO_OTHER_VERSION
        /// <summary>
        /// The root navigation is switched to the one registered under the HomePageModel name.
        /// </summary>
        void SwitchToMaterialHomePageModelBase() => CoreMethods.SwitchOutRootNavigation(
                                nameof(HomePageModel));      

        async void RegisterUserNotificationHub()
        {
            // Without a notification token, nothing is sent to the server.
            if (!string.IsNullOrEmpty(AppData.UserNotificationToken))
            {
                var user = await _evroTroApiServise.GetUserById(_settingData.CurrentUserInfo.UserId);
                if (user == null) return;

                // The user is updated only when the server's channel differs from the local token,
                // which avoids a call on every run.
                if (user.PushChannel != AppData.UserNotificationToken)
                {
                    // The change is made on a clone, so the stored user info changes only after
                    // the server accepts the update.
                    var currentUser = _settingData.CurrentUserInfo.Clone();
                    currentUser.PushChannel = AppData.UserNotificationToken;
                    // The push platform is "ar" only when the current UI culture is Arabic, and
                    // "en" for every other language.
                    currentUser.PushPlatform = DependencyService.Get<ILocalizeService>().GetCurrentCultureInfo().TwoLetterISOLanguageName == "ar"
                        ? "ar" : "en";
                    var responce = await _evroTroApiServise.Update(currentUser);
                    if (responce.IsSuccess)
                    {
                        _settingData.CurrentUserInfo = currentUser;
                    }
                }
            }            
        }

        private async Task GetAnnouncementAds()
        {
            // Without a connection it returns before any request or settings change.
            if (await BaseApiService.TestInternetConnection() == false)
                return;

            try
            {
                var deviceId = _settingData.GetAnnouncementAdsDeviceInfoList().DeviceId;
                var response = await _evroTroApiServise.GetAnnouncementAds(new GetAnnouncementAdsParam { DeviceId = deviceId });
                if (response.IsSuccess)
                {
                    // The popup is shown only when the response id differs from the stored one, so
                    // the same announcement is not shown twice.
                    if (response.ResponseData != null && _settingData.AnnouncementAdsModelNode.ResponseId != response.ResponseData.ResponseId)
                    {
                        _settingData.DeviceRenewValue();

                        var annoncemetAdsModel = _settingData.AnnouncementAdsModelNode;

                        annoncemetAdsModel.ResponseId = response.ResponseData.ResponseId;
                        annoncemetAdsModel.AnnouncementAdsId = response.ResponseData.AnnouncementAdsId;
                        annoncemetAdsModel.AnnouncementAdsItemId = response.ResponseData.AnnouncementAdsItems.FirstOrDefault().AnnouncementAdsItemId;

                        annoncemetAdsModel.AnnouncementAdsItem = response.ResponseData.AnnouncementAdsItems.FirstOrDefault();

                        // The node is assigned back so the stored settings hold the new ids.
                        _settingData.AnnouncementAdsModelNode = annoncemetAdsModel;

                        // The popup push is not awaited, so this method does not wait for the
                        // popup.
                        _popupNavigationService.PushAsync(new AnnouncementAdsPopupPage(this, this));
                    }
                }
            }
            catch (Exception ex)
            {
            }

        }
#endif
    }
}
