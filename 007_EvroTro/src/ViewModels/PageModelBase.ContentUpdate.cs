/*
 * Checks the server for changed content packages and, when any are reported, tells the user and
 * passes the update data to the splash screen page model; it also holds login, store-rating and
 * error-message helpers. ContentUpdate reads and writes the saved last-fetch time and content
 * version, so each request sends the values stored by the previous one.
 */
using EvroTro.Services.Data.Models;
using EvroTro.Services.Data.Services;
using EvroTro.Services.Network.Services;
using FreshMvvm;
using Plugin.StoreReview;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using static EvroTro.Helpers.Common;
using static EvroTro.Helpers.Settings;
using EvroTro.Pages.PopUpPage;
using EvroTro.CustomViews;
using EvroTro.Pages.SplashScreenPage;
using EvroTro.Services.Auth;
using EvroTro.Helpers;
using System.Threading.Tasks;
using EvroTro.Resources;
using EvroTro.Enums;
using EvroTro.Pages;
using EvroTro.Services.Network.Models;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Net.Http;

namespace EvroTro.ViewModels
{
    public abstract partial class PageModelBase : FreshBasePageModel, IDisposable
    {
        async Task ContentUpdate()
        {
            var packageUpdateModel = new PackageUpdateModel
            {
                LastGetDateTime = LastGetPackagesDateTime,
                ContentVersionNo = ContentVersionNo,
                Packages = null
            };

            var connected = await ConnectivityHandler();

            // With no connection it returns quietly and leaves the saved time and version
            // unchanged.
            if(connected.Equals(false)) return;

            // Starts as an empty response so it is never null, even if the lambda below never
            // assigns it.
            EvroTroApiResponse<IEnumerable<DailyPackageUpdateModel>> result = new EvroTroApiResponse<IEnumerable<DailyPackageUpdateModel>>();

            // Only HttpRequestException is handed to the retry helper, with 3 as its count.
            await RetryOnExceptionAsync<HttpRequestException>(3, Network, async () =>
             {
                 result = await this.networkService.GetUpdatedPackages(packageUpdateModel).ConfigureAwait(false);
             });

            var apiErrorCode = await ApiErrorHandler(result);

            // An invalid token logs the user out instead of applying any update.
            if (apiErrorCode.Equals(ApiErrorCode.TokenInvalid))
            {
                await LogOut();
                return;
            }

            else if (apiErrorCode.Equals(ApiErrorCode.ApiNull)){return;}

            // Only the first returned item is used; null Data gives a null model.
            var model = result.Data?.First();

            if (model != null)
            {
                // Saved before the prompt decision, so the stored version advances even when no
                // packages changed.
                LastGetPackagesDateTime = model.LastGetDateTime;
                ContentVersionNo = model.CurrentVerionNo;

                // For example, version 12 is shown as " (12)".
                ContentVersion.Value = " (" + ContentVersionNo.ToString() + ")";
            }

            // Prompts only when there are updated packages or the override flag is set.
            if (model == null || (model.UpdatedPackages == null && model.OverridePackages == false))
            {
                return;
            }

            var screenResult = await ShowMessageBoxPage(AppResources.ContentUpdateMessage);

            // The update model is passed as init data once the message box is closed.
            await CoreMethods.PushPageModel<SplashScreenPageModel>(model);
        }

        async Task Login()
        {
            this.authService.Login();
        }


        async Task RatingRequest()
        {
            try
            {
                // The Chinese market gets an in-app rating popup until the user has completed a
                // rating; other markets get the platform store review prompt.
                if (IsChineseMarket)
                {
                    if (IsUserCompleteRating) return;

                    var popup = (PopupPage)FreshPageModelResolver.ResolvePageModel<ChinaRatingPopUpPageModel>();

                    await PopupNavigation.Instance.PushAsync(popup);
                }

                else
                {
                    await CrossStoreReview.Current.RequestReview(false);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// These async void helpers each show one localized message, and callers cannot await them.
        /// </summary>
        async void WeChatLoginException()
        {
            var screenResult = await ShowMessageBoxPage(AppResources.WeChatLoginFailed);
        }


        async void ServerIssueException()
        {
            var screenResult = await ShowMessageBoxPage(AppResources.serverissuemessage);
        }

        async void ReEnterException()
        {
            var screenResult = await ShowMessageBoxPage(AppResources.pleasetryagain);
        }
    }
}
