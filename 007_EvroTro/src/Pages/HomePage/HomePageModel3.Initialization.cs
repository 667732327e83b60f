/*
 * Drives the home page: it exposes reactive properties and commands for binding, wires the tab
 * commands in Init, and reloads the profile and content each time the view appears. Tab commands
 * go through PerformActionIfParent, which sets the shared PageModelBase.CurrentPresentedTab and
 * the page visibility flags. The Me tab is reached only through a parent verification popup, and a
 * passed check reloads the profile. ViewIsAppearing starts SyncLatestPackageVersion on a
 * background task, which checks for content updates when online and then reloads the profile,
 * level cards and videos in that order. LoadMyProfile first moves legacy account data into the
 * profile once, guarded by Settings.IsMoveToProfile, then maps the profile onto the bind-account
 * and VIP display properties.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Reactive.Linq;
using FreshMvvm;
using Plugin.SimpleAudioPlayer;
using Plugin.StoreReview;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Plugin.SimpleAudioPlayer.Abstractions;


using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages.GamePage;
using EvroTro.Pages.PopUpPage;
using EvroTro.ViewModels;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;

using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Plugin.DeviceInfo;
using Plugin.Settings;
using Newtonsoft.Json;
using System.Security.Cryptography;
using Plugin.Connectivity;
using System.Collections.Generic;
using Acr.UserDialogs;
using EvroTro.Core;
using System.Security.Cryptography.X509Certificates;
using SkiaSharp;
using FFImageLoading;
using static EvroTro.Services.Data.Models.UserProfileV2;

using System.Runtime.InteropServices;
using System.Diagnostics.Contracts;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Plugin.Media;

namespace EvroTro.Pages.HomePage
{
    public partial class HomePageModel3 : PageModelBase
    {
        #region - Observable Properties -

        public ReactiveProperty<bool> IsEnglishLearningLanguageSelected => _isEnglishLearningLanguageSelected;

        public ReactiveProperty<bool> IsVipActivated => _isVipActivated;

        public ReactiveProperty<bool> IsBindAccount => _isBindAccount;

        /// <summary>
        /// Gates the parent popup: it is set false while the popup is open and back to true when it
        /// closes, so repeated taps on Me do not stack popups.
        /// </summary>
        public ReactiveProperty<bool> IsEnableParentCommand => _isEnableParentCommand;

        /// <summary>
        /// Its handler is chosen once in Init from Settings.IsChineseMarket.
        /// </summary>
        public AsyncReactiveCommand MainTabCommand => _mainTabCommand;
        public AsyncReactiveCommand ParentCommand => _parentCommand;

        public AsyncReactiveCommand GameCommand => _gameCommand;
        public AsyncReactiveCommand VideoLibraryCommand => _videoLibraryCommand;
        public AsyncReactiveCommand MiniGameCommand => _miniGameCommand;
        public AsyncReactiveCommand PurchaseVIPCommand => _purchaseVIPCommand;

        public ReactiveProperty<bool> IsPracticePageVisible => _isPracticePageVisible;

        public ReactiveProperty<bool> IsCompactMainPageVisible => _isCompactMainPageVisible;

        public AsyncReactiveCommand<EnumLanguage> SelectEnglishLearningLanguageCommand => _selectEnglishLearningLanguageCommand;

        public AsyncReactiveCommand<EnumLanguage> SelectChineseLearningLanguageCommand => _selectChineseLearningLanguageCommand;

        public AsyncReactiveCommand<EnumLanguage> SelectKoreanLearningLanguageCommand => _selectKoreanLearningLanguageCommand;

        public AsyncReactiveCommand<LanguageLevelPackageViewModel> NavigateToLanguagePackagesCommand => _navigateToLanguagePackagesCommand;

        public AsyncReactiveCommand<Minigame> NavigateToMiniGameCommand => _navigateToMiniGameCommand;

        public AsyncReactiveCommand<string> NavigateToMiniGameMainPageCommand => _navigateToMiniGameMainPageCommand;


        public ReactiveProperty<IEnumerable<LanguageLevelPackageViewModel>> LanguageLevelPackageItem => _languageLevelPackageItem;

        /// <summary>
        /// Returns the backing field directly, so callers share the same reactive instance rather
        /// than a copy of its value.
        /// </summary>
        private ReactiveProperty<PracticeActiveTab> GetPracticeActiveTab() => _currentPresentedTab;

        public ReactiveProperty<string> Name => _name;

        public ReactiveProperty<string> BindAccountTitle => _bindAccountTitle;

        public ReactiveProperty<string> BindAccountImage => _bindAccountImage;

        public ReactiveProperty<string> BindAccountUsername => _bindAccountUsername;

        public ReactiveProperty<string> VersionInfo => _versionInfo;

        public ReactiveProperty<string> btnChineseLanguageImageSource => _btnChineseLanguageImageSource;

        public ReactiveProperty<string> LabelVipStatus => _labelVipStatus;

        #endregion

        #region - WebSite and Privacy command -

        /// <summary>
        /// Each read of this property builds a new Command instance, as do the other
        /// expression-bodied commands below.
        /// </summary>
        public Command BindAccountCommand => new Command(() =>
        {

            OpenParentVerificationForBindAccount();
        });

        public Command ResetAllWordsStarCommand
        {
            get { return new Command(() => ActionResetStarPopUpModel()); }
        }

        /// <summary>
        /// Only an empty message triggers a reload. The returned task is not awaited, but
        /// LoadMyProfile does all its work synchronously before returning.
        /// </summary>
        private void OnProfileMessageReceived(string message)
        {
            if (message == "")
                LoadMyProfile();
        }

        /// <summary>
        /// 聯絡我們網址的命令
        /// </summary>
        public Command ContactUsCommand => new Command(() => Device.OpenUri(new Uri(AppConstants.ContactUsUrl)));

        /// <summary>
        /// 聯絡我們隱私政策的命令
        /// </summary>
        public Command PrivacyPolicyCommand => new Command(() => Device.OpenUri(new Uri(AppConstants.PrivacyUrl)));

        /// <summary>
        /// 聯絡我們用戶服務條款的命令
        /// </summary>
        public Command TermOfServiceCommand => new Command(() => Device.OpenUri(new Uri(AppConstants.TermOfServiceUrl)));

        /// <summary>
        /// 重新整理資料命令
        /// </summary>
        public Command RefreshCommand => new Command(() =>
        {
            ExecuteRefreshCommand();
        });

        public Command LanguageCommand => new Command(() => { ShowChooseAppCulture(); });

        /// <summary>
        /// 執行登出程序的命令。
        /// </summary>
        public Command LogoutCommand => new Command(async () =>
        {
            await DoLogOut();
        });

        public Command FBKeyHashCommand => new Command(() =>
        {
        });

        public Command AppRatingCommand => new Command(() =>
        {
            // Asks the platform store to show its in-app review prompt.
            CrossStoreReview.Current.RequestReview();
        });

        /// <summary>
        /// 還原購買的統一連結
        /// </summary>
        public Command RestorePurchase => new Command(() =>
        {
            myTime();
        });

        #endregion

        #region - Initialize and Apply reverse init -

        /// <summary>
        /// Subscriptions are made once per Init, and the tab commands route through
        /// PerformActionIfParent.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            // FirstAsync with this predicate completes after the first true value, so
            // PrepareGamePlay runs at most once per model. AddTo ties the subscription to
            // Disposables so it is disposed with the model.
            IsMainTabActive.FirstAsync(x => x == true)
                           .Subscribe(x => PrepareGamePlay())
                           .AddTo(Disposables);

            // The market setting is read only here, so changing it later does not rewire
            // MainTabCommand until Init runs again.
            if (Helpers.Settings.IsChineseMarket)
                MainTabCommand.Subscribe(() =>  DisplayVideoLibraryList());
             else 
                MainTabCommand.Subscribe(() =>  DisplayVideoLibraryList21());

            ParentCommand.Subscribe(() => PerformActionIfParent(HomePage2Tab.Me));
            GameCommand.Subscribe(() => PerformActionIfParent(HomePage2Tab.Game));
            VideoLibraryCommand.Subscribe(() => PerformActionIfParent(HomePage2Tab.VideoLibrary));
            MiniGameCommand.Subscribe(() => PerformActionIfParent(HomePage2Tab.MiniGame));

            IsPracticeMainActive.Inverse();
            // The version label shows the _referrer value, not the ContentVersion text set in
            // ViewIsAppearing.
            VersionInfo.Value = _referrer;


            //播放背景音樂
            if (Helpers.Settings.IsBgMusicOn)
            {
                // Started on the thread pool and not awaited, so Init returns without waiting for
                // the music to start.
                Task.Run(async () => await StartBackgroundMusic());
            }

            // For example, a last package fetch 30 hours ago gives 30 >= 24 and the check runs,
            // while 23.5 hours skips it. The check is marshaled to the main thread.
            if ((System.DateTime.UtcNow.Subtract(Helpers.Settings.LastGetPackagesDateTime)).TotalHours >= 24)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await CheckContentUpdateAvailable();
                });
            }

            // Counts every Init of this model as one app open.
            Settings.UserOpenAppCount++;

            // Only English and Chinese set these flags. Any other learning language, such as
            // Korean, leaves both flags as they were.
            if (this.currentSelectedLearningLanguage == EnumLanguage.english)
            {
                this.IsChineseLearningLanguageSelected.Value = false;
                this.IsEnglishLearningLanguageSelected.Value = true;
            }
            else if (this.currentSelectedLearningLanguage == EnumLanguage.chinese)
            {
                this.IsChineseLearningLanguageSelected.Value = true;
                this.IsEnglishLearningLanguageSelected.Value = false;
            }
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
        }

        /// <summary>
        /// Always plays the bubble sound first. Any tab other than Me hides the practice and
        /// compact pages before the new tab decides what to show.
        /// </summary>
        Task PerformActionIfParent(HomePage2Tab tabSelected)
        {
            PlayBubbleSoundEffect();

            if (tabSelected != HomePage2Tab.Me)
            {
                IsPracticePageVisible.Value = false;
                IsCompactMainPageVisible.Value = false;
            }

            // A fresh popup and model are resolved on every call, even when the popup is not
            // shown, so the handlers below attach to this instance only.
            var popup = (PopupPage)FreshPageModelResolver.ResolvePageModel<ParentVerificationPageModel>();
            var popupModal = popup.GetModel() as ParentVerificationPageModel;


            // A passed check opens the Me tab with the profile reloaded.
            popupModal.TaskCompleted += async (object sender, EventArgs e) =>
            {
                PageModelBase.CurrentPresentedTab.Value = HomePage2Tab.Me;
                await LoadMyProfile();
            };

            // Closing the popup, whether or not the check passed, re-enables the Me tab so it can
            // be tapped again.
            popupModal.ClosePopupEventHandler += (sender, e) => IsEnableParentCommand.Value = true;

            //當點選的 Tab 是 Me
            if (tabSelected == HomePage2Tab.Me && IsEnableParentCommand.Value)
            {
                // Cleared before the push so that a second tap during the animation fails the
                // IsEnableParentCommand check above.
                IsEnableParentCommand.Value = false;

                PopupNavigation.Instance.PushAsync(popup, true);
            }

            // 如果不是，切換到練習頁面
            else if (tabSelected == HomePage2Tab.MainMenu || tabSelected == HomePage2Tab.Game)
            {
                // MainMenu and Game share the practice page. DisplayMainLevelList is not awaited,
                // so the level cards may finish loading after this method returns.
                PageModelBase.CurrentPresentedTab.Value = tabSelected;

                IsPracticePageVisible.Value = true;
                DisplayMainLevelList();
            }
            else
            {
                if (tabSelected == HomePage2Tab.MiniGame)
                {
                    PageModelBase.CurrentPresentedTab.Value = tabSelected;

                    DisplayMinigameList();
                }

                if (tabSelected == HomePage2Tab.VideoLibrary)
                {
                    PageModelBase.CurrentPresentedTab.Value = tabSelected;

                    DisplayVideoLibraryList();
                }

            }

            // Main_Compact falls into the else branch above without matching either inner check,
            // so this is the only block that handles it.
            if (tabSelected == HomePage2Tab.Main_Compact)
            {
                PageModelBase.CurrentPresentedTab.Value = tabSelected;
                IsCompactMainPageVisible.Value = true;
            }

            // The returned task is already complete, so callers such as the tab commands do not
            // wait for the display work started above.
            return Task.CompletedTask;
        }

        /// <summary>
        /// For example, a ContentVersionNo of 12 shows as "v12". The sync runs in the background,
        /// so the page appears before the content reloads.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            // Load dynamic level data from Network API
            ContentVersion.Value = $"v{Settings.ContentVersionNo.ToString()}";
            Task.Run(async () => await SyncLatestPackageVersion());
        }

        /// <summary>
        /// Brings the content version up to date from the server when online, then reloads the
        /// page's profile, level cards and videos.
        /// </summary>
        private async Task SyncLatestPackageVersion()
        {
            // When offline the update check is skipped, but the reload below still runs from
            // locally stored data.
            if (CrossConnectivity.Current.IsConnected)
            {
                await CheckContentUpdateAvailable();
            }

            await InitializeAsync();
        }

        /// <summary>
        /// Reloads the whole home page: profile, level cards and videos.
        /// </summary>
        private async Task InitializeAsync()
        {
            // Each load is awaited before the next begins, so the profile is reloaded before the
            // content page and the video library.
            await LoadMyProfile();
            await LoadContentPage();
            await LoadVideoLibrarySection();
        }

        /// <summary>
        /// 這是遷移到用戶配置文件的方法，清理 UserAccount 數據
        /// </summary>
        void MoveGuestBasicUserData()
        {
            // Reads the legacy account record. The profile is loaded separately and filled from it
            // only when the record exists.
            EvroTro.Services.Data.Models.UserAccount useraccount = this._userData.LoadAccountInfo();
            // Load profile,第一次Load是空
            this.Profile.Value = this._userData.LoadProfile();

            if (useraccount != null)
            {
                if (!string.IsNullOrEmpty(useraccount.GuestId))
                {
                    this.Profile.Value.GuestId = useraccount.GuestId;
                }

                // The WeChat id wins when both ids are present, and the Facebook id is used only
                // when the WeChat id is empty.
                if (!string.IsNullOrEmpty(useraccount.WeChatUserId) || !string.IsNullOrEmpty(useraccount.FacebookUserId.ToString()))
                {
                    this.Profile.Value.BindAccountUserId = !string.IsNullOrEmpty(useraccount.WeChatUserId) ? useraccount.WeChatUserId : useraccount.FacebookUserId.ToString();
                }

                if (!string.IsNullOrEmpty(useraccount.WeChatToken) || !string.IsNullOrEmpty(useraccount.FacebookToken))
                {
                    // The token choice follows the same order as the id: the WeChat token when
                    // non-empty, otherwise the Facebook token.
                    this.Profile.Value.BindAccountAccessToken = string.IsNullOrEmpty(useraccount.WeChatToken) ? useraccount.FacebookToken : useraccount.WeChatToken;

                }

                // The profile is saved before the legacy record is removed, so the account data is
                // never deleted before it has been written to the profile.
                this._userData.SaveProfile(this.Profile.Value);
                this._userData.RemoveAccountInfo();
            }
            // Set even when no legacy account exists, so LoadMyProfile never attempts the move
            // again.
            Settings.IsMoveToProfile = true;
        }

        public Task LoadMyProfile()
        {
            try
            {
                if (!Settings.IsMoveToProfile)
                {
                    // The move runs only while the move flag is still false. It completes
                    // before the profile is read below.
                    MoveGuestBasicUserData();
                }

                // Reloaded from storage after any move, so the display below reflects the saved
                // profile.
                this.Profile.Value = this._userData.LoadProfile();
                //Load profile

                if (!string.IsNullOrEmpty(this.Profile.Value.BindAccountUserId))
                {
                    // A non-empty BindAccountUserId counts as a bound account. The title then
                    // offers unbinding, and the image is set only for the WeChat and Apple types.
                    this.IsBindAccount.Value = true;
                    this.BindAccountTitle.Value = AppResources.UnbindAccountTitle;
                    this.BindAccountUsername.Value = this.Profile.Value.BindAccountUsername;
                    //Set bind account image
                    if (this.Profile.Value.BindAccountTypeId == BindAccountType.Wechat)
                        this.BindAccountImage.Value = "wechat_logo.png";
                    else if (this.Profile.Value.BindAccountTypeId == BindAccountType.AppleId)
                    {
                        this.BindAccountImage.Value = "apple_logo.png";
                        // This falls back to the Apple success message only when the
                        // UnbindAccountTitle resource resolved to an empty string.
                        if (string.IsNullOrEmpty(this.BindAccountTitle.Value))
                            this.BindAccountTitle.Value = AppResources.msgBindAppleIDSuccessful;
                    }

                }
                else
                {
                    // An unbound profile shows the bind title with the Apple logo as its default
                    // image.
                    this.IsBindAccount.Value = false;
                    this.BindAccountTitle.Value = AppResources.bindaccount;
                    this.BindAccountImage.Value = "apple_logo.png";
                }

                //Set Vip label
                if (this.Profile.Value.IsUserVip)
                {
                    // IsUserVip drives both the text label and the boolean flag, so the two always
                    // agree after a load.
                    this.LabelVipStatus.Value = AppResources.labelVipActivated;
                    this.IsVipActivated.Value = true;
                }
                else
                {
                    this.LabelVipStatus.Value = AppResources.labelVipInactivated;
                    this.IsVipActivated.Value = false;
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }


            return Task.CompletedTask;
        }

        /// <summary>
        /// 沉浸式顯示主菜單級別列表
        /// </summary>
        /// <returns>The immersive main level list.</returns>
        public async Task DisplayMainLevelList()
        {
            // The profile is refreshed from storage first, so Profile holds the saved state when
            // LoadContentPage runs.
            Profile.Value = _userData.LoadProfile();

            // The level cards of the practice page are rebuilt for the current tab and learning
            // language.
            await LoadContentPage();
        }
        #endregion

        private void PrepareGamePlay()
        {
            // Reads the API token value and discards it, so any work done by its getter happens
            // when the main tab first becomes active.
            _ = AppConstants.EvroTroApiToken;
        }
    }
}
