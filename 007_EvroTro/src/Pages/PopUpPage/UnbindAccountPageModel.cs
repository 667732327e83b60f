/*
 * Runs the OK action of a popup that unlinks the user's bound account. After a connectivity check,
 * it calls the API under a loading dialog. On success it clears the bound-account fields of the
 * stored profile and saves it. The result message is queued onto the main thread, a sync message
 * is broadcast, and the base OK handler runs; exceptions show the failure message and still run
 * it.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages.Abstractions;
using EvroTro.Services.Data;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using Xamarin.Forms;
using Plugin.Connectivity;

namespace EvroTro.Pages.PopUpPage
{
    public class UnbindAccountPageModel : OkCancelPopupPageModel
    {
        private readonly IEvroTroApi _evroTroApi;
        private readonly IUserData _userData;


        public UnbindAccountPageModel(IEvroTroApi evroTroApi, IUserData userData)
        {
            Title.Value = AppResources.UnbindAccountTitle;
            _evroTroApi = evroTroApi;
            _userData = userData;
        }


        protected override async Task OnOk()
        {
            try
            {
                // When offline, only a toast is shown and the method returns without calling the
                // API or the base OK handler.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    UserDialogs.Instance.Toast(AppResources.CheckYourInternetConnections + AppResources.pleasecheckyourinternetconnection);
                    return;
                }

                using (UserDialogs.Instance.Loading(AppResources.Loading))
                {
                    var response = await _evroTroApi.UnbindAccount(new RequestModel());
                    var apiErrorCode = await Common.ApiErrorHandler(response);
                    // An invalid token logs out and a null-API code just returns, so both skip the
                    // sync message and the base OK handler; other codes go on to the Success and
                    // Data check.
                    switch (apiErrorCode)
                    {
                        case ApiErrorCode.TokenInvalid:
                            await LogOut();
                            return;
                        case ApiErrorCode.ApiNull:
                            return;
                    }

                    if (response.Success && response.Data)
                    {
                        // The profile is reloaded from storage first, so the saved copy differs
                        // from the stored one only in the four reset fields.
                        Profile.Value = _userData.LoadProfile();
                        Profile.Value.BindAccountAccessToken = string.Empty;
                        Profile.Value.BindAccountTypeId = null;
                        Profile.Value.BindAccountUserId = string.Empty;
                        Profile.Value.BindAccountUsername = string.Empty;
                        _userData.SaveProfile(Profile.Value);

                        Device.BeginInvokeOnMainThread(OnUnbindSuccess);
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(OnUnbindFail);
                    }
                }

                // Sent after both success and failure results, once the loading dialog has been
                // disposed.
                MessagingCenter.Send("UnbindAccount_SyncUserProfile", "");
                await base.OnOk();
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(OnUnbindError);
                await base.OnOk();
            }
        }

        private async void OnUnbindSuccess()
        {
            await ShowMessageBoxPage(AppResources.UnbindAccountSuccess);
        }

        private async void OnUnbindFail()
        {
            await ShowMessageBoxPage(AppResources.UnbindAccountFail);
        }

        private async void OnUnbindError()
        {
            await ShowMessageBoxPage(AppResources.UnbindAccountFail);
        }
    }
}
