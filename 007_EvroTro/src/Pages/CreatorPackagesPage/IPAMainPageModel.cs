/*
 * Builds the list of active IPA language levels for the selected learning language and exposes it
 * to the view through a reactive property, along with a command that navigates to a level's
 * packages. The constructor wires the command to NavigateToLanguagePackages and fills the list
 * right away. Init later records the home page tab the page was opened from, which is passed in as
 * an IPAMainPageInitParameters built by CreateInitParameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using EvroTro.Helpers;
using EvroTro.InAppPurchase;
using EvroTro.Pages.HomePage;
using EvroTro.Services.Data.Models;
using EvroTro.Enums;
using EvroTro.ViewModels;
using FreshMvvm;

namespace EvroTro.Pages.CreatorPackagesPage
{
    /// <summary>
    /// Carries the home page tab into Init as the page's init data.
    /// </summary>
    public class IPAMainPageInitParameters
    {
        public readonly HomePage2Tab HomePageTab;

        public IPAMainPageInitParameters(HomePage2Tab homePageTab)
        {
            HomePageTab = homePageTab;
        }
    }

    public partial class IPAMainPageModel : PageModelBase
    {
        HomePage2Tab homePage2Tab;
        readonly ReactiveProperty<IEnumerable<LanguageLevelPackageViewModel>> languageLevelPackageItem = new ReactiveProperty<IEnumerable<LanguageLevelPackageViewModel>>();
        readonly AsyncReactiveCommand<LanguageLevelPackageViewModel> navigateToLanguagePackagesCommand = new AsyncReactiveCommand<LanguageLevelPackageViewModel>();

        public IPAMainPageModel(IInAppPurchase inAppPurchase)
        {
            NavigateToLanguagePackagesCommand
                              .Subscribe(NavigateToLanguagePackages)
                              .AddTo(Disposables);

            // DisplayMainLevelList contains no await, so the list is filled before the constructor
            // returns.
            DisplayMainLevelList();
        }

        public ReactiveProperty<IEnumerable<LanguageLevelPackageViewModel>> LanguageLevelPackageItem => languageLevelPackageItem;

        public AsyncReactiveCommand<LanguageLevelPackageViewModel> NavigateToLanguagePackagesCommand => navigateToLanguagePackagesCommand;

        public override void Init(object initData)
        {
            base.Init(initData);

            // Any other init data, including null, leaves homePage2Tab unchanged, which is the
            // default value on first Init.
            var initParameters = initData as IPAMainPageInitParameters;
            if (initParameters != null)
            {
                homePage2Tab = initParameters.HomePageTab;
            }
        }

        public static IPAMainPageInitParameters CreateInitParameters(HomePage2Tab homePageTab)
        {
            return new IPAMainPageInitParameters(homePageTab);
        }

        public async Task DisplayMainLevelList()
        {
            try
            {
                // This query is deferred, so the level filter only runs when ToList below
                // enumerates the Select.
                var languageLevelList = LiteDBStaticData.LanguageLevelsIPAList.Where(e => e.isActive && e.LanguageId == Settings.SelectedLearningLanguageId);
                // ToList fixes the package list once, because
                // WordCountSelectedLearningLanguageFilter reads it again for every WordStarCount.
                selectedLearningLanguagePackagesList = _packagesData.LoadPackages().Where(e => e.LanguageId == Settings.SelectedLearningLanguageId && e.IsIPA).ToList();
                // wordCount stays a lazy query, so each view model that enumerates it re-runs the
                // filter.
                var wordCount = _packagesData.LoadWordStarCount().Where(WordCountSelectedLearningLanguageFilter);
                var temp = languageLevelList.Select(e => new LanguageLevelPackageViewModel(e, selectedLearningLanguagePackagesList, wordCount, Settings.ShowHomepageTutorial)).ToList();

                LanguageLevelPackageItem.Value  = temp;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        bool WordCountSelectedLearningLanguageFilter(WordStarCount e)
        {
            // The Id projection is rebuilt on each call. Filtering 50 counts against 10 packages
            // therefore takes up to 500 comparisons.
            return (from p in selectedLearningLanguagePackagesList select p.Id).Contains(e.PackageId);
        }
    }
}
