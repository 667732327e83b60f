/*
 * Holds the state and commands for the home screen: visibility flags, video and minigame lists,
 * account and premium labels, plus commands for tabs, language choice, navigation, videos and
 * purchase. The constructor stores the injected services and picks the starting tab and layout by
 * market. It derives one read-only "active" flag per tab from CurrentPresentedTab, and each tab
 * command can run only while its own flag is false. It then wires the content commands to their
 * handlers and adds those subscriptions to Disposables. Finally it listens on MessagingCenter, so
 * a removed sentence reloads the page and an account change reloads the profile.
 */
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Interfaces;
using EvroTro.InAppPurchase;
using IInAppPurchase = EvroTro.InAppPurchase.IInAppPurchase;
using EvroTro.Pages.WeChat;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.ViewModels;
using EvroTro.Services.VoiceSpeaker;
using Plugin.StoreReview;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using EvroTro.Services.Auth;

namespace EvroTro.Pages.HomePage
{
    public partial class HomePageModel3 : PageModelBase
    {
        #region ReactiveProperty

        /// <summary>
        /// DistinctUntilChanged means setting the same value again raises no notification.
        /// RaiseLatestValueOnSubscribe means a view that binds late still receives the current
        /// value at once. Most flags below use both modes.
        /// </summary>
        private readonly ReactiveProperty<bool> _isRefreshing =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// Set to true in the constructor when the market is not the Chinese one, so the practice
        /// layout is shown from the start.
        /// </summary>
        private readonly ReactiveProperty<bool> _isPracticePageVisible =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// One flag for each learning-language choice; the handler behind the three language
        /// commands decides which of these end up true.
        /// </summary>
        private readonly ReactiveProperty<bool> _isEnglishLearningLanguageSelected =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// Set to true in the constructor for the Chinese market, where the compact main layout
        /// replaces the practice layout.
        /// </summary>
        private readonly ReactiveProperty<bool> _isCompactMainPageVisible =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// Flags and labels for the account area: premium status, whether an account is bound, and
        /// the bound account's name, title and image.
        /// </summary>
        private readonly ReactiveProperty<bool> _isVipActivated = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> _isBindAccount = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> _isSectionVideoBabyBusVisible = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> _isSectionVideoBedTimeStoryVisible = new ReactiveProperty<bool>();
        /// <summary>
        /// Parameterless command; the constructor routes it to DisplayPurchasePopup, so every
        /// purchase entry point goes through that popup.
        /// </summary>
        private readonly AsyncReactiveCommand _purchaseVIPCommand = new AsyncReactiveCommand();
        private readonly ReactiveProperty<bool> _isEnableParentCommand = new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
        private readonly ReactiveProperty<bool> _isChineseLearningLanguageSelected = new ReactiveProperty<bool>();
        /// <summary>
        /// These three commands carry the chosen EnumLanguage and share one handler,
        /// ComfirmedLanguage, so the language value is the only thing that tells the three buttons
        /// apart.
        /// </summary>
        private readonly AsyncReactiveCommand<EnumLanguage> _selectEnglishLearningLanguageCommand = new AsyncReactiveCommand<EnumLanguage>();
        private readonly AsyncReactiveCommand<EnumLanguage> _selectChineseLearningLanguageCommand = new AsyncReactiveCommand<EnumLanguage>();
        private readonly AsyncReactiveCommand<EnumLanguage> _selectKoreanLearningLanguageCommand = new AsyncReactiveCommand<EnumLanguage>();
        /// <summary>
        /// Carries the tapped package view model to NavigateToLanguagePackages.
        /// </summary>
        private readonly AsyncReactiveCommand<LanguageLevelPackageViewModel> _navigateToLanguagePackagesCommand = new AsyncReactiveCommand<LanguageLevelPackageViewModel>();
        private readonly AsyncReactiveCommand<Minigame> _navigateToMiniGameCommand = new AsyncReactiveCommand<Minigame>();

        /// <summary>
        /// Takes a string rather than a Minigame, because the main page identifies games by a
        /// string and its handler is MiniGameClick.
        /// </summary>
        private readonly AsyncReactiveCommand<string> _navigateToMiniGameMainPageCommand =
            new AsyncReactiveCommand<string>();

        /// <summary>
        /// The language level packages shown on the practice page, replaced as a whole sequence
        /// rather than edited in place.
        /// </summary>
        private readonly ReactiveProperty<IEnumerable<LanguageLevelPackageViewModel>> _languageLevelPackageItem = new ReactiveProperty<IEnumerable<LanguageLevelPackageViewModel>>();
        /// <summary>
        /// Tracks the practice page's own sub-tab and is separate from CurrentPresentedTab, which
        /// tracks the home page's bottom tabs; _isPracticeMainActive is derived from this one.
        /// </summary>
        private readonly ReactiveProperty<PracticeActiveTab> _currentPresentedTab = new ReactiveProperty<PracticeActiveTab>(initialValue: PracticeActiveTab.Main, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
        /// <summary>
        /// Filled once in the constructor through Common.ImageSourceForChinaVersion, so the
        /// Chinese-language button image depends on the market build.
        /// </summary>
        private readonly ReactiveProperty<string> _btnChineseLanguageImageSource = new ReactiveProperty<string>();

        private readonly ReactiveProperty<string> _name =
            new ReactiveProperty<string>();

        private readonly ReactiveProperty<string> _bindAccountTitle =
            new ReactiveProperty<string>();

        private readonly ReactiveProperty<string> _bindAccountImage =
            new ReactiveProperty<string>();

        private readonly ReactiveProperty<string> _bindAccountUsername = new ReactiveProperty<string>();
        private readonly ReactiveProperty<string> _versionInfo = new ReactiveProperty<string>();
        private readonly ReactiveProperty<string> _labelVipStatus = new ReactiveProperty<string>();

        /// <summary>
        /// One video list per category; each is paired with an _isSectionVideo...Visible flag
        /// further down that decides whether that section of the page is shown.
        /// </summary>
        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibraryDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibraryPhonicsDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibraryNumbersDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibraryAlphabetDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibraryPinyinDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibrarySongDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibraryRoadSafetyDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibraryAlphaBlockDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibraryCocoMelonDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibraryPinkFongDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibraryBabyBusDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videoLibraryBedTimeStoryDataItem =
            new ReactiveProperty<IEnumerable<VideoLibrary>>();

        /// <summary>
        /// Carries a whole VideoLibrary item and is handled by AnnouncementItemTappedHandler, not
        /// by the category view.
        /// </summary>
        private readonly AsyncReactiveCommand<VideoLibrary> _openVideoUrlCommand = new AsyncReactiveCommand<VideoLibrary>();

        /// <summary>
        /// Main-page video taps pass only a category string, so this command shares
        /// OpenVideoWithCategoryId with _goToVideoCategoryViewCommand.
        /// </summary>
        private readonly AsyncReactiveCommand<string> _openVideoUrlMainPageCommand =
            new AsyncReactiveCommand<string>();

        private readonly AsyncReactiveCommand<string> _goToVideoCategoryViewCommand = new AsyncReactiveCommand<string>();

        /// <summary>
        /// Section visibility flags start false, so a video section stays hidden until its flag is
        /// set to true.
        /// </summary>
        private readonly ReactiveProperty<bool> _isSectionVideoPhonicsVisible =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        private readonly ReactiveProperty<bool> _isSectionVideoNumbersVisible =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        private readonly ReactiveProperty<bool> _isSectionVideoAlphabetVisible =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        private readonly ReactiveProperty<bool> _isSectionVideoPinyinVisible =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        private readonly ReactiveProperty<bool> _isSectionVideoSongVisible =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        private readonly ReactiveProperty<bool> _isSectionVideoRoadSafetyVisible =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        private readonly ReactiveProperty<bool> _isSectionVideoAlphaBlocksVisible =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        private readonly ReactiveProperty<bool> _isSectionVideoCocoMelonVisible =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        private readonly ReactiveProperty<bool> _isSectionVideoPinkFongVisible =
            new ReactiveProperty<bool>(initialValue: false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// Not readonly, unlike most fields here, so the instance can be replaced after
        /// construction.
        /// </summary>
        private VideoLibraryPageFunction _videoLibraryPageFunction = new VideoLibraryPageFunction();

        /// <summary>
        /// _minigameList holds the full game list, while _newMinigameList together with
        /// _isShowNewMinigameList drives a separate section for new games.
        /// </summary>
        private readonly ReactiveProperty<IEnumerable<Minigame>> _minigameList =
            new ReactiveProperty<IEnumerable<Minigame>>();

        private readonly ReactiveProperty<IEnumerable<Minigame>> _newMinigameList =
            new ReactiveProperty<IEnumerable<Minigame>>();

        private readonly ReactiveProperty<bool> _isShowNewMinigameList = new ReactiveProperty<bool>();

        /// <summary>
        /// Main-page game entries pass a package string that ActionPackageClick resolves.
        /// </summary>
        private readonly AsyncReactiveCommand<string> _navigateToGamePageWithPackageMainPageCommand =
            new AsyncReactiveCommand<string>();

        /// <summary>
        /// Parameterless; bound to ExecuteClickStartNowButtonCommand, which opens the IPA levels.
        /// </summary>
        private readonly AsyncReactiveCommand _navigateToIPAPageMainPageCommand = new AsyncReactiveCommand();

        #endregion ReactiveProperty

        #region Properties

        private readonly IEvroTroApi _evroTroApi;

        private readonly IUserData _userData;
        private readonly IPackagesData _packagesData;
        private readonly IInAppPurchase _inAppPurchase;
        /// <summary>
        /// Public, unlike the other injected services, so code outside this class can reach the
        /// WeChat service through the model.
        /// </summary>
        public readonly IWeixin _weixin;

        /// <summary>
        /// Holds the string returned by versionInfo.GetVersionInfo(), read once in the constructor;
        /// later version changes are not picked up.
        /// </summary>
        private readonly string _referrer;

        private readonly INotificationManager _notificationManager;

        /// <summary>
        /// Each of these read-only flags is assigned exactly once in the constructor from a Select
        /// over a tab property. That is why they can be readonly even though the market decides
        /// which tab they compare against.
        /// </summary>
        private readonly ReadOnlyReactiveProperty<bool> _isPracticeMainActive;

        private readonly ReadOnlyReactiveProperty<bool> _isMainTabActive;

        private readonly ReadOnlyReactiveProperty<bool> _isMiniGameTabActive;
        private readonly ReadOnlyReactiveProperty<bool> _isGameTabActive;
        private readonly ReadOnlyReactiveProperty<bool> _isMeActive;
        private readonly ReadOnlyReactiveProperty<bool> _isVideoLibraryTabActive;

        /// <summary>
        /// Tab commands are created in the constructor rather than at declaration, because their
        /// can-execute source is the inverse of a tab flag that only exists after the constructor
        /// runs.
        /// </summary>
        private readonly AsyncReactiveCommand _mainTabCommand;
        private readonly AsyncReactiveCommand _parentCommand;
        private readonly AsyncReactiveCommand _gameCommand;
        private readonly AsyncReactiveCommand _videoLibraryCommand;
        private readonly AsyncReactiveCommand _miniGameCommand;

        /// <summary>
        /// Exposes the flag read-only so the view can bind to it but cannot change it; the tab
        /// value alone drives it.
        /// </summary>
        public ReadOnlyReactiveProperty<bool> IsPracticeMainActive
        {
            get { return _isPracticeMainActive; }
        }

        public ReadOnlyReactiveProperty<bool> IsMainTabActive
        {
            get { return _isMainTabActive; }
        }

        public ReadOnlyReactiveProperty<bool> IsMeActive
        {
            get { return _isMeActive; }
        }

        public ReadOnlyReactiveProperty<bool> IsGameTabActive
        {
            get { return _isGameTabActive; }
        }

        public ReadOnlyReactiveProperty<bool> IsVideoLibraryTabActive
        {
            get { return _isVideoLibraryTabActive; }
        }

        public ReadOnlyReactiveProperty<bool> IsMiniGameTabActive
        {
            get { return _isMiniGameTabActive; }
        }

        #endregion Properties

        #region PublicProperties

        /// <summary>
        /// Exposed writable so a pull-to-refresh control can set it and the model can clear it when
        /// loading ends.
        /// </summary>
        public ReactiveProperty<bool> IsRefreshing
        {
            get { return _isRefreshing; }
        }

        public ReactiveProperty<bool> IsChineseLearningLanguageSelected
        {
            get { return _isChineseLearningLanguageSelected; }
        }

        #endregion PublicProperties

        #region PrivateMethod

        /// <summary>
        /// Order matters here. CurrentPresentedTab must be assigned before any flag that selects
        /// over it. Each flag must exist before the command built from its Inverse(). All commands
        /// must exist before they are subscribed.
        /// </summary>
        public HomePageModel3(IEvroTroApi evroTroApi, IUserData userData, IPackagesData packagesData, IVersionInfo versionInfo, IWeixin weixin, IInAppPurchase inAppPurchase, INotificationManager notificationManager)
        {
            _evroTroApi = evroTroApi;
            _userData = userData;
            _packagesData = packagesData;
            // GetVersionInfo is called once here; its result is kept for the model's lifetime.
            _referrer = versionInfo.GetVersionInfo();
            _weixin = weixin;
            _inAppPurchase = inAppPurchase;
            _notificationManager = notificationManager;

            // Select maps each PracticeActiveTab value to a bool. For example, switching to any
            // sub-tab other than Main turns IsPracticeMainActive false.
            _isPracticeMainActive = _currentPresentedTab.Select(e => e == PracticeActiveTab.Main)
                .ToReadOnlyReactiveProperty();

            // The market decides two things: the tab shown first and which tab value counts as the
            // main tab for _isMainTabActive.
            if (Settings.IsChineseMarket)
            {
                // The Chinese market starts on Main_Compact, but the main tab counts as active
                // only when the tab equals Main_Me. So at start IsMainTabActive is false and the
                // main tab command is enabled.
                CurrentPresentedTab = new ReactiveProperty<HomePage2Tab>(initialValue: HomePage2Tab.Main_Compact, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
                _isMainTabActive = CurrentPresentedTab.Select(e => e == HomePage2Tab.Main_Me)
                    .ToReadOnlyReactiveProperty();

                IsCompactMainPageVisible.Value = true;
            }
            else
            {
                // Other markets start on Practice, and the main tab counts as active only for
                // Main2_Me.
                CurrentPresentedTab = new ReactiveProperty<HomePage2Tab>(initialValue: HomePage2Tab.Practice, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
                _isMainTabActive = CurrentPresentedTab.Select(e => e == HomePage2Tab.Main2_Me)
                                        .ToReadOnlyReactiveProperty();

                IsPracticePageVisible.Value = true;
            }

            // The remaining flags use the same tab values in both markets.
            _isMeActive = CurrentPresentedTab.Select(e => e == HomePage2Tab.Me)
                .ToReadOnlyReactiveProperty();

            _isGameTabActive = CurrentPresentedTab.Select(e => e == HomePage2Tab.Game_Compact)
                .ToReadOnlyReactiveProperty();

            _isVideoLibraryTabActive = CurrentPresentedTab.Select(e => e == HomePage2Tab.VideoLibrary)
                .ToReadOnlyReactiveProperty();

            _isMiniGameTabActive = CurrentPresentedTab.Select(e => e == HomePage2Tab.MiniGame)
                .ToReadOnlyReactiveProperty();

            // The parent entry starts enabled in both markets.
            IsEnableParentCommand.Value = true;

            // AsyncReactiveCommand can run only while its source is true, so Inverse() disables a
            // tab command while its tab is shown. For example, with the tab at Me, IsMeActive is
            // true and _parentCommand cannot run. The command also stays disabled while its own
            // async handler is running.
            _mainTabCommand = new AsyncReactiveCommand(
                IsMainTabActive.Inverse());

            _parentCommand = new AsyncReactiveCommand(IsMeActive.Inverse());

            _gameCommand = new AsyncReactiveCommand(IsGameTabActive.Inverse());

            _videoLibraryCommand = new AsyncReactiveCommand(IsVideoLibraryTabActive.Inverse());

            _miniGameCommand = new AsyncReactiveCommand(IsMiniGameTabActive.Inverse());

            // Each Subscribe returns a handle; AddTo(Disposables) ties the handler's lifetime to
            // the model's disposal.
            SelectEnglishLearningLanguageCommand.Subscribe(ComfirmedLanguage)
                .AddTo(Disposables);

            SelectChineseLearningLanguageCommand.Subscribe(ComfirmedLanguage)
                .AddTo(Disposables);

            SelectKoreanLearningLanguageCommand.Subscribe(ComfirmedLanguage)
                .AddTo(Disposables);

            // Package taps go straight to NavigateToLanguagePackages with the tapped view model.
            NavigateToLanguagePackagesCommand.Subscribe(NavigateToLanguagePackages)
                .AddTo(Disposables);

            // Taps on a Minigame item go to PlayMiniGame2, while string-based main-page taps go to
            // MiniGameClick below.
            NavigateToMiniGameCommand.Subscribe(PlayMiniGame2)
                .AddTo(Disposables);

            // The main-page variant passes a string rather than a Minigame, so a different
            // handler, MiniGameClick, takes it.
            NavigateToMiniGameMainPageCommand.Subscribe(MiniGameClick)
                .AddTo(Disposables);

            // Tapping a video item is treated like tapping an announcement:
            // AnnouncementItemTappedHandler receives the whole VideoLibrary.
            OpenVideoUrlCommand.Subscribe(AnnouncementItemTappedHandler)
                .AddTo(Disposables);

            // A category view is built from the category string alone.
            GoToVideoCategoryViewCommand.Subscribe(OpenVideoWithCategoryId)
                .AddTo(Disposables);

            // The premium offer is always shown through the purchase popup.
            PurchaseVIPCommand.Subscribe(DisplayPurchasePopup)
                .AddTo(Disposables);

            // Videos opened from the main page open the same category view.
            OpenVideoUrlMainPageCommand.Subscribe(OpenVideoWithCategoryId)
                .AddTo(Disposables);

            // Main-page game buttons pass a package string to ActionPackageClick.
            NavigateToGamePageWithPackageMainPageCommand.Subscribe(ActionPackageClick)
                .AddTo(Disposables);

            // The IPA entry of the main page opens the IPA levels.
            NavigateToIPAPageMainPageCommand.Subscribe(ExecuteClickStartNowButtonCommand)
                .AddTo(Disposables);

            // MessagingCenter.Subscribe<string> reacts only to messages whose sender is a string.
            // When a sentence is removed, the whole page reloads through InitializeAsync. This
            // subscription is keyed to this instance rather than added to Disposables.
            MessagingCenter.Subscribe<string>(this, MessageBroadCastParameters.REMOVE_SENTENCE,
                async (notification) =>
                {
                    await InitializeAsync();
                });

            MessagingCenter.Subscribe<string>(this, MessageBroadCastParameters.GAME_COMPLETE,
                async (notification) => { });

            // The bind popup ("TaskCompleted") and the unbind popup ("") announce a changed profile; the Me
            // area shows it again.
            MessagingCenter.Subscribe<string>(this, "TaskCompleted", async (notification) => await LoadMyProfile());
            MessagingCenter.Subscribe<string>(this, "", async (notification) => await LoadMyProfile());

            // Runs last, after every command is wired, and only fills the button image; it touches
            // no tab state.
            _btnChineseLanguageImageSource.Value =
                Common.ImageSourceForChinaVersion(AppResources.btnChineseLanguage);
        }

        #endregion PrivateMethod
    }
}
