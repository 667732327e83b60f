/*
 * Shows the packages of one level in the current learning language and handles a tap on a package,
 * either opening it or downloading it first. Init stores the level and tab from the navigation
 * parameters, so it has to run before the view appears; otherwise the level stays 0. Each time the
 * view appears, the list is rebuilt on a background task by SetIPAPackages. A tap on a downloaded
 * package opens the learning page or the game page, depending on the stored tab. A tap on any
 * other package downloads it, with the animation flags raised, and then rebuilds the list.
 */
namespace EvroTro.Pages.CreatorPackagesPage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;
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

    public class IPAPackagePageModel : PageModelBase
    {
        private readonly AsyncReactiveCommand<Package> navigateToGamePageWithPackageCommand = new AsyncReactiveCommand<Package>();
        private readonly AsyncReactiveCommand<Package> navigateToPackageDetailsCommand = new AsyncReactiveCommand<Package>();
        private readonly IEvroTroApi evroTroApi;
        private readonly IPackagesData packagesData;
        private readonly ReactiveProperty<IEnumerable<PackageSamanthaItemViewModel>> iPAPackageItem = new ReactiveProperty<IEnumerable<PackageSamanthaItemViewModel>>();
        /// <summary>
        /// DistinctUntilChanged skips notifications when the same value is written again, and
        /// RaiseLatestValueOnSubscribe hands the current value to each new subscriber, such as a
        /// binding made after the flag was set.
        /// </summary>
        private readonly ReactiveProperty<bool> isDownloading = new ReactiveProperty<bool>(false, mode: ReactivePropertyMode.RaiseLatestValueOnSubscribe | ReactivePropertyMode.DistinctUntilChanged);
        private readonly ReactiveProperty<bool> playLottieDownloadPackage = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> lottieDownloadPackageVisible = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> isEmpty = new ReactiveProperty<bool>(false);
        private int selectedLevel;
        private HomePage2Tab homePage2Tab;

        public IPAPackagePageModel(IEvroTroApi evroTroApi, IPackagesData packagesData)
        {
            this.evroTroApi = evroTroApi;
            this.packagesData = packagesData;
            this.NavigateToGamePageWithPackageCommand.Subscribe(this.NavigateToGamePageWithPackage).AddTo(this.Disposables);
            // The lambda reads homePage2Tab when the command runs, not when it is subscribed, so
            // it picks up the tab that Init stored.
            this.NavigateToPackageDetailsCommand.Subscribe(async (resultPackage) => await this.NavigateToPackageDetails(resultPackage, this.homePage2Tab)).AddTo(this.Disposables);
        }

        public AsyncReactiveCommand<Package> NavigateToGamePageWithPackageCommand => this.navigateToGamePageWithPackageCommand;

        public AsyncReactiveCommand<Package> NavigateToPackageDetailsCommand => this.navigateToPackageDetailsCommand;

        public ReactiveProperty<IEnumerable<PackageSamanthaItemViewModel>> IPAPackageItem => this.iPAPackageItem;

        public ReactiveProperty<bool> IsDownloading => this.isDownloading;

        public ReactiveProperty<bool> isPlayLottieDownloadPackage => this.playLottieDownloadPackage;

        public ReactiveProperty<bool> isLottieDownloadPackageVisible => this.lottieDownloadPackageVisible;

        /// <summary>
        /// True when the level has no packages in the selected language.
        /// </summary>
        public ReactiveProperty<bool> IsEmpty => this.isEmpty;

        public override void Init(object initData)
        {
            base.Init(initData);

            // For any other kind of initData, selectedLevel keeps its default of 0 and
            // homePage2Tab keeps its default value.
            if (initData is IPAPackagesPageInitParameters iPAPackagesPageInitParameters)
            {
                this.selectedLevel = iPAPackagesPageInitParameters.Level;
                this.homePage2Tab = iPAPackagesPageInitParameters.HomePageTab;
            }
        }

        /// <summary>
        ///  Called when the view is appearing.
        /// </summary>
        /// <param name="sender"> The view.</param>
        /// <param name="e">event args.</param>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // The returned task is not awaited, so appearing does not wait for the list to load.
            this.InitializeAsyncIPA();
        }

        /// <summary>
        ///  Called when the view is disappearing.
        /// </summary>
        /// <param name="sender"> The view.</param>
        /// <param name="e">event args.</param>
        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
        }

        private async Task InitializeAsyncIPA()
        {
            // Runs SetIPAPackages on a thread-pool thread, so the ReactiveProperty values are set
            // from that thread.
            await Task.Run(this.SetIPAPackages);
        }

        private async Task NavigateToGamePageWithPackage(Package package)
        {
            try
            {
                this.PlayBubbleSoundEffect();
                this._userData.LoadProfile();
                // A package whose Words is null goes down the download branch even when it is
                // marked as downloaded.
                if (package.Downloaded && package.Words != null)
                {
                    if (this.homePage2Tab == HomePage2Tab.IPA_Main || this.homePage2Tab == HomePage2Tab.Main_Compact)
                    {
                        // Opens at the word with the lowest DialogSequence. If Words is empty,
                        // FirstOrDefault yields the default Id instead.
                        var firstWordId = package.Words.OrderBy(e => e.DialogSequence).Select(e => e.Id).FirstOrDefault();
                        await this.CoreMethods.PushPageModel<LearnPageModel>(LearnPageModel.CreateNavigationParameters(package.Id, firstWordId));
                    }
                    else
                    {
                        await this.CoreMethods.PushPageModel<MainGamePageModel4>(MainGamePageModel4.CreateNavigationParameters(package.Id, package.Words.OrderBy(e => e.DialogSequence).Select(e => e.Id).FirstOrDefault()));
                    }
                }
                else
                {
                    // Without connectivity, this method sets no state and does not navigate.
                    if (await Common.ConnectivityHandler())
                    {
                        this.IsDownloading.Value = true;
                        this.isLottieDownloadPackageVisible.Value = true;
                        this.isPlayLottieDownloadPackage.Value = true;

                        // The package is wrapped as NotDownloaded, because this branch is reached
                        // only for packages that still need content.
                        var isSuccess = await this.SaveStorePackagesDetails(new PackageItemViewModel(package, DownloadState.NotDownloaded, false));

                        this.IsDownloading.Value = false;
                        this.isLottieDownloadPackageVisible.Value = false;
                        this.isPlayLottieDownloadPackage.Value = false;

                        if (isSuccess)
                        {
                            // Rebuilds the list so the new download state shows. The rebuild is
                            // not awaited, so the message box can appear before the list updates.
                            this.InitializeAsyncIPA();
                            await this.ShowMessageBoxPage(AppResources.msgDownloadComplete);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void SetIPAPackages()
        {
            // The star counts are loaded once and the same value is passed to every item.
            var couterWord = this.packagesData.LoadWordStarCount();
            // Keeps only packages of the selected level and language, ordered by Level and then
            // PackagesSequence. Packages without words get a null image.
            var ipaPackages = (from package in this.packagesData.LoadPackages()
                               where this.IsMatchLevel(package)
                               orderby package.Level, package.PackagesSequence
                               select new PackageSamanthaItemViewModel(package, couterWord, this.homePage2Tab, package.Words == null ? null : this.GetLevelPackageImagesource(package))).ToList();

            // Overwrites each item's PackagesSequence with its 1-based position in the list. For
            // example, stored sequences 4, 7 and 9 become 1, 2 and 3. The image was already chosen
            // from the stored sequence, before this renumbering.
            var styleIndex = 1;
            foreach (var item in ipaPackages)
            {
                styleIndex = ipaPackages.IndexOf(item) + 1;
                item.PackagesSequence.Value = styleIndex;
            }

            this.IPAPackageItem.Value = ipaPackages;
            // The page shows its empty state when no package passed the level and language filter.
            this.IsEmpty.Value = !ipaPackages.Any();
        }

        private ImageSource GetLevelPackageImagesource(Package package)
        {
            var imageSource = string.Empty;
            var longImageSource = string.Empty;

            // For Thai, the image comes from the word whose DialogSequence equals PackagesSequence
            // mod 4. For example, sequence 6 picks DialogSequence 2, and sequence 8 picks 0.
            if (currentSelectedLearningLanguage == EnumLanguage.Thai)
            {
                int styleIndex = (int)package.PackagesSequence % 4;

                imageSource = package.Words.Where(e => e.DialogSequence == styleIndex).Select(e => e.UploadImagePath).FirstOrDefault();
                longImageSource = package.Words.Where(e => e.DialogSequence == styleIndex).Select(e => e.DefaultImagePath).FirstOrDefault();
            }
            else if (currentSelectedLearningLanguage == EnumLanguage.english)
            {
                imageSource = package.Words.OrderBy(e => e.DialogSequence).Select(e => e.UploadImagePath).FirstOrDefault();
                longImageSource = package.Words.OrderBy(e => e.DialogSequence).Select(e => e.DefaultImagePath).FirstOrDefault();
            }

            // An uploaded image is preferred and loaded as jpg. Otherwise the default image path
            // is loaded as png, even when that path is empty.
            if (!string.IsNullOrEmpty(imageSource))
            {
                return this.GetImageSource(imageSource, StoredFileTypesExtention.jpg.ToString());
            }
            else
            {
                return this.GetImageSource(longImageSource, StoredFileTypesExtention.png.ToString());
            }
        }

        /// <summary>
        /// A package matches only when its level equals selectedLevel and its LanguageId equals
        /// Settings.SelectedLearningLanguageId.
        /// </summary>
        private bool IsMatchLevel(Package arg1)
        {
            if (arg1.Level == this.selectedLevel)
            {
                return arg1.LanguageId == Settings.SelectedLearningLanguageId;
            }

            return false;
        }

        /// <summary>
        /// Builds the parameter object that Init reads, so callers can pass the level and tab when
        /// they navigate here.
        /// </summary>
        public static IPAPackagesPageInitParameters CreateIPAPackagesInitParameters(int level, HomePage2Tab homePageTab)
        {
            return new IPAPackagesPageInitParameters(level, homePageTab);
        }
    }
}
