using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EvroTro.Enums;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using FreshMvvm;
using EvroTro.Pages.HomePage;
using System.Net.Http;
using static EvroTro.Helpers.Common;
using EvroTro.Helpers;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using PackagesCreator = EvroTro.Services.Data.Models.PackagesCreator;

namespace EvroTro.ViewModels
{
    /// <summary>
    /// This ViewModel access the common services and data manipulation on different pages,
    /// All EvroTro's pages should inherit from this ViewModel
    /// </summary>
    public abstract partial class PageModelBase : FreshBasePageModel, IDisposable
    {
        #region Methods
        #region Helpers

        /// <summary>
        /// Refresh the page models data
        /// </summary>
        public async virtual Task RefreshPackagesDataAsync(IEnumerable<StorePackage> storePackages)
        {
            // check if there is a connection
            if ((await ConnectivityHandler()).Equals(true))
            {
                //load creators
                var creators = await LoadCreators();
                List<PackagesCreator> creatorsData = creators;

                // This starts as an empty response so that ApiErrorHandler still gets a non-null
                // object if no attempt assigns a result.
                var responseResult = new EvroTroApiResponse<IEnumerable<Services.Network.Models.PackageWord>>();

                // sent request
                await RetryOnExceptionAsync<HttpRequestException>(3, _retryDelay, async () =>
                {
                    // A failed attempt with HttpRequestException is retried, up to 3 attempts in
                    // total, with _retryDelay between them.
                    responseResult = await _evroTroApi.GetPackagesWords(new RequestModel());
                });

                // handle request response
                var result = await ApiErrorHandler(responseResult);

                // An invalid token ends the session. Nothing is saved and the stored data stays as
                // it was.
                if (result.Equals(ApiErrorCode.TokenInvalid))
                {
                    await LogOut();
                    return;
                }

                // When the API gives no response, the refresh stops before any packages or
                // creators are written.
                if (result.Equals(ApiErrorCode.ApiNull))
                {
                    return;
                }

                // parse the response result to dictionary
                var packagesWordsDictionary = (responseResult.Success && responseResult.Data != null)
                    ? responseResult.Data
                        .GroupBy(e => e.PackageId)
                        .ToDictionary(
                            e => e.Key,
                            e => e.Select(x =>
                                new EvroTro.Services.Data.Models.PackageWord
                                {
                                    Id = x.Id,
                                    Title = x.Title,
                                    Phonetic = x.Phonetic,
                                    DialogSequence = x.DialogSequence
                                })
                        )
                    : new Dictionary<int, IEnumerable<EvroTro.Services.Data.Models.PackageWord>>();

                // parse api model to database model
                var packages = storePackages.Select(e => new Package
                {
                    Id = e.Id,
                    Title = e.Title,
                    TanslationTitle = e.TanslationTitle,
                    Description = e.Description,
                    Creator = creatorsData?.FirstOrDefault(x => x.Id.Equals(e.CreatorId)),
                    CreatedAt = e.CreatedAt,
                    Level = e.PackageLavel,
                    DownloadsCount = e.DownloadsCount,
                    PackagesSequence = e.PackagesSequence,
                    LanguageId = e.LanguageId,
                    IsVip = e.IsVip,
                    IsActive = e.IsActive,
                    IsIPA = e.IsIPA,
                    PlayScreenTypeId = e.PlayScreenTypeId,
                    Words = packagesWordsDictionary.ContainsKey(e.Id) ? packagesWordsDictionary[e.Id].ToArray() : null
                });

                // store the packages 
                _packagesData.SavePackages(packages);

                // Each creator is linked to its packages after the packages are saved. The
                // creators are then stored with these lists. Because packages is a deferred query,
                // this Where builds new Package objects instead of reusing the ones passed to
                // SavePackages.
                foreach (var item in creatorsData)
                {
                    item.Packages = packages.Where(e => e.Creator != null && e.Creator.Id == item.Id).ToList();
                }

                //save creators
                _packagesCreatorsData.SaveCreators(creatorsData);
            }
        }

        /// <summary>
        /// Checks the storage permission and requests it if it's not granted yet
        /// </summary>
        /// <returns><c>true</c>, if the permission is granted, <c>false</c> otherwise.</returns>
        public async Task<bool> CheckPackagesFilesPermissonsAsync()
        {
            // This stays false unless the current status or the request result shows Granted.
            var granted = false;

            // check the current storage permission status
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            if (status == PermissionStatus.Granted)
            {
                granted = true;
            }
            else
            {
                // request the storage permission
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                // The request returns a status for each permission. Access counts as granted if
                // any entry is Granted.
                granted = results.ContainsValue(PermissionStatus.Granted);
            }

            return granted;
        }

        /// <summary>
        /// Shows the "please try again" message box
        /// </summary>
        private async void ShowPleaseTryAgainMessage()
        {
            await ShowMessageBoxPage(AppResources.pleasetryagain);
        }
        #endregion


        #region Load Data

        /// <summary>
        /// Saves the store packages models and repopulate downloaded packages words timestamp cache
        /// </summary>
        /// <param name="progress"></param>
        /// <returns></returns>
        public async Task SaveStorePackagesDataAsync(IProgress<double> progress = null)
        {
            try
            {
                // load the packages from the store
                await LoadPackagesFromResponse(await _evroTroApi.GetPackages(new RequestModel()));

                // load the stored packages
                var packages = _packagesData.LoadPackages();
                // This flag is only cleared once the store load has returned. If
                // LoadPackagesFromStore throws, the flag keeps its previous value.
                Settings.IsFirstLaunch = false;

                if (packages.Any())
                {
                    // Only packages that were stored with words are downloaded here. Packages
                    // whose id had no words in the last refresh were saved with Words set to null,
                    // so they are skipped.
                    var packagesIds = packages.Where(e => e.Words != null)
                                              .Select(e => e.Id)
                                              .ToList();
                    var savedCount = 0;

                    foreach (var packageId in packagesIds)
                    {
                        // download the words of the package
                        await SaveStorePackagesDetails(new PackageItemViewModel(packages.First(p => p.Id == packageId), DownloadState.NotDownloaded, false));

                        savedCount++;
                        // Reports a fraction from 0 to 1 rounded to two places. For example, the
                        // first of 3 packages reports 0.33 and the last reports 1. When no package
                        // has words, nothing is reported.
                        progress?.Report(Math.Round((double)savedCount / (double)packagesIds.Count, 2));
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        #endregion
        #endregion
    }
}
