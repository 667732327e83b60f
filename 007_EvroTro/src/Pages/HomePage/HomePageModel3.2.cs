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


using EvroTro.Controls;
using EvroTro.Converters;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Message;
using EvroTro.Pages.GamePage;
using EvroTro.Pages.WizardPage;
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
using EvroTro.Services.StampPlan;
using EvroTro.Core;
using EvroTro.Pages.LanguageLevelPackages;
using System.Security.Cryptography.X509Certificates;
using SkiaSharp;
using FFImageLoading;
using static EvroTro.Services.Data.Models.UserProfileV2;

using FreshIOC;
using System.Runtime.InteropServices;
using System.Diagnostics.Contracts;
using Plugin.Share;
using Plugin.Share.Abstractions;
using EvroTro.Pages.MiniGame;
using Plugin.Media;

namespace EvroTro.Pages.HomePage
{
    public partial class HomePageModel3 : PageModelBase
    {
        #region - Observable Properties -

        public ReactiveProperty<bool> IsEnglishLearningLanguageSelected => bhd;

        public ReactiveProperty<bool> IsVipActivated => bhe;

        public ReactiveProperty<bool> IsBindAccount => bhf;

        public ReactiveProperty<bool> IsEnableParentCommand => bhg;

        public AsyncReactiveCommand MainTabCommand => bhh;
        public AsyncReactiveCommand ParentCommand => bhi;

        public AsyncReactiveCommand GameCommand => bhj;
        public AsyncReactiveCommand VideoLibraryCommand => bhk;
        public AsyncReactiveCommand MiniGameCommand => bhl;
        public AsyncReactiveCommand PurchaseVIPCommand => bhm;

        public ReactiveProperty<bool> IsPracticePageVisible => bhn;

        public ReactiveProperty<bool> IsCompactMainPageVisible => bho;

        public AsyncReactiveCommand<EnumLanguage> SelectEnglishLearningLanguageCommand => bhp;

        public AsyncReactiveCommand<EnumLanguage> SelectChineseLearningLanguageCommand => bhq;

        public AsyncReactiveCommand<EnumLanguage> SelectKoreanLearningLanguageCommand => bhr;

        public AsyncReactiveCommand<LanguageLevelPackageViewModel> NavigateToLanguagePackagesCommand => bhs;

        public AsyncReactiveCommand<Minigame> NavigateToMiniGameCommand => bht;

        public AsyncReactiveCommand<string> NavigateToMiniGameMainPageCommand => bhu;


        public ReactiveProperty<IEnumerable<LanguageLevelPackageViewModel>> LanguageLevelPackageItem => bhv;

        private ReactiveProperty<PracticeActiveTab> GetPracticeActiveTab() => bhw;

        public ReactiveProperty<string> Name => bhx;

        public ReactiveProperty<string> BindAccountTitle => bhy;

        public ReactiveProperty<string> BindAccountImage => bhz;

        public ReactiveProperty<string> BindAccountUsername => bia;

        public ReactiveProperty<string> VersionInfo => bib;

        public ReactiveProperty<string> btnChineseLanguageImageSource => bic;

        public ReactiveProperty<string> LabelVipStatus => bid;

        #endregion

        #region - WebSite and Privacy command -

        public Command BindAccountCommand => new Command(() =>
        {

            AppMessageCenter.Instance.TriggerBindAccountSuccessful(this);
        });

        public Command ResetAllWordsStarCommand
        {
            get { return new Command(async () => await Task.CompletedTask); }
        }

        private void OnProfileMessageReceived(string message)
        {
            // Only an empty message reloads the profile. Any other text is ignored.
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
            PopupNavigation.Instance.PushAsync(new VerificationPopupPage(), true);
        });

        public Command LanguageCommand => new Command(() => { DisplayMainLevelList(); });

        /// <summary>
        /// 執行登出程序的命令。
        /// </summary>
        public Command LogoutCommand => new Command(async () =>
        {
            Mixpanel.Track(MixpanelEvent.UserLogout);

            // The using block disposes the loading dialog even if a sign-out step throws.
            using (var dialog = UserDialogs.Instance.Loading(AppResources.hnLogoutMessage, maskType: MaskType.Black))
            {
                await Hulk.TrackSignOutAsync();
                await Task.Delay(3000);
                Settings.cleanAllPreferences();
                BgMusicHelper.Instance.Stop();
                await StateContainer.Instance.DeviceLogSignOutAsync();
                Xamarin.Forms.Application.Current.Properties.Clear();
                bgq.Clear();
                // The main configuration is replaced only after every local store above has been
                // cleared, so the new root starts without user data.
                App.ChangeMainConfiguration(new RootBrandingConfiguration());
                dialog.Hide();
            }
        });

        public Command FBKeyHashCommand => new Command(() =>
        {
        });

        public Command AppRatingCommand => new Command(() =>
        {
            CrossStoreReview.Current.RequestReview();
        });

        /// <summary>
        /// 還原購買的統一連結
        /// </summary>
        public Command RestorePurchase => new Command(() =>
        {
#pragma warning disable CS0168 // The variable 'purchaseKey' is declared but never used
            var purchaseKey = AppConstants.EvroTroApiToken;
#pragma warning restore CS0168 // The variable 'purchaseKey' is declared but never used
        });

        #endregion

        #region - Initialize and Apply reverse init -

        public override void Init(object initData)
        {
            base.Init(initData);

            // FirstAsync completes after the first true value, so PrepareGamePlay runs at most
            // once per Init, the first time the main tab becomes active.
            IsMainTabActive.FirstAsync(x => x == true)
                           .Subscribe(x => PrepareGamePlay())
                           .AddTo(Disposables);

            // The market setting is read only here. Changing it later does not change what the
            // main tab opens until Init runs again.
            if (Helpers.Settings.IsChineseMarket)
                MainTabCommand.Subscribe(() =>  DisplayVideoLibraryList());
             else 
                MainTabCommand.Subscribe(() =>  DisplayVideoLibraryList21());

            ParentCommand.Subscribe(() => PerformActionIfParent(HomePage2Tab.Me));
            GameCommand.Subscribe(() => PerformActionIfParent(HomePage2Tab.Game));
            VideoLibraryCommand.Subscribe(() => PerformActionIfParent(HomePage2Tab.VideoLibrary));
            MiniGameCommand.Subscribe(() => PerformActionIfParent(HomePage2Tab.MiniGame));

            IsPracticeMainActive.Inverse();
            VersionInfo.Value = bgt;
            Task.Run(async () => await Hulk.TrackViewLoadedAsync(PageName));


            //播放背景音樂
            if (Helpers.Settings.IsBgMusicOn)
            {
                Task.Run(async () => await Hulk.TrackSwitchBackgroundMusicAction("OpenEyes.mp3", true));
            }

            // Network data is refreshed only when the last package fetch is at least 24 hours old.
            // For example, a fetch 25 hours ago triggers a refresh, and one 23 hours ago does not.
            if ((System.DateTime.UtcNow.Subtract(Helpers.Settings.LastGetPackagesDateTime)).TotalHours >= 24)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await RefreshNetworkData();
                });
            }

            Settings.UserOpenAppCount++;

            // Only English and Chinese set these flags. Any other language leaves both flags as
            // they were.
            if (this.currentSelectedLearningLanguage == EnumLanguage.English)
            {
                this.IsChineseLearningLanguageSelected.Value = false;
                this.IsEnglishLearningLanguageSelected.Value = true;
            }
            else if (this.currentSelectedLearningLanguage == EnumLanguage.Chinese)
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
        /// Every tab command comes through here, but only the Me tab opens the parent check. The
        /// popup and its handlers are built on each call, and the popup is pushed only for Me.
        /// </summary>
        Task PerformActionIfParent(HomePage2Tab tabSelected)
        {
            PlayBubbleSoundEffect();

            // Any tab other than Me first hides the practice and compact pages, so the branches
            // below start from a cleared view.
            if (tabSelected != HomePage2Tab.Me)
            {
                IsPracticePageVisible.Value = false;
                IsCompactMainPageVisible.Value = false;
            }

            var popup = (PopupPage)FreshPageModelResolver.ResolvePageModel<ParentVerificationPageModel>();
            var popupModal = popup.GetModel() as ParentVerificationPageModel;


            popupModal.TaskCompleted += (object sender, EventArgs e) =>
                                             AppMessageCenter.Instance.TriggerBindAccountSuccessful(this, new LeftSideMenuMessage());

            // This is the only place that re-enables the Me button after a parent check has been
            // opened.
            popupModal.ClosePopupEventHandler += (sender, e) => IsEnableParentCommand.Value = true;

            //當點選的 Tab 是 Me
            if (tabSelected == HomePage2Tab.Me && IsEnableParentCommand.Value)
            {
                // The Me button is disabled before the popup is pushed, so a second tap while the
                // parent check is open cannot push another popup. Closing the popup turns the
                // button back on.
                IsEnableParentCommand.Value = false;

                PopupNavigation.Instance.PushAsync(popup, true);
            }

            // 如果不是，切換到練習頁面
            else if (tabSelected == HomePage2Tab.MainMenu || tabSelected == HomePage2Tab.Game)
            {
                PageModelBase.CurrentPresentedTab.Value = tabSelected;

                IsPracticePageVisible.Value = true;
                DisplayMainLevelList();
            }
            else
            {
                if (tabSelected == HomePage2Tab.MiniGame)
                {
                    PageModelBase.CurrentPresentedTab.Value = tabSelected;

                    LoadingMiniGameMainMenu();
                }

                if (tabSelected == HomePage2Tab.VideoLibrary)
                {
                    PageModelBase.CurrentPresentedTab.Value = tabSelected;

                    DisplayVideoLibraryList();
                }

            }

            // Main_Compact matches none of the branches above, so it is handled on its own after
            // them.
            if (tabSelected == HomePage2Tab.Main_Compact)
            {
                PageModelBase.CurrentPresentedTab.Value = tabSelected;
                IsCompactMainPageVisible.Value = true;
            }

            return Task.CompletedTask;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            // Load dynamic level data from Network API
            ContentVersion.Value = $"v{Settings.ContentVersionNo.ToString()}";
            Task.Run(async () => await SyncLatestPackageVersion());
        }

        /// <summary>
        /// 這是遷移到用戶配置文件的方法，清理 UserAccount 數據
        /// </summary>
        void MoveGuestBasicUserData()
        {
            EvroTro.Services.Data.Models.UserAccount useraccount = this.bgq.LoadAccountInfo();
            // Load profile,第一次Load是空
            this.Profile.Value = this.bgq.LoadProfile();

            // With no old account record, nothing is copied. The move flag is still set below, so
            // a device without an old record does not try the move again.
            if (useraccount != null)
            {
                if (!string.IsNullOrEmpty(useraccount.GuestId))
                {
                    this.Profile.Value.GuestId = useraccount.GuestId;
                }

                if (!string.IsNullOrEmpty(useraccount.WeChatUserId) || !string.IsNullOrEmpty(useraccount.FacebookUserId.ToString()))
                {
                    // When both ids are present, the WeChat id is used. The token below follows
                    // the same preference.
                    this.Profile.Value.BindAccountUserId = !string.IsNullOrEmpty(useraccount.WeChatUserId) ? useraccount.WeChatUserId : useraccount.FacebookUserId.ToString();
                }

                if (!string.IsNullOrEmpty(useraccount.WeChatToken) || !string.IsNullOrEmpty(useraccount.FacebookToken))
                {
                    this.Profile.Value.BindAccountAccessToken = string.IsNullOrEmpty(useraccount.WeChatToken) ? useraccount.FacebookToken : useraccount.WeChatToken;

                }

                // The profile is saved before the old record is removed, so if saving throws, the
                // old record is kept.
                this.bgq.SaveProfile(this.Profile.Value);
                this.bgq.RemoveAccountInfo();
            }
            Settings.IsMoveToProfile = true;
        }

        public Task LoadMyProfile()
        {
            try
            {
                if (!Settings.IsMoveToProfile)
                {
                    // The move runs only while the move flag is still false. It runs on a
                    // background task that this method does not await.
                    Task.Run(() => MoveGuestBasicUserData());
                }

                this.Profile.Value = this.bgq.LoadProfile();
                //Load profile

                if (!string.IsNullOrEmpty(this.Profile.Value.BindAccountUserId))
                {
                    this.IsBindAccount.Value = true;
                    this.BindAccountTitle.Value = AppResources.UnbindAccountTitle;
                    this.BindAccountUsername.Value = this.Profile.Value.BindAccountUsername;
                    //Set bind account image
                    if (this.Profile.Value.BindAccountTypeId == BindAccountType.WeChat)
                        this.BindAccountImage.Value = "wechat_logo.png";
                    else if (this.Profile.Value.BindAccountTypeId == BindAccountType.AppleID)
                    {
                        this.BindAccountImage.Value = "apple_logo.png";
                        // For Apple ID, the success message is used only when the unbind title
                        // resource is empty.
                        if (string.IsNullOrEmpty(this.BindAccountTitle.Value))
                            this.BindAccountTitle.Value = AppResources.msgBindAppleIDSuccessful;
                    }

                }
                else
                {
                    this.IsBindAccount.Value = false;
                    this.BindAccountTitle.Value = AppResources.bindaccount;
                    // The unbound state always shows the Apple logo.
                    this.BindAccountImage.Value = "apple_logo.png";
                }

                //Set Vip label
                if (this.Profile.Value.IsUserVip)
                {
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
            Mixpanel.Track(MixpanelEvent.HomePageLoaded);

            // Both flags are cleared before the profile is reloaded and the level page is pushed.
            this._isMainTabActive.Value = false;
            IsPracticePageVisible.Value = false;

            Profile.Value = bgq.LoadProfile();

            Mixpanel.Track(MixpanelEvent.ClickJuniorClassTab);

            await Navigation.PushAsync(FreshPageModelResolver.ResolvePageModel<v12.PathTabPageModel>());
        }
        #endregion

        private void PrepareGamePlay()
        {
            _ = AppConstants.EvroTroApiToken;
        }
    }
}
