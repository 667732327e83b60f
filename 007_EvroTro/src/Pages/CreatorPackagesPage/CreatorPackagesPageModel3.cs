/*
 * Lists the packages of one level in the selected learning language and opens a chosen package in
 * a learn or game page, downloading it first when needed. Init stores the level and home tab from
 * its parameters; each time the view appears the list is rebuilt on a background task from stored
 * packages and word star counts. The game command opens a downloaded package that has words
 * directly. Otherwise it checks connectivity, raises the download flags while saving, then reloads
 * the list and shows a message on success. Init should run before the view appears, because
 * LoadPackages filters by the stored level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages.GamePage;
using EvroTro.Pages.HomePage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.ViewModels;
using FreshMvvm;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Xamarin.Forms;

namespace EvroTro.Pages.CreatorPackagesPage
{
    public class CreatorPackagesPageModel3 : PageModelBase
    {
        private readonly IEvroTroApi _evroTroApi;
        private readonly IPackagesData _packagesData;
        private readonly IUserData _userData;
        /// <summary>
        /// Set only in Init, so it stays 0 when the init data is not
        /// CreatorPackagesPageInitParameters.
        /// </summary>
        private int _level;
        /// <summary>
        /// Chooses between the learn and game pages and is passed on to details navigation and to
        /// each item view model.
        /// </summary>
        private HomePage2Tab _homePageTab;

        public CreatorPackagesPageModel3(IEvroTroApi evroTroApi, IPackagesData packagesData, IUserData userData)
        {
            _evroTroApi = evroTroApi;
            _packagesData = packagesData;
            _userData = userData;
            // Both subscriptions join Disposables, so they are released together with the page
            // model.
            NavigateToGamePageWithPackageCommand.Subscribe(NavigateToGamePageWithPackage).AddTo(Disposables);
            NavigateToPackageDetailsCommand
                .Subscribe(async e => { await NavigateToPackageDetails(e, _homePageTab); }).AddTo(Disposables);
        }

        public ReactiveProperty<IEnumerable<PackageSamanthaItemViewModel>> SamanthaPackageItemV2 { get; } =
            new ReactiveProperty<IEnumerable<PackageSamanthaItemViewModel>>();

        public ReactiveProperty<bool> IsLoading { get; } = new ReactiveProperty<bool>(false);
        /// <summary>
        /// True when the level has no packages in the selected language.
        /// </summary>
        public ReactiveProperty<bool> IsEmpty { get; } = new ReactiveProperty<bool>(false);
        public AsyncReactiveCommand<Package> NavigateToGamePageWithPackageCommand { get; } = new AsyncReactiveCommand<Package>();
        public AsyncReactiveCommand<Package> NavigateToPackageDetailsCommand { get; } = new AsyncReactiveCommand<Package>();
        /// <summary>
        /// This flag and the next are raised and cleared together around a download to drive its
        /// animation.
        /// </summary>
        public ReactiveProperty<bool> isPlayLottieDownloadPackage { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> isLottieDownloadPackageVisible { get; } = new ReactiveProperty<bool>();


        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is CreatorPackagesPageInitParameters parameters)
            {
                _level = parameters.Level;
                _homePageTab = parameters.HomePageTab;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Not awaited: the appearing handler returns while the list loads on the thread pool.
            LoadPackagesAsync();
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
        }

        private async Task LoadPackagesAsync()
        {
            // Runs the synchronous data load off the UI thread.
            await Task.Run(LoadPackages);
        }

        private async Task NavigateToGamePageWithPackage(Package package)
        {
            PlayBubbleSoundEffect();
            _userData.LoadProfile();
            if (package.Downloaded)
            {
                if (package.Words != null)
                {
                    // Both pages start at the Id of the word with the lowest DialogSequence; with
                    // sequences 3, 1, 2 that is the word at 1, and an empty word list gives the
                    // default Id 0.
                    if (_homePageTab == HomePage2Tab.Practice)
                        await CoreMethods.PushPageModel<LearnPageModel>(
                            LearnPageModel.CreateNavigationParameters(package.Id,
                                package.Words.OrderBy(e => e.DialogSequence)
                                    .Select(e => e.Id).FirstOrDefault()), false);
                    else
                        await CoreMethods.PushPageModel<MainGamePageModel4>(
                            MainGamePageModel4.CreateNavigationParameters(package.Id,
                                package.Words.OrderBy(e => e.DialogSequence).Select(e => e.Id)
                                    .FirstOrDefault()), false);
                    // Returns only for a downloaded package with words; a downloaded package with
                    // null Words falls through to the download path.
                    return;
                }
            }

            var connection = await Common.ConnectivityHandler();
            // When offline the method returns before any loading flag is set.
            if (connection.Equals(false))
                return;
            IsLoading.Value = true;
            isLottieDownloadPackageVisible.Value = true;
            isPlayLottieDownloadPackage.Value = true;
            // The package is wrapped as a not-downloaded item for the save helper, whose result
            // tells whether the download succeeded.
            var downloaded =
                await SaveStorePackagesDetails(new PackageItemViewModel(package, DownloadState.NotDownloaded,
                    false));
            IsLoading.Value = false;
            isLottieDownloadPackageVisible.Value = false;
            isPlayLottieDownloadPackage.Value = false;
            if (downloaded)
            {
                // Reloading makes the list show the package's new downloaded state.
                LoadPackagesAsync();
                await ShowMessageBoxPage(AppResources.msgDownloadComplete);
            }
        }

        public static CreatorPackagesPageInitParameters CreateInitParameters(int level, HomePage2Tab homePageTab)
        {
            return new CreatorPackagesPageInitParameters(level, homePageTab);
        }

        private ImageSource GetWordImage(Package package)
        {
            // Prefers the first word's uploaded image as jpg and falls back to its default image
            // as png; callers pass only packages whose Words is not null.
            var imageName = package.Words
                .OrderBy(e => e.DialogSequence)
                .Select(e => e.UploadImagePath)
                .FirstOrDefault();
            if (!string.IsNullOrEmpty(imageName))
            {
                return GetImageSource(imageName, StoredFileTypesExtention.jpg.ToString());
            }
            else
            {
                var defaultImage = package.Words
                    .OrderBy(e => e.DialogSequence)
                    .Select(e => e.DefaultImagePath)
                    .FirstOrDefault();
                return GetImageSource(defaultImage, StoredFileTypesExtention.png.ToString());
            }
        }

        private void LoadPackages()
        {
            var packages = _packagesData.LoadPackages();
            // Star counts are filtered to the same level and handed to every item.
            var wordStarCounts = _packagesData.LoadWordStarCount()
                .Where(e => e.Level == _level);
            var samantha = packages
                .Where(e => e.LanguageId == Settings.SelectedLearningLanguageId)
                .Where(e => e.Level == _level)
                .OrderBy(e => e.PackagesSequence)
                .Select(e => new PackageSamanthaItemViewModel(e, wordStarCounts, _homePageTab, e.Words == null ? null : GetWordImage(e)))
                .ToList();
            SamanthaPackageItemV2.Value = samantha;
            // True when no package matches both the language and the level.
            IsEmpty.Value = !samantha.Any();
        }
    }
}
