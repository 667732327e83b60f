/*
 * Handles the home page's account actions: logout runs only while the device is online, a
 * subscription URI is opened, purchase-restore message boxes are shown, and popups are pushed for
 * choosing app culture or for unbinding an account.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Enums;
using EvroTro.Helpers;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Internals;
using FreshMvvm;
using EvroTro.Pages.PopUpPage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.ViewModels;
using Plugin.SimpleAudioPlayer;

namespace EvroTro.Pages.HomePage
{
    public partial class HomePageModel3 : PageModelBase
    {
        private async Task DoLogOut()
        {
            // When offline, LogOut is skipped and a toast asks the user to check the connection.
            if (CrossConnectivity.Current.IsConnected)
            {
                await LogOut();
            }
            else
            {
                UserDialogs.Instance.Toast("" + AppResources.pleasecheckyourinternetconnection);
            }
        }

        void DoSubscription()
        {
            Device.OpenUri(new Uri("" + AppConstants.AndroidSubID));
        }

        async void DoPurhcasesRestore()
        {
            var result = await ShowMessageBoxPage(AppResources.msgNoPurchaseFound);

        }


        public async void DoPurhcasesRestoreCommand()
        {
            var result = await ShowMessageBoxPage(AppResources.msgNoPurchaseRestore);
        }

        async void ShowChooseAppCulture()
        {
            // The resolved page must be a PopupPage to go on the popup stack; any other page type
            // makes this cast throw.
            var popup = (PopupPage)FreshPageModelResolver.ResolvePageModel<ChooseAppCulturePageModel>();
            await PopupNavigation.PushAsync(popup);
        }

        async void OpenParentVerificationForBindAccount()
        {
            // A non-empty BindAccountUserId opens the unbind popup; a null or empty one shows the
            // privacy policy agreement instead.
            if (!string.IsNullOrEmpty(_userData.LoadProfile().BindAccountUserId))
            {
                await PopupNavigation.Instance.PushAsync((PopupPage)FreshPageModelResolver.ResolvePageModel<UnbindAccountPageModel>());
            }
            else
            {
                await ShowAgreementPopupPage(AppConstants.PrivacyPolicyText, false, true);
            }
        }
    }
}
