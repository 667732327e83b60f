using EvroTro.Pages.HomePage;
using System.Linq;
using EvroTro.Helpers;
#region USING DIRECTIVES
using EvroTro.Pages.PackageDetailsPages;
using DLToolkit.Forms.Controls;
using Plugin.StoreReview.Abstractions;
using Reactive.Bindings.Extensions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
#if __IOS__
using EvroTro.iOS.Services;
#endif
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using FreshMvvm;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;
using Reactive.Bindings;
using Xamarin.Forms;
using EvroTro.InAppPurchase;
using EvroTro.Pages;
using EvroTro.Pages.WeChat;
using EvroTro.Services.Auth;
using EvroTro.Services.LoessInterpolator;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using Device = Xamarin.Forms.Device;
using EvroTro.Enums;
using EvroTro.Pages.PopUpPage;
using PackagesCreator = EvroTro.Services.Data.Models.PackagesCreator;
#endregion

namespace EvroTro.ViewModels
{

#pragma warning disable 1591

public abstract partial class PageModelBase : FreshBasePageModel, IDisposable
{
	public EnumLanguage currentSelectedLearningLanguage;
	public IEnumerable<Package> selectedLearningLanguagePackagesList;
    private static ReactiveProperty<HomePage2Tab> currentPresentedTab = new ReactiveProperty<HomePage2Tab>();
    protected readonly IPackagesCreatorsData _packagesCreatorsData;
	protected readonly IEvroTroApi _evroTroApi;
	protected readonly IUserData _userData;
	protected readonly IWeixin _weixin;
    protected readonly IVoiceSpeaker _voiceSpeaker;
    protected readonly IInAppPurchase _inAppPurchase;
    protected readonly IPackagesData _packagesData;
    protected readonly IMyPackagesData _myPackagesData;

    public UserAchievementV2 userAchievement;
    public UserAchievementEnglishLanguage achievementEN;
    public UserAchievementChineseLanguage achievementZH;
    public UserAchievementKoreanLanguage achievementKR;

    private readonly ReactiveProperty<bool> busyProperty = new ReactiveProperty<bool>(false);

    public IReadOnlyReactiveProperty<bool> IsBusy => busyProperty;

	protected readonly CompositeDisposable Disposables = new CompositeDisposable();

    private readonly ReactiveProperty<bool> isChineseMarket =  new ReactiveProperty<bool>();
    public ReactiveProperty<bool> IsChineseMarket => isChineseMarket;

    private readonly ReactiveProperty<bool> visibleLogout =  new ReactiveProperty<bool>();
    public ReactiveProperty<bool> VisibleLogout => visibleLogout;

    private readonly ReactiveProperty<bool> platformInfo =  new ReactiveProperty<bool>();
    public ReactiveProperty<bool> PlatformInfo => platformInfo;

    private readonly ReactiveProperty<UserProfileV2> profile = new ReactiveProperty<UserProfileV2>();
    public ReactiveProperty<UserProfileV2> Profile => profile;

    private readonly ReactiveProperty<IEnumerable<PackageItemViewModel>> packageItems = new ReactiveProperty<IEnumerable<PackageItemViewModel>>();
    public ReactiveProperty<IEnumerable<PackageItemViewModel>> PackageItems => packageItems;

    private readonly ReactiveProperty<string> contentVersion =  new ReactiveProperty<string>();
    public ReactiveProperty<string> ContentVersion => contentVersion;

    private readonly ReactiveProperty<bool> isPlayerVisible =  new ReactiveProperty<bool>(false);
    public ReactiveProperty<bool> IsPlayerVisible => isPlayerVisible;

    private readonly ReactiveProperty<IEnumerable<PackagesCreator>> creatorsItems =  new ReactiveProperty<IEnumerable<PackagesCreator>>(new List<PackagesCreator>());
    public ReactiveProperty<IEnumerable<PackagesCreator>> CreatorsItems => creatorsItems;

    private readonly ReactiveProperty<List<MyPackagesItemViewModel>> myPackageItems = new ReactiveProperty<List<MyPackagesItemViewModel>>();
    public ReactiveProperty<List<MyPackagesItemViewModel>> MyPackageItems => myPackageItems;

    private readonly ReactiveProperty<double> progressValue = new ReactiveProperty<double>(0);
    public ReactiveProperty<double> ProgressValue => progressValue;
    private readonly ReactiveProperty<bool> isShowProgressRing =  new ReactiveProperty<bool>(false);
    public ReactiveProperty<bool> IsShowProgressRing => isShowProgressRing;

    private readonly ReactiveProperty<string> progressPercentage =  new ReactiveProperty<string>(AppResources.Loading);
    public ReactiveProperty<string> ProgressPercentage => progressPercentage;

    protected static ReactiveProperty<HomePage2Tab> CurrentPresentedTab
    {
        get => currentPresentedTab;
        set => currentPresentedTab = value;
    }
    static HttpClient httpClient = new HttpClient();

    TimeSpan preventDuration = TimeSpan.FromSeconds(2);
    /// <summary>
    /// Wait between two attempts of a server call that failed on the network.
    /// </summary>
    protected readonly TimeSpan _retryDelay = TimeSpan.FromSeconds(2);
    ProgressUtils progressComputeResult = new ProgressUtils();

    private readonly ReactiveCommand<CachedImage> navigateBackCommand = new ReactiveCommand<CachedImage>();
    public ReactiveCommand<CachedImage> NavigateBackCommand => navigateBackCommand;

    protected PageModelBase()
	{
		_userData = _userData ?? FreshIOC.Container.Resolve<IUserData>();
        if(Profile.Value == null)Profile.Value = _userData.LoadProfile();
        _weixin = _weixin ?? FreshIOC.Container.Resolve<IWeixin>();
        _evroTroApi = _evroTroApi ?? FreshIOC.Container.Resolve<IEvroTroApi>();
        _packagesCreatorsData = _packagesCreatorsData ?? FreshIOC.Container.Resolve<IPackagesCreatorsData>();
        _myPackagesData = _myPackagesData ?? FreshIOC.Container.Resolve<IMyPackagesData>();
        _packagesData = _packagesData ?? FreshIOC.Container.Resolve<IPackagesData>();
        _voiceSpeaker = _voiceSpeaker ?? FreshIOC.Container.Resolve<IVoiceSpeaker>();
        _inAppPurchase = _inAppPurchase ?? FreshIOC.Container.Resolve<IInAppPurchase>();

        NavigateBackCommand.Subscribe(NavigateBack);
        IsChineseMarket.Value = Settings.IsChineseMarket;
        VisibleLogout.Value = false;
        PlatformInfo.Value = (Device.RuntimePlatform == Device.iOS) ;
        currentSelectedLearningLanguage = (EnumLanguage)Settings.SelectedLearningLanguageId;
    }

    protected void TurnIsBuzyOn()
	{
		busyProperty.Value = true;
	}

	protected void TurnIsBuzyOff()
	{
		busyProperty.Value = false;
	}

	protected void SetIsBusy(bool isBusy)
	{
		busyProperty.Value = isBusy;
	}

	protected async Task<bool> IsBindAccount()
	{
        if (await CheckUserHasBindAccount())
        {
            return true;
        }

		var userConfirm = await CoreMethods.DisplayAlert(AppResources.noaccountfound, AppResources.BindAccountAlertMsg, AppResources.YesLabel, AppResources.cancel);

		if (!userConfirm)
		{
			return false;
		}
		await PopupNavigation.Instance.PushAsync((PopupPage)FreshPageModelResolver.ResolvePageModel<ChooseBindAccountPageModel>());
		return false;
    }

    protected async Task LogOut()
    {
        var userConfirm = await CoreMethods.DisplayAlert(AppResources.LOGOUT, AppResources.logoutalert, AppResources.YesLabel, AppResources.cancel);
        if (!userConfirm)
            return;
        await _evroTroApi.LogoutAccount(new RequestModel());
        var signedOutProfile = _userData.LoadProfile();
        signedOutProfile.AccessToken = string.Empty;
        _userData.SaveProfile(signedOutProfile);

		((App)Application.Current).IsLoggedIn = false;

        CurrentPresentedTab.Value = HomePage2Tab.Practice;
        VisibleLogout.Value = false;

        MessagingCenter.Send(this, MessengerKeys.ShowLoading);

        Profile.Value = _userData.LoadProfile();
        PackageItems.Value = null;

        CoreMethods.SwitchOutRootNavigation("WelcomePage");

        MessagingCenter.Send(this, MessengerKeys.HideLoading);
    }

    public Task NavigateToPackageDetails(Package item, HomePage2Tab tab)
	{
        PlayBubbleSoundEffect();

        if (item.Words == null)
        {
            var loadedPackages = _packagesData.LoadPackages();

            return PushPackageDetailsPage(null, loadedPackages, item, tab);
        }
        else
        {
            return CoreMethods.PushPageModel<MyPackageDetailsPageModel2>
                (MyPackageDetailsPageModel2.CreatePackageDetailInitParameters(item,tab));
        }
    }

    protected virtual async void NavigateBack(CachedImage image)
    {
        PlayBubbleSoundEffect();
        await image.FadeTo(0.5, 100);
        await image.FadeTo(1, 100);
        if (CurrentPage.Navigation.NavigationStack.Count == 1)
        {
            CoreMethods.SwitchOutRootNavigation("MenuAndMainPage");
            return;
        }
        await CoreMethods.PopPageModel();
    }

    public async Task CheckContentUpdateAvailable()
    {
        try
        {
            // If no internet connection available, return
            if (!CrossConnectivity.Current.IsConnected)
                return;

            var packagesInfo = await _evroTroApi.GetStorePackagesFromDateTime(new PackageUpdateModel
            {
                LastGetDateTime = Settings.LastGetPackagesDateTime,
                ContentVersionNo = Settings.ContentVersionNo
            });

            if (packagesInfo.Data == null)
                return;

            DailyPackageUpdateModel contentPackageUpdate = packagesInfo.Data.FirstOrDefault();
            if (contentPackageUpdate == null)
            {
                return;
            }
            await RefreshStoreData(null, contentPackageUpdate);
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex);
        }
    }

    public async Task RefreshStoreData(IProgress<double> progress, DailyPackageUpdateModel packagesInfo)
    {
        progress?.Report(0);
        // A null packagesInfo (the first launch's default download) loads the store unconditionally.
        if (packagesInfo?.CurrentVerionNo == 0)
        {
            return;
        }
        if (!(packagesInfo?.CurrentVerionNo != Settings.ContentVersionNo || Settings.ForceReloadPackages))
            return;

        progress?.Report(0.2);

        var apiPackagesResponse = await _evroTroApi.GetPackages(new RequestModel());
        progress?.Report(0.4);

        await LoadPackagesFromResponse(apiPackagesResponse);
        progress?.Report(0.8);

        selectedLearningLanguagePackagesList = null;
        LoadSelectedLearningLanguagePackages();
        progress?.Report(1);

        if ((packagesInfo?.CurrentVerionNo ?? 0) != 0)
        {
            Settings.ContentVersionNo = packagesInfo.CurrentVerionNo;
            Settings.ForceReloadPackages = false;
        }
    }

    private async Task PushPackageDetailsPage(IEnumerable<PackagesCreator> creators, IEnumerable<Package> packages, Package item, HomePage2Tab tab)
    {
        if (await SaveStorePackagesDetails(new PackageItemViewModel(item, DownloadState.NotDownloaded, false)))
            await CoreMethods.PushPageModel<MyPackageDetailsPageModel2>(
                MyPackageDetailsPageModel2.CreatePackageDetailInitParameters(item, tab));
    }

    protected internal async Task LoadPackagesFromResponse(EvroTroApiResponse<Store> apiPackagesResponse)
    {
        if ((apiPackagesResponse != null && apiPackagesResponse.Success)
            && apiPackagesResponse.Data != null && apiPackagesResponse.Data.Packages != null)
        {
            var apiPackages = apiPackagesResponse.Data.Packages;
 
            await SaveStorePackages(apiPackages);
        }
    }
    protected async Task SaveStorePackages(IEnumerable<StorePackage> apiPackages)
    {
    	var packageInDb = _packagesData.LoadPackages();

        var newAdditionalPackages = new List<StorePackage>();
        var needUpdatePackages = new List<StorePackage>();

		HashSet<int> packagerStoreHashSet = new HashSet<int>(packageInDb.Select(s => s.Id));
        if(apiPackages != null)
            foreach (var apiPackage in apiPackages)
            {
                if(!packagerStoreHashSet.Contains(apiPackage.Id))
                {
                    newAdditionalPackages.Add(apiPackage);
                }
                else
                {
                    needUpdatePackages.Add(apiPackage);
                }
            }

		var creators = _packagesCreatorsData.LoadCreators();
		_packagesData.SavePackages(newAdditionalPackages.Concat(needUpdatePackages).Select(e =>
		{
			// An updated package keeps its downloaded words; only the store fields change.
			var package = packageInDb.FirstOrDefault(p => p.Id == e.Id) ?? new Package { Id = e.Id };
			package.Creator = creators.FirstOrDefault(c => c.Id == e.CreatorId);
			package.PlayScreenTypeId = e.PlayScreenTypeId;
			package.Title = e.Title;
			package.TanslationTitle = e.TanslationTitle;
			package.Description = e.Description;
			package.Level = e.PackageLavel;
			package.IsVip = e.IsVip;
			package.IsActive = e.IsActive;
			package.IsIPA = e.IsIPA;
			package.DownloadsCount = e.DownloadsCount;
			package.LanguageId = e.LanguageId;
			package.PackagesSequence = e.PackagesSequence;
			package.CreatedAt = e.CreatedAt;
			return package;
		}).ToList());
    }

    protected async Task<List<PackagesCreator>> LoadCreators()
    {
        using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Black))
        {
            TurnIsBuzyOn();

            if (!Settings.ForceReloadPackages)
            {
                var localCreators = _packagesCreatorsData.LoadCreators();
                if (localCreators != null && localCreators.Count() > 0)
                    return localCreators.ToList();
            }

            var apiPackagesResponse = await _evroTroApi.GetPackages(new RequestModel());

            if ((apiPackagesResponse == null || !apiPackagesResponse.Success)
                || apiPackagesResponse.Data == null || apiPackagesResponse.Data.Packages == null)
            {
                var localCreators = _packagesCreatorsData.LoadCreators();
                return localCreators?.ToList() ?? new List<PackagesCreator>();
            }

            TurnIsBuzyOff();

            return null;
        }
    }

    protected async Task<bool> SaveStorePackagesDetails(PackageItemViewModel item)
    {
        // The package's words, their details and media are downloaded the way the server serves them.
        return await DownloadPackage(item);
#if EVROTRO_OTHER_VERSION
        var loadedCreators = await LoadCreators();

        using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Black))
        {
            TurnIsBuzyOn();
            var podcastEpisodesResponse = await _evroTroApi.GetPackageDetailsSentences(item.PackageBase.PackagesStoreId);

            if (podcastEpisodesResponse == null || podcastEpisodesResponse.IsError ||
                podcastEpisodesResponse.Content == null || podcastEpisodesResponse.Content.Words == null || podcastEpisodesResponse.Content.Sentences == null)
            {
                TurnIsBuzyOff();
                await ShowMessageBoxPage(TextApp.Text_able_to_download_this_package_details);
                return false;
            }

            var packageSentences = new List<Sentences>();

            foreach (var apiWord in podcastEpisodesResponse.Content.Words)
            {
                foreach (var a in apiWord.WordAudioses)
                {
                    if (!a.Audios.VoicesId.HasValue)
                        a.Audios.VoicesId = 10;

                    if (string.IsNullOrWhiteSpace(a.Audios.EpisodeTitle))
                        a.Audios.EpisodeTitle = item.MyPackageItem.Title;
                }

                var word = new Word()
                {
                    WordId = apiWord.WordId,
                    EnglishText = apiWord.EnglishTxt,
                    StandardPronouncing = apiWord.StandardPronouncing,
                    ShortenPronouncing = apiWord.ShortenPronouncing,
                    ChineseText = apiWord.ChineseTxt,
                    BeforeEnglishText = apiWord.BeforeEnglishText,
                    AfterChineseText = apiWord.AfterChineseText,
                    AudioAvailable = apiWord.AudioAvailable,
                    WordUrl = apiWord.WordUrl,
                    KoreanText = apiWord.KoreanTxt,
                };

                word.PackagesSpecifiedWordAudiocs.Clear();

                foreach (var a in apiWord.WordAudioses)
                {
                    word.PackagesSpecifiedWordAudiocs.Add(
                        new WordAudios()
                        {
                            CreationDate = a.CreationDate,

                            WordAudiosId = a.WordAudiosId,
                            WordId = a.WordId,

                            Audios = GetAudioFromApiData(a.Audios),
                        });
                }
            }

            StoreWords storeWord = new StoreWords();
            storeWord.StoreId = item.MyPackageItem.PackagesStoreId;
            storeWord.Words = podcastEpisodesResponse.Content.Words.ToList();
            PackageDetailsDownloadedProgress.packageDetailsDownloaded[item.MyPackageItem.PackagesStoreId] = storeWord;

            foreach (var apiSentence in podcastEpisodesResponse.Content.Sentences)
            {
                foreach (var a in apiSentence.SentencesAudioses)
                {
                    if (!a.Audios.VoicesId.HasValue)
                        a.Audios.VoicesId = 10;

                    if (string.IsNullOrWhiteSpace(a.Audios.EpisodeTitle))
                        a.Audios.EpisodeTitle = item.MyPackageItem.Title;
                }

                var packageSentence = new Sentences
                {
                    SentenceId = apiSentence.SentenceId,
                    SentenceNum = apiSentence.SentenceNum,
                    Speaker = apiSentence.Speaker,
                    ChineseTxt = apiSentence.ChineseTxt,
                    KoreanTxt = apiSentence.KoreanTxt,

                    EnglishTxt = apiSentence.EnglishTxt,
                    StandardPronouncing = apiSentence.StandardPronouncing,
                    ShortenPronouncing = apiSentence.ShortenPronouncing,
                    AudioAvailable = apiSentence.AudioAvailable,
                    SentenceUrl = apiSentence.SentenceUrl
                };

                packageSentence.PackagesSpecifiedSentencesAudiocs.Clear();

                foreach (var a in apiSentence.SentencesAudioses)
                {
                    packageSentence.PackagesSpecifiedSentencesAudiocs.Add(
                        new SentenceAudios
                        {
                            CreationDate = a.CreationDate,

                            SentenceAudiosId = a.SentenceAudiosId,
                            SentenceId = a.SentenceId,

                            Audios = GetAudioFromApiData(a.Audios),
                        });
                }

                packageSentences.Add(packageSentence);
            }

            item.PackageBase.EpisodesSentenses = packageSentences;
            
            TurnIsBuzyOff();

            // package details to be download    
            var storePackageDetail = podcastEpisodesResponse.Content;
            storePackageDetail.PackagesStoreId = item.PackageBase.PackagesStoreId;
            PackageDetailsDownloadedProgress.packageDetailsDownloaded[item.PackageBase.PackagesStoreId] = storePackageDetail;
            item.PackageBase.SavePackageDetailsFile(PackageDetailsDownloadedProgress.packageDetailsDownloaded[item.PackageBase.PackagesStoreId]);
            await _packagesData.SavePackagesDetails(item.PackageBase);
            
            TurnIsBuzyOff();
            return true;
        }
#endif
    }

    /// <summary>
    /// Response checking permissions
    /// </summary>
    public async Task CheckRuntimePermissions()
    {
        var hasPermission = await HasGrantPermission();
        if(!hasPermission)
        {
            await StorageRuntimePermission();
        }
    }

    public async Task<bool> HasGrantPermission()
    {
        var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
        return status == PermissionStatus.Granted;
    }

    public async Task<bool> StorageRuntimePermission()
    {
        return await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>() == PermissionStatus.Granted;
    }
    public Tuple<int, double> RemainingStarToNextLevel(int pUserTotalStar)
    {
        int remainingStarToNextLevel = 0;
        double percentageCompletion=0;
        if (pUserTotalStar < 10)
        {
            remainingStarToNextLevel = 10 - pUserTotalStar;
            percentageCompletion = 1 - ((double)remainingStarToNextLevel / 10);
        }
        else if (pUserTotalStar < 30)
        {
            remainingStarToNextLevel = 30 - pUserTotalStar;
            percentageCompletion = 1 - ((double)remainingStarToNextLevel / 20);
        }
        else if (pUserTotalStar < 50)
        {
            remainingStarToNextLevel = 50 - pUserTotalStar;
            percentageCompletion = 1 - ((double)remainingStarToNextLevel / 20);

        }
        else if (pUserTotalStar < 100)
        {
            remainingStarToNextLevel = 100 - pUserTotalStar;
            percentageCompletion = 1 - ((double)remainingStarToNextLevel / 50);
        }
        else if (pUserTotalStar < 300)
        {
            remainingStarToNextLevel = 300 - pUserTotalStar;
            percentageCompletion = 1 - ((double)remainingStarToNextLevel / 200);
        }
        return Tuple.Create(remainingStarToNextLevel, percentageCompletion);
    }

    public async Task DownloadDefaultPackagesAsync(IProgress<double> progress)
    {
        ProgressUtils progressComputeResult = new ProgressUtils();
        var myPackageItem = new List<Services.Data.Models.MyPackage>();
        if(myPackageItem.Count == 0)
        {
            //---- compute progress download data from one function to another
            progressComputeResult.progress = progress;
            progressComputeResult.maxProgressCompute = 0.4;
            await RefreshStoreData(progressComputeResult, null);
        }
        myPackageItem = _myPackagesData.LoadPackages().ToList();
        // remove all packages, add on default packages
        myPackageItem.Clear();

        foreach (var packagesStoreId in Settings.DefaultPackageStoreIds.Split(','))
        {
            myPackageItem.Add(new Services.Data.Models.MyPackage()
            {
                Id = int.Parse(packagesStoreId)
            });
        }
        //---- compute progress download data from one function to another
        progressComputeResult.progress = progress;
        progressComputeResult.multiplierOfProgressComputeValue = 0.4;
        progressComputeResult.configMaxProgressCompute = 0.6;

        // Each default package is downloaded into my packages in turn.
        var clonedCount = 0;
        foreach (var myPackage in myPackageItem)
        {
            await DownloadPackage(new PackageItemViewModel(_packagesData.LoadPackage(myPackage.Id), DownloadState.NotDownloaded, false));
            progressComputeResult.Report((double)++clonedCount / myPackageItem.Count);
        }
    }

    public async Task BindWechat()
    {
        if (EvroTro.Helpers.Settings.CurrentPageName == "LearnLanguagePopupPage")
        {
            MessagingCenter.Send<PageModelBase, bool>(this, "LearnLanguage", false);
        }

        // WeChat sign-in answers through AppConstants.WeChatAccessCode, which WechatLogin reads.
        _weixin.Login();
        await WechatLogin();
    }

    public async Task ShowAgreementPopupPage(string typeOfAgreement, bool firstLaunchAgreement, bool isShowBindaccountAgreement)
    {
	    await PopupNavigation.Instance.PushAsync((PopupPage)FreshPageModelResolver.ResolvePageModel<AgreementPopupBasePageModel>(
		    AgreementPopupBasePageModel.CreateAgreementPopupNavigationParameters(typeOfAgreement, firstLaunchAgreement, isShowBindaccountAgreement)));
    }

    /// <summary>
    /// Shows the message box page.
    /// </summary>
    /// <returns>The message box page.</returns>
    public async Task<bool> ShowMessageBoxPage(string message)
	{
		var popupPage = (PopupPage)FreshPageModelResolver.ResolvePageModel<MessageBoxPageModel>(message);
		await PopupNavigation.Instance.PushAsync(popupPage);
		return await (popupPage.GetModel() as MessageBoxPageModel).taskCompletion.Task;
	}

    public async Task<bool> ShowMessageBox2Page(string message)
	{
		var popupPage = (PopupPage)FreshPageModelResolver.ResolvePageModel<MessageBoxPageModel2>(message);
		await PopupNavigation.Instance.PushAsync(popupPage);
		return await (popupPage.GetModel() as MessageBoxPageModel2).taskCompletion.Task;
	}

    public async Task StartBackgroundMusic()
    {
        _voiceSpeaker.Volume = 1;
    }

        public async Task StopBackgroundMusic()
    {
        _voiceSpeaker.Volume = 0;
    }

    public async Task ChangeVolumeBackgroundMusic(double volume)
    {
        _voiceSpeaker.Volume = volume;
    }
    public virtual void Dispose()
    {
        Disposables.Dispose();
    }
}


#pragma warning restore 1591
}
