/*
 * Downloads a store package for offline use: it fetches the package's word list and word details,
 * pairs them by word id, fetches and stores each word's audio and image, and saves the package in
 * two local stores. The package view model's DownloadState goes from Downloading to Downloaded on
 * success, or back to NotDownloaded on the handled failure paths. The file also saves packages
 * taken from a store response and shows a login success message.
 */
#pragma warning disable CS1591

using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using FreshMvvm;
using Xamarin.Forms;
using EvroTro.Helpers;
using System.Collections.Generic;
using EvroTro.Pages.HomePage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using EvroTro.Enums;

namespace EvroTro.ViewModels
{
    public abstract partial class PageModelBase : FreshBasePageModel, IDisposable
    {
        /// <summary>
        /// Saves only when the response reports success and both Data and its Packages are
        /// non-null, handing the collection to the SaveStorePackages overload that takes the
        /// packages directly.
        /// </summary>
        protected async Task SaveStorePackages(EvroTroApiResponse<Store> response)
        {
            if (response.Success)
            {
                var packages = response.Data?.Packages;

                if (packages != null)
                    await SaveStorePackages(packages);
            }
        }

        /// <summary>
        /// Returns false and leaves the state untouched when there is no connectivity, the view
        /// model is null, or the package is already Downloaded; otherwise returns true only after
        /// the whole flow completes.
        /// </summary>
        public async Task<bool> DownloadPackage(PackageItemViewModel packageViewModel)
        {
            if ((await Common.ConnectivityHandler()).Equals(false))
                return false;


            if (packageViewModel == null)
                return false;
            if (packageViewModel.DownloadState.Value == DownloadState.Downloaded)
            {
                return false;
            }
            // Marked as downloading before any network call. Each failed return and the catch
            // block reset it to NotDownloaded.
            packageViewModel.DownloadState.Value = DownloadState.Downloading;

            // Starts as an empty response so the variable is never null when read after the retry
            // call, which assigns it only inside the lambda.
            EvroTroApiResponse<IEnumerable<Services.Network.Models.PackageWord>> packageWords = new EvroTroApiResponse<IEnumerable<Services.Network.Models.PackageWord>>();

            try
            {
                // Passes a count of 3 and _retryDelay to the retry helper, scoped to
                // HttpRequestException; other exception types go to the catch block below.
                await Common.RetryOnExceptionAsync<HttpRequestException>(3, _retryDelay, async () => { packageWords = await _evroTroApi.GetPackageWords(new PackageIdModel { Id = packageViewModel.Package.Id }); });
                if (packageWords.Data == null)
                {
                    // Resets the state and returns only when the message box returns true;
                    // otherwise execution continues to the API error check.
                    if (await ShowMessageBoxPage(AppResources.PackageProblem))
                    {
                        packageViewModel.DownloadState.Value = DownloadState.NotDownloaded;
                        return false;
                    }
                }
                // TokenInvalid logs the user out and ApiNull aborts, both after resetting the
                // state so the item can be downloaded again.
                var packageWordsError = await Common.ApiErrorHandler(packageWords);
                if (packageWordsError == EvroTro.Enums.ApiErrorCode.TokenInvalid)
                {
                    packageViewModel.DownloadState.Value = DownloadState.NotDownloaded;
                    await LogOut();
                    return false;
                }
                if (packageWordsError == EvroTro.Enums.ApiErrorCode.ApiNull)
                {
                    packageViewModel.DownloadState.Value = DownloadState.NotDownloaded;
                    return false;
                }
                EvroTroApiResponse<WordsDetailsDownload> WordsApiResponse = new EvroTroApiResponse<WordsDetailsDownload>();

                // Fetches the per-word details (audio, image, patterns, subtitles) for the same
                // package id, with the same retry and error handling as the word list.
                await Common.RetryOnExceptionAsync<HttpRequestException>(3, _retryDelay, async () => { WordsApiResponse = await _evroTroApi.GetDownloadWordsDetails(new PackageIdModel { Id = packageViewModel.Package.Id }); });
                if (WordsApiResponse.Data == null)
                {
                    if (await ShowMessageBoxPage(AppResources.PackageProblem))
                    {
                        packageViewModel.DownloadState.Value = DownloadState.NotDownloaded;
                        return false;
                    }

                }
                var wordsError = await Common.ApiErrorHandler(WordsApiResponse);
                if (wordsError == EvroTro.Enums.ApiErrorCode.TokenInvalid)
                {
                    packageViewModel.DownloadState.Value = DownloadState.NotDownloaded;
                    await LogOut();
                    return false;
                }
                if (wordsError == EvroTro.Enums.ApiErrorCode.ApiNull)
                {
                    packageViewModel.DownloadState.Value = DownloadState.NotDownloaded;
                    return false;
                }

                if (packageWords.Success && WordsApiResponse.Success)
                {
                    // Keeps only details whose WordsId matches a word in the list and pairs each
                    // with that word; for example, word ids {1, 2} and detail ids {2, 3} yield one
                    // pair, for word 2.
                    var words = WordsApiResponse.Data.WordsDetails.
                        Where(e => packageWords.Data.Any(p => p.Id == e.WordsId)).
                        Select(e => new
                        {
                            Word = packageWords.Data.Where(p => p.Id == e.WordsId).FirstOrDefault(),
                            Details = e,
                            Language = Settings.SelectedLearningLanguageId,
                        });
                    var MyPackageWords = new List<Services.Data.Models.PackageWord>();
                    foreach (var word in words)
                    {
                        // Words are handled one after another, while each word's audio and image
                        // are fetched together.
                        var audioLink = word.Details.WordsAudio.AudioFile;

                        var getAudioTaskName = GetOSSData.GetAudioFromAPI(audioLink);

                        var imageLink = word.Details.WordsImage;
                        var getImageTaskName = GetOSSData.GetImagesFromAPI(imageLink);

                        await Task.WhenAll(getAudioTaskName, getImageTaskName);

                        if (getAudioTaskName != null && getImageTaskName != null)
                        {
                            // Files are stored with extensions taken from the enum names, ogg for
                            // audio and png for images.
                            var audioFileTask = _packagesData.SaveAudioFileAsync(getAudioTaskName, StoredFileTypesExtention.ogg.ToString());
                            var imageFileTask = _packagesData.SaveImageFileAsync(getImageTaskName, StoredFileTypesExtention.png.ToString());
                            await Task.WhenAll(audioFileTask, imageFileTask);

                            // Both save tasks have already completed, so reading Result here does
                            // not block.
                            var MyPackageWord = new Services.Data.Models.PackageWord
                            {
                                Id = word.Word.Id,
                                Title = word.Word.Title,
                                Phonetic = word.Word.Phonetic,
                                DialogSequence = word.Word.DialogSequence,
                                OggAudioPath = audioFileTask.Result,
                                DefaultImagePath = imageFileTask.Result,
                                UploadImagePath = null,
                                WordPatterns = word.Details.WordsPattern.Select(e => e.ToDbWordPattern()).ToArray(),
                                WordSubtitle = word.Details.WordsSubtitle.Select(e => new PackageWordSubtitle
                                {
                                    WordIndex = e.WordIndex,
                                    StartTime = e.TimeStart,
                                    EndTime = e.TimeEnd,
                                }).ToArray(),
                            };
                            MyPackageWords.Add(MyPackageWord);
                            audioFileTask = null;
                            imageFileTask = null;
                        }
                        else
                        {
                            // Aborts the whole package on the first word whose fetch tasks are
                            // missing, discarding any words built so far.
                            packageViewModel.DownloadState.Value = DownloadState.NotDownloaded;
                            await Common.DisplayAlertApiNullAsync();
                            return false;
                        }
                        getAudioTaskName = null;
                        getImageTaskName = null;
                    }
                    // Replaces the package's words with the locally stored versions before saving;
                    // the MyPackage record reuses the package's Id and wraps the same package
                    // object.
                    packageViewModel.Package.Words = MyPackageWords.ToArray();
                    var myPackage = new Services.Data.Models.MyPackage()
                    {
                        Id = packageViewModel.Package.Id,
                        Package = packageViewModel.Package,
                    };

                    // Set before the two saves so the stored package already carries the
                    // downloaded flag.
                    packageViewModel.Package.Downloaded = true;

                    _packagesData.SavePackage(packageViewModel.Package);
                    _myPackagesData.SavePackage(myPackage);

                    MyPackageWords = null;
                }

                // Reached whenever the error checks above pass, whether or not the success branch
                // ran.
                packageViewModel.DownloadState.Value = DownloadState.Downloaded;
                return true;
            }
            catch (Exception)
            {
                // Any exception from the calls above, including an HttpRequestException that
                // escapes the retries, resets the state and shows the API alert.
                packageViewModel.DownloadState.Value = DownloadState.NotDownloaded;
                await Common.DisplayAlertApiNullAsync();
                return false;
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or observe its exceptions; it only shows
        /// the login success message.
        /// </summary>
        protected async void SuccessCallback()
        {
            await ShowMessageBoxPage(AppResources.WeChatLoginSuccess);
        }

    }
}
