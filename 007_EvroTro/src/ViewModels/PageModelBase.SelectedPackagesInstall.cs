/*
 * Handles three page-model actions: fetching package words, installing the selected packages that
 * are not yet downloaded, and logging out. The install method merges packages flagged as selected
 * or user-selected from selectedLearningLanguagePackagesList and keeps those still NotDownloaded.
 * It saves each one with SaveStorePackagesDetails and drives the shared progress state
 * (IsShowProgressRing, ProgressPercentage, ProgressValue) after every package. Logout needs
 * connectivity, calls the logout API, clears the stored access token and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Web.Services.Description;
using Acr.UserDialogs;
using EvroTro.Services.Data;
using EvroTro.Services.Network;
using FreshMvvm;
using Newtonsoft.Json;
using Plugin.Media;
using EvroTro.Core.UserProfile;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages.HomePage;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using Newtonsoft.Json.Linq;
using Plugin.Permissions;
using Plugin.Share;
using Plugin.Settings;
using Rg.Plugins.Popup;
using Xamarin.Forms;
using ApiDataResponse = EvroTro.Services.Network.Models.EvroTroApiResponse<System.Collections.Generic.IEnumerable<EvroTro.Services.Network.Models.PackageWord>>;

namespace EvroTro.ViewModels
{
    public abstract partial class PageModelBase : FreshBasePageModel, IDisposable {
        private async Task fetchPackagesWordsAsync() {
            ApiDataResponse response = await this.evroTroApiService.GetPackagesWords(new RequestModel());
        }
        
        private async Task fetchSelectedPackageDownloadInfoAsync() {
            try
            {
                IEnumerable<Package> selectedLanPackages =
                    this.selectedLearningLanguagePackagesList.Where(package => package.SelectedPackage == true);
                IEnumerable<Package> userSelectedPackages =
                    this.selectedLearningLanguagePackagesList.Where(package => package.UserSelected == true);
                // Union drops duplicates, so a list element with both flags set is installed once,
                // since the same element compares equal to itself.
                IEnumerable<Package> packageSelected = selectedLanPackages.Union(userSelectedPackages);
                
                // These queries are lazy: Any, Count, First and the foreach each re-run the
                // filters over the current list and package states.
                IEnumerable<Package> getInstallPackages = packageSelected.Where(package =>
                    package.DownloadState == (int) DownloadState.NotDownloaded);

                // Connectivity is checked only when at least one package needs installing, so
                // nothing happens offline or when all are downloaded.
                if (getInstallPackages.Any() && await Common.ConnectivityHandler()) {
                    if (getInstallPackages.Count() > 0)
                    {
                        int currentProgress = 0;
                        int packageCount = getInstallPackages.Count();
                    
                        /*
                        * show loading
                        */
                        IsShowProgressRing.Value = true;
                        ProgressPercentage.Value = "0%";
                        ProgressValue.Value = 0;

                        foreach (Package package in getInstallPackages){
                            // The package is looked up again by ID in the same filtered sequence
                            // and wrapped as NotDownloaded before being stored.
                            await SaveStorePackagesDetails(new PackageItemViewModel(
                                                        getInstallPackages.First(installPackage => installPackage.ID == package.ID),
                                                        DownloadState.NotDownloaded,
                                                        false)
                                                    );
                            
                            currentProgress += 1;
                            // The decimal cast avoids integer division, which would give 0 until
                            // the last package; e.g. 1 of 3 gives 33.33, rounded to "33%".
                            ProgressPercentage.Value = $"{Math.Round(((decimal)currentProgress / packageCount) * 100, 0)}%";
                            
                            /*
                             * show Progress sound
                             */
                            double sweepAngle = Math.Round(this.progressHelper.getSweepAngle(packageCount, currentProgress), 2);
                            // The sweep angle comes from the helper for the completed count out of
                            // the total, rounded to two decimals.
                            await updateProgress(sweepAngle);
                            PlayProgressSoundEffect();
                        }

                        /*
                         * hide loading
                         */
                        await Task.Delay(1000);
                        // The one-second delay keeps the final 100% visible before the ring is
                        // reset and hidden.
                        ProgressValue.Value = 0;
                        ProgressPercentage.Value = "0%";
                        IsShowProgressRing.Value = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure resets the same progress state so the ring does not stay on screen,
                // then shows the message on the main thread.
                ProgressValue.Value = 0;
                ProgressPercentage.Value = "0%";
                IsShowProgressRing.Value = false;
                Device.BeginInvokeOnMainThread(() => {
                    this.CoreMethods.DisplayAlert("Error", ex.Message, "OK");
                });
            }
        }

        private async Task logoutAsync() {
            // Offline, logout returns at once without touching the profile.
            if ((await Common.ConnectivityHandler()).Equals(false))
                return;
            // The loading dialog is disposed when the block ends, including when an exception is
            // thrown.
            using (UserDialogs.Instance.Loading(AppResources.LOGOUT, null, null, true))
            {
                UserProfileV2 profileInformation = this.userProfile.LoadProfile();
                await this.evroTroApiService.LogoutAccount(new RequestModel());

                // The token is cleared only after the logout call returns, so a failing call
                // leaves the stored token in place.
                profileInformation.AccessToken = string.Empty;
                this.userProfile.SaveProfile(profileInformation);
                
                // Navigation back is run on the UI thread.
                Device.BeginInvokeOnMainThread(() => {
                    this.CoreMethods.PopPageModel(false, true);
                });
                
                ((App)App.Current).IsLoggedIn = false;
            }
        }
    }
}
