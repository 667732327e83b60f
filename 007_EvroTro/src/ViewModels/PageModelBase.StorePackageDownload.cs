using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using FreshMvvm;
using FFImageLoading.Forms;
using EvroTro.Helpers;
using EvroTro.Pages.PackageDetailsPages;
using System.Collections;
using EvroTro.Enums;
using System.Net.Http;
using Xamarin.Forms;
using EvroTro.Services.Data;
using EvroTro.Services.VoiceSpeaker;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using Plugin.SimpleAudioPlayer;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PackagesCreator = EvroTro.Services.Data.Models.PackagesCreator;

namespace EvroTro.ViewModels
{
    public abstract partial class PageModelBase : FreshBasePageModel, IDisposable
    {
#if EVROTRO_OTHER_VERSION
        /// <summary>
        /// Falls back to loading creators when none are given, saves the packages with their words
        /// and then the creators, and opens the details page only when the try block finishes
        /// without returning early.
        /// </summary>
        protected async Task DownloadStorePackage(IEnumerable<PackagesCreator> creatorsList, IEnumerable<Package> availablePackages, Package package)
        {
            // Connection Check.
            if (!(await Common.ConnectivityHandler()))
            {
                return; // don't have internet connection.
            }

            // Declared outside the try so the finally block can close the dialog on every exit
            // path, including an early return or an exception.
            IProgressDialog loading = null;

            try
            {
                loading = UserDialogs.Instance.Loading(AppResources.Loading, null, null, true);

                // load packages creators list.
                if (creatorsList == null || !creatorsList.Any())
                {
                    creatorsList = await LoadCreators();
                }

                var storePackageWordsResponse = new EvroTroApiResponse<IEnumerable<EvroTro.Services.Network.Models.PackageWord>>();

                // Up to three attempts are made, and only an HttpRequestException triggers a
                // retry.
                await Common.RetryOnExceptionAsync<HttpRequestException>
                     (3, _retryDelay, async () => storePackageWordsResponse = await _packageWordsApi.GetPackageWords());

                var validationResult = await Common.ApiErrorHandler(storePackageWordsResponse);

                // An invalid token ends the session and skips saving and navigation.
                if (validationResult.Equals(ApiErrorCode.TokenInvalid))
                {
                    await LogOut();
                    return;
                }

                if (validationResult.Equals(ApiErrorCode.ApiNull))
                {
                    return;
                }

                // Words are grouped by GroupId so each package's list is found by its PackageId; a
                // failed or empty response yields an empty map, which leaves no entry for any
                // package.
                var PackageWordsForAllPackages = storePackageWordsResponse.Success && storePackageWordsResponse.Data != null
                                                  ? storePackageWordsResponse.Data.GroupBy(e => e.GroupId).ToDictionary(e => e.Key, e => e.Select(word => (EvroTro.Services.Data.Models.PackageWord)word))
                                                  : new Dictionary<int, IEnumerable<EvroTro.Services.Data.Models.PackageWord>>();

                // configure available packages.
                // To avoid the loading Loop.
                availablePackages = availablePackages.Select(e => new MyPackage
                {
                    PackageId = e.PackageId,
                    PackageCreatorId = (int)e.PackageCreatorId,
                    PackageStatusId = int.Parse(e.Status),
                    PackageLevel = e.PackageLevel,
                    NumberOfDownloads = int.Parse(e.NumberOfDownloads.ToString()),
                    ItemTags = e.ItemTags,
                    LanguageId = e.LanguageId,
                    PackageImageUrl = e.PackageImageUrl,
                    SourcesImageUrl = e.SourcesImageUrl,
                    SourcesLanguageId = e.SourcesLanguageId,
                    SourcesUrl = e.SourcesUrl,
                    WordsNumber = e.WordsNumber,
                    CreatedAt = e.CreatedAt,
                    DetectedCreator = e.DetectedCreator,
                    Words = PackageWordsForAllPackages.TryGetValue(e.PackageId, out var packageWords)
                            ? packageWords
                            : Enumerable.Empty<EvroTro.Services.Data.Models.PackageWord>()
                });

                // save packages.
                _packagesData.SavePackages(availablePackages);

                // Each creator gets the list of packages whose PackageCreatorId matches its
                // CreatorId; a creator with no packages gets an empty list.
                foreach (var creatorItem in creatorsList)
                {
                    creatorItem.Packages = availablePackages.Where(availablePackage => availablePackage.PackageCreatorId.Equals(creatorItem.CreatorId)).ToList();
                }

                // Creators are saved after their Packages lists are filled, so the stored creators
                // carry those lists.
                _packagesCreatorsData.SaveCreators(creatorsList);
            }
            finally
            {
                if (loading != null)
                {
                    loading.Dispose();
                    loading = null;
                }
            }

            // This runs after the finally block, so the loading dialog is already closed when the
            // page opens.
            await CoreMethods.PushPageModel<MyPackageDetailsPageModel2>(package, false);
        }
#endif
        /// <summary>
        /// async void, because it serves as a tap handler; an exception here is not returned to any
        /// caller.
        /// </summary>
        protected async void BubbleImageTapped(CachedImage cachedImage)
        {
            // tap animation.
            await Task.WhenAll(
                cachedImage.FadeTo(0.5, 100)
            );

            // The sound starts and the page pops while the image is still faded, and the image
            // fades back in only after the pop finishes.
            PlayBubbleSoundEffect();
            await CoreMethods.PopPageModel(false, true);
            await Task.WhenAll(
                cachedImage.FadeTo(1, 100)
            );
        }

        protected async Task LearningLanguageSelected(LanguageIdAndLevelModel selectedLanguage)
        {
            if (!(await Common.ConnectivityHandler()))
            {
                return; // don't have internet connection.
            }

            IProgressDialog loading = null;

            try
            {
                loading = UserDialogs.Instance.Loading(AppResources.msgUpdating, null, null, true);
                var storePackagesResponse = await _evroTroApi.GetStorePackagesByLanguageIdAndPackageLevel(selectedLanguage);

                // A null Data makes this comparison false, so a null list falls through to the
                // error check instead of the no-packages message.
                if (storePackagesResponse.Data?.Any() == false)
                {
                    // The no-packages message is posted to the main thread.
                    Device.BeginInvokeOnMainThread(async () => await ShowMessageBoxPage(AppResources.packagenotfound));
                    return;
                }

                var validationResult = await Common.ApiErrorHandler(storePackagesResponse);

                if (validationResult.Equals(ApiErrorCode.TokenInvalid))
                {
                    await LogOut();
                    return;
                }

                if (validationResult.Equals(ApiErrorCode.ApiNull))
                {
                    return;
                }


                await SaveStorePackages(storePackagesResponse.Data);

                // Clearing the cached list makes the next load read the packages just saved.
                selectedLearningLanguagePackagesList = null;
                LoadSelectedLearningLanguagePackages();

                storePackagesResponse = null;
            }
            finally
            {
                loading?.Dispose();
                loading = null;
            }
        }
    }
}
