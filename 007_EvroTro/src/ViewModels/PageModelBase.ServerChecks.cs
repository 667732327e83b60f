/*
 * Keeps local app data in step with the server: it fetches the content version and store packages,
 * checks whether the account is bound, sends status notices, and shows the agreement popup. The
 * content-version and package fetches retry HTTP failures three times and pass the response to the
 * shared error handler. That handler's code decides what happens next: an invalid token logs the
 * user out, and a null API result ends the method quietly. Results are written to Settings, the
 * local packages store or the profile store.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages.PopUpPage;
using EvroTro.Services.Network.Models;
using FreshMvvm;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace EvroTro.ViewModels
{
    public abstract partial class PageModelBase : FreshBasePageModel, IDisposable
    {
        public virtual async Task CheckContentVersionV2()
        {
            try
            {
                EvroTroApiResponse<int> apiResponse = new EvroTroApiResponse<int>();
                // The response is created before the retry call because the lambda assigns it, and
                // the compiler needs it definitely assigned before it is read afterwards.
                await Common.RetryOnExceptionAsync<HttpRequestException>(3, _retryDelay, async () =>
                {
                    apiResponse = await _evroTroApi.GetContentVersion(new RequestModel());
                });
                var errorCode = await Common.ApiErrorHandler(apiResponse);
                if (errorCode.Equals(ApiErrorCode.TokenInvalid))
                {
                    await LogOut();
                    return;
                }
                else if (errorCode.Equals(ApiErrorCode.ApiNull))
                {
                    return;
                }

                // Error codes other than TokenInvalid and ApiNull fall through to here, so the
                // stored version changes only when the response reports success.
                if (apiResponse.Success)
                {
                    Settings.ContentVersionNo = apiResponse.Data;
                }
            }
            catch (Exception e)
            {
                // Any failure, including one that survives the three retries, is shown to the user
                // instead of being rethrown.
                await ShowMessageBoxPage(e.Message);
            }
        }

        public async Task ShowAgreementPopup(string userId, bool isNeedUpdate, bool isHiddenUpgradeBtn)
        {
            // The page model is resolved together with its navigation parameters, and its page is
            // cast to PopupPage so the popup service can push it.
            var popupPage = (PopupPage)FreshPageModelResolver.ResolvePageModel<AgreementPopupBasePageModel>(AgreementPopupBasePageModel.CreateAgreementPopupNavigationParameters(userId, isNeedUpdate, isHiddenUpgradeBtn));
            await PopupNavigation.Instance.PushAsync(popupPage);
        }

        public async Task LoadAllPackagesFromLocalData()
        {
            try
            {
                // The comparison with true treats a null list and an empty list the same, so the
                // server is called only when nothing is stored locally.
                if (_packagesData.LoadPackages()?.Any() != true)//假如Local沒有任何Packages資料
                {
                    await LoadPackagesFromResponse(await _evroTroApi.GetPackages(new RequestModel()));
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<bool> CheckUserHasBindAccount()
        {
            var hasBindAccount = false;
            var userProfile = _userData.LoadProfile();
            // Without a locally saved bind id, the method returns false without calling the
            // server.
            if (string.IsNullOrEmpty(userProfile.BindAccountUserId))
                return false;

            var apiResponse = await _evroTroApi.CheckHasBindAccountV2(new RequestModel());
            if (apiResponse.Success)
            {
                // An unsuccessful response leaves the result false.
                hasBindAccount = apiResponse.Data;
            }
            return hasBindAccount;
        }

        public async Task NotifyServer(NotifyServerType notifyServerType, string errorMsg = null)
        {
            // When offline, nothing is sent.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                var model = new NotifyServerModel();
                model.notifyServerTypeId = (int)notifyServerType;
                model.notifyServerAppVersion = Settings.LastVersion;
                if (!string.IsNullOrEmpty(errorMsg))
                    model.notifyServerInfo = errorMsg;

                // The returned task is not awaited, so this method finishes before the send
                // completes.
                _evroTroApi.NotifyServer(model);
            }
        }

        public async Task CheckNetworkStatusAndLoadPackages()
        {
            try
            {
                // The request runs only when the connectivity handler returns true.
                if (await Common.ConnectivityHandler())
                {
                    EvroTroApiResponse<Store> apiResponse = new EvroTroApiResponse<Store>();
                    await Common.RetryOnExceptionAsync<HttpRequestException>(3, _retryDelay, async () =>
                    {
                        apiResponse = await _evroTroApi.GetPackages(new RequestModel());
                    });
                    var errorCode = await Common.ApiErrorHandler(apiResponse);
                    // Packages are loaded only on an explicit Success code; any other code is
                    // ignored.
                    if (errorCode.Equals(ApiErrorCode.Success))
                    {
                        await LoadPackagesFromResponse(apiResponse);
                    }
                    else if (errorCode.Equals(ApiErrorCode.TokenInvalid))
                    {
                        await LogOut();
                        return;
                    }
                    else if (errorCode.Equals(ApiErrorCode.ApiNull))
                    {
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async void GoToWechatmainScreen()
        {
            await ShowMessageBoxPage(AppResources.WechatNotInstalled);
        }
    }
}
