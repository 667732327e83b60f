/*
 * Fills the home page with content and handles taps on it, as one part of a partial page model.
 * LoadContentPage builds one view model per filtered language level, from the selected learning
 * language's packages and from the word star counts that have at least one star. ComfirmedLanguage
 * switches the learning language, clears the cached package list, and reloads through
 * LoadContentPage on a background task behind a loading dialog. LoadVideoLibrarySection splits the
 * English video list into category sections and shows each section only when it has items. Tapping
 * a package opens either the IPA page or the package detail page, and the agreement and purchase
 * popups are opened from here too.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Helpers;
using EvroTro.Pages.CreatorPackagesPage;
using EvroTro.Pages.PurchasePage;
using EvroTro.Services.Data.Models;
using EvroTro.ViewModels;
using FreshMvvm;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using UserDialogs = Acr.UserDialogs.UserDialogs;

namespace EvroTro.Pages.HomePage
{
    public partial class HomePageModel3 : PageModelBase
    {
        /// <summary>
        /// Event handler that shows the privacy policy text in the agreement popup, passing true as
        /// the last flag where the terms handler passes false.
        /// </summary>
        async void PrivacyInvokeButtonClickEventPopUp(object sender, EventArgs e)
        {
            await ShowAgreementPopupPage(AppConstants.PrivacyPolicyText,false,true);
        }

        async void TermsInvokeButtonClickEventPopUp(object sender, EventArgs e)
        {
            await ShowAgreementPopupPage(AppConstants.TermOfServieText, false, false);
        }

        public async Task LoadContentPage()
        {
            try
            {
                // Runs before the view models are built, because each one receives
                // selectedLearningLanguagePackagesList; after a language change that list is null
                // until this call refills it.
                LoadSelectedLearningLanguagePackages();
                // Where is lazy, so HasData runs again on each enumeration of wordStarCounts
                // rather than once here.
                var wordStarCounts = _packagesData.LoadWordStarCount().Where(HasData);
                // Every view model shares the same package list, star counts and tutorial flag
                // read at this moment; ToList fixes the set of items stored in the Value.
                LanguageLevelPackageItem.Value = FilteredLanguageLevelsList().Select(x => new LanguageLevelPackageViewModel(x, selectedLearningLanguagePackagesList, wordStarCounts, Settings.ShowHomepageTutorial)).ToList();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// A star count has data once the word has earned at least one star.
        /// </summary>
        private static bool HasData(WordStarCount wordStarCount) => wordStarCount.StarCount != StarCount.None;

        private async Task OnPagePackageTapped(LanguageLevelPackageViewModel model)
        {
            // IPA packages open the IPA main page for the tab shown now; every other package goes
            // to the detail page with the tapped model.
            if(model.IsIPA.Value)
            {
                await CoreMethods.PushPageModel<IPAMainPageModel>(IPAMainPageModel.CreateInitParameters(CurrentPresentedTab.Value));
            }
            else
            {
                await GoToPackagesDetailPage(model);
            }
        }

        public async Task ComfirmedLanguage(EnumLanguage newLanguage)
        {
            try
            {
                // Choosing the current language returns early, with no loading dialog, no settings
                // write and no reload.
                if (newLanguage == currentSelectedLearningLanguage) return;
                // The using block closes the loading dialog once the background work finishes or
                // throws.
                using (UserDialogs.Instance.Loading(AppResources.Loading))
                {
                    // The language change and the reload run on a thread-pool thread, so
                    // LanguageLevelPackageItem.Value is assigned from that thread.
                    await Task.Run(async () =>
                        {
                            // Must run before LoadContentPage, because it nulls the cached list so
                            // the load picks up the packages of newLanguage.
                            OnLearningLangaugeChanged(newLanguage);

                            await LoadContentPage();
                        }
                    );
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Stores the new learning language and its flags, and drops the cached packages of the old
        /// one, so the next load reads the new language.
        /// </summary>
        private void OnLearningLangaugeChanged(EnumLanguage newLanguage)
        {
            Settings.SelectedLearningLanguageId = (int)newLanguage;
            currentSelectedLearningLanguage = newLanguage;
            IsEnglishLearningLanguageSelected.Value = newLanguage == EnumLanguage.english;
            IsChineseLearningLanguageSelected.Value = newLanguage == EnumLanguage.chinese;
            selectedLearningLanguagePackagesList = null;
        }

        public async Task LoadVideoLibrarySection()
        {
            try
            {
                // Only English videos are taken, whatever the learning language is; each category
                // below filters this same sequence.
                VideoLibraryDataItem.Value = LiteDBStaticData.VideoLibraryList.Where(e => e.LanguageId == EnumLanguage.english);
                // Where returns a sequence rather than null, so the category steps run whenever
                // VideoLibraryList could be read.
                if (VideoLibraryDataItem.Value != null )
                {
                    // Each section pairs a lazy filter with a flag that is true only when the
                    // filter yields at least one item. Count enumerates the filter here, and
                    // binding enumerates it again. For example, with no English phonics video the
                    // count is 0 and the phonics section stays hidden.
                    VideoLibraryPhonicsDataItem.Value = VideoLibraryDataItem.Value.Where(e => e.CategoryId == EnumVideoLibraryCategory.Phonics);
                    IsSectionVideoPhonicsVisible.Value = VideoLibraryPhonicsDataItem.Value.Count() > 0;

                    VideoLibraryNumbersDataItem.Value = VideoLibraryDataItem.Value.Where(e => e.CategoryId == EnumVideoLibraryCategory.Numbers);
                    IsSectionVideoNumbersVisible.Value = VideoLibraryNumbersDataItem.Value.Count() > 0;


                    VideoLibraryAlphabetDataItem.Value = VideoLibraryDataItem.Value.Where(e => e.CategoryId == EnumVideoLibraryCategory.Alphabet);
                    IsSectionVideoAlphabetVisible.Value = VideoLibraryAlphabetDataItem.Value.Count() > 0;

                    VideoLibraryPinyinDataItem.Value = VideoLibraryDataItem.Value.Where(e => e.CategoryId == EnumVideoLibraryCategory.Pinyin);
                    IsSectionVideoPinyinVisible.Value = VideoLibraryPinyinDataItem.Value.Count() > 0;

                    VideoLibrarySongDataItem.Value = VideoLibraryDataItem.Value.Where(e => e.CategoryId == EnumVideoLibraryCategory.Song);
                    IsSectionVideoSongVisible.Value = VideoLibrarySongDataItem.Value.Count() > 0;

                    VideoLibraryRoadSafetyDataItem.Value = VideoLibraryDataItem.Value.Where(e => e.CategoryId == EnumVideoLibraryCategory.RoadSafety);
                    IsSectionVideoRoadSafetyVisible.Value = VideoLibraryRoadSafetyDataItem.Value.Count() > 0;

                    VideoLibraryAlphaBlockDataItem.Value = VideoLibraryDataItem.Value.Where(e => e.CategoryId == EnumVideoLibraryCategory.AlphaBlocks);
                    IsSectionVideoAlphaBlocksVisible.Value = VideoLibraryAlphaBlockDataItem.Value.Count() > 0;

                    VideoLibraryCocoMelonDataItem.Value = VideoLibraryDataItem.Value.Where(e => e.CategoryId == EnumVideoLibraryCategory.CocoMelon);
                    IsSectionVideoCocoMelonVisible.Value = VideoLibraryCocoMelonDataItem.Value.Count() > 0;

                    VideoLibraryPinkFongDataItem.Value = VideoLibraryDataItem.Value.Where(e => e.CategoryId == EnumVideoLibraryCategory.PinkFong);
                    IsSectionVideoPinkFongVisible.Value = VideoLibraryPinkFongDataItem.Value.Count() > 0;

                    VideoLibraryBabyBusDataItem.Value = VideoLibraryDataItem.Value.Where(e => e.CategoryId == EnumVideoLibraryCategory.BabyBus);
                    IsSectionVideoBabyBusVisible.Value = VideoLibraryBabyBusDataItem.Value.Count() > 0;

                    VideoLibraryBedTimeStoryDataItem.Value = VideoLibraryDataItem.Value.Where(e => e.CategoryId == EnumVideoLibraryCategory.BedTimeStory);
                    IsSectionVideoBedTimeStoryVisible.Value = VideoLibraryBedTimeStoryDataItem.Value.Count() > 0;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private async Task DisplayPurchasePopup()
        {
            // The sound plays before the page is resolved, so it is heard even if the popup fails
            // to open.
            PlayBubbleSoundEffect();
            // The resolved page is cast to PopupPage because PopupNavigation only accepts popups;
            // the cast throws if the page is any other kind.
            var purchasePage = (PopupPage)FreshPageModelResolver.ResolvePageModel<PurchasePageModel>();
            await PopupNavigation.Instance.PushAsync(purchasePage, true);
        }

        private async Task OpenMainLevelList()
        {
            // Only forwards to DisplayMainLevelList and awaits it.
            await DisplayMainLevelList();
        }
    }
}
