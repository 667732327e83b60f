/*
 * Fetches the signed-in user's package list for a learning language from the web API, fills in
 * creator details, compares it with the packages stored on the device and downloads each one that
 * is missing. The methods here also map network models to local data models, check microphone and
 * storage permissions, and request creator-filtered package pages or searches. The API calls share
 * IsShowProgressRing: it is set to true on entry and cleared in a finally block on every exit
 * path. FillPackagesCreator writes creator fields into the same StorePackage objects it receives,
 * so callers use the list after it returns true. Failures go to CatchError, which shows the
 * exception message in a message box.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using EvroTro.Helpers;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using FreshMvvm;
using Plugin.Permissions;
using Reactive.Bindings;
using Xamarin.Forms;
using PackageWord = EvroTro.Services.Data.Models.PackageWord;
using PackagesCreator = EvroTro.Services.Data.Models.PackagesCreator;

namespace EvroTro.ViewModels
{
    public abstract partial class PageModelBase : FreshBasePageModel, IDisposable
    {
        #region Fields

        protected Guid _operationGuid;

        #endregion

        #region Methods

        /// <summary>
        /// Reads the microphone and storage statuses and asks only for those not yet granted. On
        /// iOS an explanation box must return true before any request is made. On UWP requests are
        /// made directly. On any other platform a missing permission is not requested here. The
        /// refreshed statuses stay in local variables.
        /// </summary>
        protected async Task CheckAppPermissions()
        {
            var micPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Microphone);
            var storagePermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);

            if (micPermissionStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted || storagePermissionStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var actionSuccess = false;
                // On platforms other than iOS actionSuccess stays false, so the check on the next
                // condition decides alone.
                if (Device.RuntimePlatform == Device.iOS)
                    actionSuccess = await ShowMessageBoxPage(AppResources.PermissionsMessage);
                // Example: Android with the microphone denied gives actionSuccess false and a
                // platform that is not UWP, so nothing is requested.
                if (actionSuccess || Device.RuntimePlatform == Device.UWP)
                {
                    if (micPermissionStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        var t = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Microphone);
                        // The dictionary is checked first because indexing a missing key would
                        // throw KeyNotFoundException.
                        if (t.ContainsKey(Plugin.Permissions.Abstractions.Permission.Microphone))
                        {
                            micPermissionStatus = t[Plugin.Permissions.Abstractions.Permission.Microphone];
                        }
                    }

                    if (storagePermissionStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        var t = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                        if (t.ContainsKey(Plugin.Permissions.Abstractions.Permission.Storage))
                        {
                            storagePermissionStatus = t[Plugin.Permissions.Abstractions.Permission.Storage];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Because this is async void, a caller continues as soon as the message box is awaited. A
        /// caller's finally block therefore runs before the user dismisses the message, and the
        /// flag is cleared again here afterwards.
        /// </summary>
        protected async void CatchError(Exception ex)
        {
            await this.ShowMessageBoxPage(ex.Message);
            this.IsShowProgressRing.Value = false;
        }
        /// <summary>
        /// Builds one Package per APackage in the same order, so index i refers to the same package
        /// in both arrays; the second pass relies on this. Downloaded is queried from
        /// IPackageService for each package id.
        /// </summary>
        protected Package[] ConvertToPackages(APackage[] aPackages)
        {
            var packages = aPackages.Select(e =>
            {
                return new Package()
                {
                    Id = e.PackageId,
                    LanguageId = e.LanguageId,
                    Name = e.Name,
                    Level = e.Level,
                    Downloaded = DependencyService.Get<IPackageService>().PackageIsDownloaded(e.PackageId),
                    NameTranslation = e.NameTranslation,
                    Description = e.Description,
                    DescriptionTranslation = e.DescriptionTranslation,
                    BackgroundColor = e.BackgroundColor,
                    BorderColor = e.BorderColor,
                    Words = new PackageWord[e.Words.Length],
                    FollowersCount = e.FollowersCount,
                    CreatorSequence = e.CreatorSequence
                };
            }).ToArray();

            // Words starts as an empty array the size of the source word list and is replaced here
            // with the converted words.
            for (int i = 0; i < aPackages.Length; i++)
            {
                // Keeps only words whose PackageId matches the owning package. Grouping by that
                // single id yields at most one group, which is then flattened, so the order is
                // kept. Example: package 7 with words for packages 7, 7 and 9 ends up with two
                // words.
                var currentWords = (from e in aPackages[i].Words
                                    where e.PackageId == aPackages[i].PackageId
                                    group e
                                            by e.PackageId
                                    into g
                                    select g
                                            into p
                                    from e in p
                                    select new PackageWord()
                                    {
                                        Id = e.Id,
                                        Title = e.Title,
                                        Phonetic = e.Phonetic,
                                        DialogSequence = e.DialogSequence
                                    }).ToArray();
                packages[i].Words = currentWords;
            }
            return packages;
        }
        /// <summary>
        /// Maps network creator records to data models one for one. Image and avatar fields are
        /// names built from the id, so id 12 gives "ImgBackground12" and "CreatorAvatar12".
        /// </summary>
        protected PackagesCreator[] ConvertToPackageCreator(EvroTro.Services.Network.Models.PackagesCreator[] storePackagesCreator)
        {
            return (from e in storePackagesCreator
                    select new PackagesCreator()
                    {
                        Id = e.Id,
                        Name = e.Name,
                        NameTranslation = e.NameTranslation,
                        ImgBackground = "ImgBackground" + e.Id.ToString(),
                        AvatarUrl = "CreatorAvatar" + e.Id.ToString(),
                        AvatarHighlight = e.AvatarHighlight,
                        FollowersCount = e.FollowersCount,
                        CreatorSequence = e.CreatorSequence,
                        Bio = e.Bio,
                        BioTranslation = e.BioTranslation,
                        SupportedLanguage = "(" + e.SupportLanguage.ToString().Replace("ZH_", string.Empty).Replace("Region", string.Empty) + ")",
                        SupportedLanguageTranslation = "(" + e.SupportLanguage.ToString().Replace("ZH_", string.Empty).Replace("Region", string.Empty) + ")"
                    }).ToArray();
        }
        /// <summary>
        /// Copies only the id, timing and amplitude of each pattern, renaming the WordsBlock fields
        /// to the data model's names.
        /// </summary>
        protected PackageWordPattern[] ConvertToWordPatterns(WordsPattern[] wordsPattern)
        {
            return (from e in wordsPattern
                    select new PackageWordPattern()
                    {
                        Id = e.WordsPatternId,
                        Timing = e.WordsBlockTiming,
                        Amplitude = e.WordsBlockAmplitude
                    }).ToArray();
        }
        /// <summary>
        /// One subtitle per source entry; TimeStart and TimeEnd become StartTime and EndTime.
        /// </summary>
        protected PackageWordSubtitle[] ConvertToWordSubtitles(WordsSubtitle[] wordsSubtitle)
        {
            return (from e in wordsSubtitle
                    select new PackageWordSubtitle()
                    {
                        WordIndex = e.WordIndex,
                        StartTime = e.TimeStart,
                        EndTime = e.TimeEnd
                    }).ToArray();
        }
        /// <summary>
        /// Uses the stored learning language. Downloads run one after another in server order. When
        /// every package is already on the device, a success message box is shown.
        /// </summary>
        protected async Task SyncUserPackages(bool showMessage = false)
        {
            this.IsShowProgressRing.Value = true;
            try
            {
                StorePackage[] storePackages = null;
                // The user segment is the logged-in user id and the API token joined by an
                // underscore.
                var apiResult = await GetRequest(string.Format(EvroTroApi.PackageGetUserPackages, $"{Settings.LoggedInUserId}_{Settings.ApiToken}", Settings.SelectedLearningLanguageId));
                // A null response ends the sync quietly; the finally block still hides the
                // progress ring.
                if (apiResult == null) return;
                var apiResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<EvroTroApiResponse<StorePackage[]>>(apiResult);
                // A failed result or null data leaves storePackages null, which makes userPackages
                // null below and ends the sync with no message.
                if (apiResponse.ResultState == EvroTroApiResponse.ResultType.Success && apiResponse.Data != null)
                {
                    // If the creator lookup fails, the whole server list is dropped, not just the
                    // creator details.
                    var fillCreatorResult = await FillPackagesCreator(apiResponse.Data);
                    if (fillCreatorResult)
                        storePackages = apiResponse?.Data;
                    else
                        storePackages = null;
                }
                var userService = DependencyService.Get<IUserService>();
                var packageService = DependencyService.Get<IPackageService>();

                Package[] myPackages = packageService.PackageGetAll();
                // Each server package becomes a minimal Package with its id. Downloaded is true
                // when the local store has that id. Example: the server returns 3 and 4 and the
                // device has 4, so only 3 is marked not downloaded.
                Package[] userPackages = storePackages?.Select(e => new Package()
                {
                    Id = e.PackageId,
                    Downloaded = myPackages.Any(x => x.Id == e.PackageId)
                }).ToArray();
                if (userPackages == null || userPackages.Length <= 0) return;

                if (userPackages.Where(e => !e.Downloaded).Any())
                {
                    for (int i = 0; i < userPackages.Length; i++)
                    {
                        if (!userPackages[i].Downloaded)
                        {
                            // Each download is awaited before the next starts. An exception stops
                            // the loop, and the packages after it are left for a later sync.
                            await DownloadPackage(userPackages[i].Id);
                        }
                    }
                }
                else
                {

                    await ShowMessageBoxPage(AppResources.UserPackagesAllPackagesAreDownloaded, AppResources.Success);
                }
            }
            catch (Exception ex)
            {
                // CatchError returns at its first await, so the finally block runs while the
                // message is still showing.
                CatchError(ex);
            }
            finally
            {
                this.IsShowProgressRing.Value = false;
            }
        }
        /// <summary>
        /// Same flow as the overload above, but for the given language id. When nothing is missing,
        /// a toast is shown only if showMessage is true, and no message box appears.
        /// </summary>
        protected async Task SyncUserPackages(int selectedLearningLanguageId, bool showMessage = false)
        {
            this.IsShowProgressRing.Value = true;
            try
            {
                StorePackage[] storePackages = null;
                var apiResult = await GetRequest(string.Format(EvroTroApi.PackageGetUserPackages, $"{Settings.LoggedInUserId}_{Settings.ApiToken}", selectedLearningLanguageId));
                if (apiResult == null) return;
                var apiResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<EvroTroApiResponse<StorePackage[]>>(apiResult);
                if (apiResponse.ResultState == EvroTroApiResponse.ResultType.Success && apiResponse.Data != null)
                {
                    var fillCreatorResult = await FillPackagesCreator(apiResponse.Data);
                    if (fillCreatorResult)
                        storePackages = apiResponse?.Data;
                    else
                        storePackages = null;
                }
                var userService = DependencyService.Get<IUserService>();
                var packageService = DependencyService.Get<IPackageService>();

                Package[] myPackages = packageService.PackageGetAll();

                Package[] userPackages = storePackages?.Select(e => new Package()
                {
                    Id = e.PackageId,
                    Downloaded = myPackages.Any(x => x.Id == e.PackageId)
                }).ToArray();

                if (userPackages == null || userPackages.Length <= 0) return;

                if (userPackages.Where(e => !e.Downloaded).Any())
                {
                    for (int i = 0; i < userPackages.Length; i++)
                    {
                        if (!userPackages[i].Downloaded)
                        {
                            await DownloadPackage(userPackages[i].Id);
                        }
                    }
                }
                else
                {
                    if (showMessage)
                        DependencyService.Get<IMessageService>().DisplayToast(AppResources.UserPackagesAllPackagesAreDownloadedForThisCourse);
                }
            }
            catch (Exception ex)
            {
                CatchError(ex);
            }
            finally
            {
                this.IsShowProgressRing.Value = false;
            }
        }
        #endregion
    }
    public partial class PageModelBase
    {
        #region Methods

        /// <summary>
        /// Collects the distinct creator ids, joined by underscores (ids 3, 3 and 8 give "3_8"),
        /// and loads them in one request. It then copies each matching creator's names, bio and
        /// background name into its packages. It returns true only when the response has data. It
        /// returns false for a null response, null data or an exception; an exception also shows a
        /// message box. ResultState is not checked here.
        /// </summary>
        private async Task<bool> FillPackagesCreator(StorePackage[] storePackages)
        {
            try
            {
                // A null storePackages makes Select throw ArgumentNullException, which the catch
                // turns into false.
                var creatorIds = storePackages.Select(e => e.CreatorId).Distinct().ToArray();
                var apiResponse = await GetRequest(string.Format(EvroTroApi.GetCreatorsByIds, string.Join("_", creatorIds)));
                if (apiResponse != null)
                {
                    var response = Newtonsoft.Json.JsonConvert.DeserializeObject<EvroTroApiResponse<EvroTro.Services.Network.Models.PackagesCreator[]>>(apiResponse);

                    if (response.Data != null)
                    {
                        var creators = ConvertToPackageCreator(response.Data);
                        foreach (var package in storePackages)
                        {
                            // Packages whose creator is not in the response get the generic
                            // Creator label instead of creator details.
                            var creator = creators.Where(e => e.Id == package.CreatorId).FirstOrDefault();
                            if (creator != null)
                            {
                                package.CreatorName = creator.Name;
                                package.CreatorNameTranslation = creator.NameTranslation;
                                package.CreatorBio = creator.Bio;
                                package.CreatorBioTranslation = creator.BioTranslation;
                                package.CreatorImgBackground = $"ImgBackground" + creator.Id;
                            }
                            else
                            {
                                package.CreatorUserName = AppResources.Creator;
                                package.CreatorNameTranslation = AppResources.Creator;
                            }
                        }
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;

                }

            }
            catch (Exception ex)
            {
                this.CatchError(ex);
                return false;
            }
        }
        /// <summary>
        /// Requests a page of packages for the current language and the given creators, or searches
        /// them when search is set. Creator ids are joined with "@" after the language id, so
        /// language 2 and creators 4 and 9 give "2_4@9". It returns true when the response parses
        /// and the creator fill succeeds.
        /// </summary>
        protected async Task<bool> SearchInPackages(int[] creatorIds, string search = null, int page = 1)
        {
            IsShowProgressRing.Value = true;
            try
            {
                if (string.IsNullOrEmpty(search))
                {
                    var result = await GetRequest(string.Format(EvroTroApi.EditorPackagesWithCreatorPage,
                           page.ToString(),
                           Settings.SelectedLearningLanguageId + "_" + string.Join("@", creatorIds)));

                    // An empty or null response skips this block and reaches the final return
                    // false.
                    if (result != null && result != string.Empty)
                    {
                        var val = Newtonsoft.Json.JsonConvert.DeserializeObject<EvroTroApiResponse<StorePackage[]>>(result);
                        var response = await this.FillPackagesCreator(val.Data);
                        if (val != null && response == true)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Spaces become underscores before URL encoding, so "red car" is sent as
                    // "red_car".
                    var trimedpage = search.Replace(" ", "_");
                    var urlEncoded = WebUtility.UrlEncode(trimedpage);
                    var result = await GetRequest(string.Format(
                        EvroTroApi.EditorPackageSearchOfCreator, $"{Settings.LoggedInUserId}_{Settings.ApiToken}",
                        Settings.SelectedLearningLanguageId + "_" + string.Join("@", creatorIds) + "_" +
                        urlEncoded));
                    if (result != null && result != string.Empty)
                    {
                        // The search response is parsed and its creator details are filled in, as
                        // for the page request above.
                        var val = Newtonsoft.Json.JsonConvert.DeserializeObject<EvroTroApiResponse<StorePackage[]>>(result);
                        return val != null && await this.FillPackagesCreator(val.Data);
                    }
                    else
                        return false;
                }

            }
            catch (Exception ex)
            {
                // Unlike the sync methods, exceptions here return false without showing a message.
                return false;
            }
            finally
            {
                IsShowProgressRing.Value = false;
            }
            // Reached only when the page request without a search returns an empty or null
            // response.
            return false;
        }
        #endregion
    }
    public partial class PageModelBase
    {
    }
    public partial class PageModelBase
    {
    }
    public partial class PageModelBase : IDisposable
    {
        #region Methods

        /// <summary>
        /// Disposes nothing in this base class; derived page models can override it to release
        /// their own resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion
    }
}
