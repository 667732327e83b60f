/*
 * Refreshes locally stored vocabulary packages after a daily update and holds small UI helpers
 * shared by page models. UpdateDailyPackages first records which packages were downloaded. It can
 * then rebuild the whole store from the API, and it applies any updated store packages. For each
 * downloaded package it re-saves details and stamps the word star counts with the current level.
 * Progress is reported as a fraction rounded to two places, and the selected-language package list
 * is reloaded at the end. The other methods check recorder permissions, stop playback and show a
 * message popup whose answer the caller awaits.
 */
using EvroTro.Enums;
using EvroTro.Pages.HomePage;
using EvroTro.Services.Auth;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using EvroTro.Services.VoiceRecorder;
using EvroTro.Services.VoiceSpeaker;
using FreshMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;

namespace EvroTro.ViewModels
{
    public abstract partial class PageModelBase : FreshBasePageModel, IDisposable
    {
        public async Task UpdateDailyPackages(DailyPackageUpdateModel dailyUpdate, IProgress<double> progress)
        {
            var packages = _packagesData.LoadPackages();
            var wordStarCounts = _packagesData.LoadWordStarCount();

            // Built from the store as it was before any clearing below, so it keeps the earlier
            // download state; a null load yields an empty list.
            var userPackages = packages?.Where(p => p.Downloaded)
                .Select(p => new UserPackageInfoModel { PackageId = p.Id })
                .ToList() ?? new List<UserPackageInfoModel>();

            var processed = 0;

            if (dailyUpdate.OverridePackages)
            {
                _packagesData.ClearPackages();
                // The API response is written back into the store, which is then read again so
                // later lookups see the fresh package ids and levels.
                await LoadPackagesFromResponse(await _evroTroApi.GetPackages(new RequestModel()));
                packages = _packagesData.LoadPackages();
                processed = 0;

                foreach (var userPackage in userPackages)
                {
                    // Details are skipped if a previously downloaded package is absent from the
                    // reloaded store list.
                    var reloadedPackage = packages.FirstOrDefault(p => p.Id == userPackage.PackageId);
                    if (reloadedPackage != null)
                        await SaveStorePackagesDetails(new PackageItemViewModel(reloadedPackage, DownloadState.NotDownloaded, false));

                    var starCounts = wordStarCounts.Where(w => w.PackageId == userPackage.PackageId);
                    if (starCounts.Any())
                    {
                        foreach (var starCount in starCounts)
                        {
                            // Takes the level from the reloaded store; if the id is gone,
                            // FirstOrDefault leaves the level at its type's default.
                            starCount.Level = packages.Where(p => p.Id == userPackage.PackageId).Select(p => p.Level).FirstOrDefault();
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }

                    processed++;
                    // With three downloaded packages this reports 0.33, 0.67 and 1; with none the
                    // loop never runs, so nothing divides by zero.
                    progress.Report(Math.Round((double)processed / (double)userPackages.Count, 2));
                }
            }

            if (dailyUpdate?.UpdatedPackages != null)
            {
                processed = 0;
                var total = 0;

                // Saving the updated packages counts as one finished step, which is why processed
                // starts at 1.
                await SaveStorePackages(dailyUpdate.UpdatedPackages);
                processed++;
                packages = _packagesData.LoadPackages();

                foreach (var storePackage in dailyUpdate.UpdatedPackages)
                {
                    // Only updated packages the user had downloaded count toward the total; a
                    // duplicate id in the update counts twice.
                    if (userPackages.Exists(u => u.PackageId == storePackage.Id))
                        total++;
                }

                if (total != 0)
                {
                    // Adds the save step, so two matching packages give a total of 3 and reports
                    // of 0.33, 0.67 and 1.
                    total += processed;
                    progress.Report(Math.Round((double)processed / (double)total, 2));

                    foreach (var storePackage in dailyUpdate.UpdatedPackages)
                    {
                        if (!userPackages.Exists(u => u.PackageId == storePackage.Id))
                            continue;

                        // Relies on SaveStorePackages having stored every updated package, since
                        // First throws when the id is not found.
                        await SaveStorePackagesDetails(new PackageItemViewModel(packages.First(p => p.Id == storePackage.Id), DownloadState.NotDownloaded, false));

                        var starCounts = wordStarCounts.Where(w => w.PackageId == storePackage.Id);
                        if (starCounts.Any())
                        {
                            foreach (var starCount in starCounts)
                            {
                                // Here the level comes straight from the update entry, not from
                                // the reloaded store.
                                starCount.Level = storePackage.PackageLavel;
                                _packagesData.SaveWordStarCount(starCount);
                            }
                        }

                        processed++;
                        progress.Report(Math.Round((double)processed / (double)total, 2));
                    }
                }
                else
                {
                    // No downloaded package was affected, so processed is 1 and this reports 1
                    // after the save.
                    progress.Report(Math.Round((double)processed / (double)processed, 2));
                }
            }

            // The cached list is cleared and then reloaded, so it reflects the updated store.
            selectedLearningLanguagePackagesList = null;
            LoadSelectedLearningLanguagePackages();
        }

        public async Task<bool> CheckRecorderPermissionAccess()
        {
            // Only checks current status and never prompts the user.
            var MicrophonePermissions = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Microphone);

            var StoragePermissions = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);

            // Both microphone and storage must be granted; any other status of either one returns
            // false.
            if (MicrophonePermissions == Plugin.Permissions.Abstractions.PermissionStatus.Granted
                && StoragePermissions == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                return true;

            return false;
        }

        public async Task StopPlayAudio()
        {
            // Stop is called only while something is playing. The method has no await, so it
            // finishes synchronously.
            if (Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current.IsPlaying)
            {
                Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current.Stop();
            }
        }

        public async Task<bool> DisplayMessageBox(string message)
        {

            // The message goes to the resolved page model as its init data, and the page is cast
            // to a popup so it can be pushed.
            var MessageBox = (Rg.Plugins.Popup.Pages.PopupPage)FreshPageModelResolver.ResolvePageModel<Pages.PopUpPage.MessageBoxPageModel>(message);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(MessageBox, true);
            // The call does not return until the popup's model completes its taskCompletion
            // source, and that value becomes the result.
            return await (MessageBox.GetModel() as Pages.PopUpPage.MessageBoxPageModel).taskCompletion.Task;

        }

    }
}
