/*
 * Part of the shared page model base, holding UI helpers: a shake animation, a success message,
 * opening the terms and privacy links, loading creators, player volume and a stepped progress
 * animation. GetCreators reads creators from local storage first and calls the creators API only
 * when storage returns nothing, saving the converted results back to storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages.HomePage;
using EvroTro.Services.Data.Models;
using FreshMvvm;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Plugin.DeviceInfo;
using Plugin.Multilingual;
using Plugin.SimpleAudioPlayer;
using Plugin.StoreReview;
using Xamarin.Forms;

namespace EvroTro.ViewModels
{
    public abstract partial class PageModelBase : FreshBasePageModel, IDisposable
    {
        /// <summary>
        /// Shakes the control sideways with shrinking swings (15, 10, then 5 units each way), each
        /// leg 50 ms and awaited in turn, so about 300 ms in all; the offset is then reset to zero.
        /// </summary>
        private async Task BounceControl(View control)
        {
            const uint time = 50;
            await control.TranslateTo(-15, 0, time);
            await control.TranslateTo(15, 0, time);
            await control.TranslateTo(-10, 0, time);
            await control.TranslateTo(10, 0, time);
            await control.TranslateTo(-5, 0, time);
            await control.TranslateTo(5, 0, time);
            control.TranslationX = 0;
        }

        protected async void ShowRestoreUserInfoSuccess()
        {
            await ShowMessageBoxPage(AppResources.RestoreUserInfoSuccess);
        }

        protected void OpenTermOfServiceUrl()
        {
            Device.OpenUri(new Uri(AppConstants.TermOfServiceUrl));
        }

        protected void OpenPrivacyPolicyUrl()
        {
            Device.OpenUri(new Uri(AppConstants.PrivacyUrl));
        }

        protected async Task<List<PackagesCreator>> GetCreators()
        {
            IEnumerable<PackagesCreator> creators = _packagesCreatorsData.LoadCreators();
            // The network path runs only when local storage returns null or an empty set.
            if (creators == null || creators.Any() == false)
            {
                var userAuthorized = await Common.ConnectivityHandler();

                if (userAuthorized.Equals(false)) return creators.ToList();

                var creatorsApi = LiteDBStaticData.CreatorsApiStatic;
                var apiError = await Common.ApiErrorHandler(creatorsApi);
                // After logging out on an invalid token, the code still goes on to check Success
                // below.
                if (apiError.Equals(ApiErrorCode.TokenInvalid))
                {
                    await LogOut();
                }
                else if (apiError.Equals(ApiErrorCode.ApiNull))
                {
                    // Return old content
                    return creators.ToList();
                }

                if (creatorsApi.Success)
                {
                    var responseDetails = creatorsApi.Data;
                    // Each API item is wrapped as a PackagesCreator and saved, so the next call
                    // reads from storage.
                    if (responseDetails != null)
                    {
                        creators = responseDetails.Select(c => new PackagesCreator(c)).ToArray();
                        _packagesCreatorsData.SaveCreators(creators);
                    }
                }
                creatorsApi = null;
            }
            return creators.ToList();
        }

        protected static async Task SetPlayerVolume(double volume)
        {
            // The volume changes only while something is playing.
            if (CrossSimpleAudioPlayer.Current.IsPlaying)
            {
                CrossSimpleAudioPlayer.Current.Volume = volume;
            }
        }

        protected async Task AnimateProgress(double target)
        {
            // Steps the shared progress value up by 3 about every 3 ms, then sets the target
            // exactly: from 0 to 10 it shows 0, 3, 6, 9, then 10.
            var value = ProgressValue.Value;
            while (value < target)
            {
                ProgressValue.Value = value;
                await Task.Delay(3);
                value += 3;
            }
            ProgressValue.Value = target;
        }
    }
}
