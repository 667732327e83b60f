/*
 * Holds the home page model's command handlers for opening the purchase page, restoring in-app
 * purchases, showing message popups, checking for content updates and reacting to a messaging
 * string. The restore routine runs one of two paths. On Android in the Chinese market it reads
 * purchased product ids from the app's own API for the bound account. Otherwise it reads them from
 * the platform billing service and forwards unacknowledged Android purchases to the API for
 * verification. Both paths then save and reload the profile and report the outcome on the main
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Helpers;
using EvroTro.InAppPurchase;
using EvroTro.Pages.CreatorPackagesPage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using EvroTro.ViewModels;
using FreshMvvm;
using Xamarin.Forms;

namespace EvroTro.Pages.HomePage
{
    public partial class HomePageModel3 : PageModelBase
    {
        private async Task ExecuteClickStartNowButtonCommand()
        {
            try
            {
                PlayBubbleSoundEffect();

                // Opens the purchase page, passing the currently presented tab so that page starts
                // in the same context.
                await CoreMethods.PushPageModel<IPAMainPageModel>(IPAMainPageModel.CreateInitParameters(PageModelBase.CurrentPresentedTab.Value));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Restores purchases; the loading dialog stays up until the using block exits, including
        /// on each early return.
        /// </summary>
        async void myTime()
        {
			try
			{
                var userProfile = _userData.LoadProfile();
                bool isInitialVip = userProfile.IsUserVip;
                // Stays true unless a VIP purchase is found for a user who was not VIP when
                // loading began; it picks which popup ends the routine.
                bool isRestoreProcessEnabled = true;

                using (var dialog = UserDialogs.Instance.Loading(AppResources.Loading, null, null, true))
                {
                    // Chinese-market Android builds use the server's purchase record, keyed by the
                    // bound account, instead of the billing service.
                    if (Settings.IsChineseMarket && Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                    {
                        var isBindAccount = await IsBindAccount();

                        if (!isBindAccount)
                        {
                            // Popups are queued on the main thread because this code resumes after
                            // awaits and may not be on the UI thread.
                            Device.BeginInvokeOnMainThread(() => DisplayAlertForFailedRestorePurchase("Account Not Bound"));
                            return;
                        }

                        var result = await _evroTroApi.GetUserPurchase(new BindAccountModel() { bind_account_user_id = userProfile.BindAccountUserId });
                        var purchaseList = result.Data;

                        if (purchaseList == null || !purchaseList.Any())
                        {
                            Device.BeginInvokeOnMainThread(() => DisplayAlertForFailedRestorePurchase("No Purchase Item Found"));
                            return;
                        }

                        // Example: a profile with IsUserVip false and a list containing the VIP id
                        // becomes VIP, and the routine ends with the "Already Purchased" popup
                        // rather than the success one.
                        if (purchaseList.Contains(AppConstants.VIPAccountProductId) && !isInitialVip)
                        {
                            isRestoreProcessEnabled = false;
                            userProfile.IsUserVip = true;
                        }
                    }
                    else
                    {
                        if(Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                        {
                            // Only Android connects to billing explicitly before restoring; other
                            // platforms go straight to the restore call.
                            bool isconnected = await _inAppPurchase.ConnectBillingAsync();

                            if (!isconnected)
                            {
                                Device.BeginInvokeOnMainThread(() => DisplayAlertForFailedRestorePurchase("Fail to connect Billing service"));
                                return;
                            }
                        }

                        IEnumerable<InAppBillingPurchase> purchases = await _inAppPurchase.RestorePurchase(EvroTro.InAppPurchase.ItemType.InAppPurchase);

                        if (purchases == null || !purchases.Any())
                        {
                            Device.BeginInvokeOnMainThread(() => DisplayAlertForFailedRestorePurchase("No Purchase Item Found"));

                            return;
                        }

                        foreach (InAppBillingPurchase purchase in purchases)
                        {
                            // Entries in any state other than PURCHASED are skipped entirely, so
                            // they neither grant VIP nor get verified.
                            if (purchase.PurchaseState == EvroTro.InAppPurchase.PurchaseState.PURCHASED)
                            {
                                if (purchase.ProductId == AppConstants.VIPAccountProductId && !isInitialVip)
                                {
                                    isRestoreProcessEnabled = false;
                                    userProfile.IsUserVip = true;
                                }

                                // Each unacknowledged Android purchase is sent to the API one at a
                                // time; an exception here jumps to the catch and skips saving the
                                // profile.
                                if (!purchase.IsAcknowledged && Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                                {
                                    var verifyModel = new InAppPurchaseVerifyModel()
                                    {
                                        PackageName = "com.bulletin.evrotro.prod",
                                        PurchaseToken = purchase.PurchaseToken,
                                        ProductId = purchase.ProductId
                                    };
                                    await _evroTroApi.GooglePlayBillingVerify(verifyModel);
                                }
                            }
                        }
                    }

                    // Runs on both paths and saves the profile even when nothing changed;
                    // LoadMyProfile then refreshes the page from the saved data.
                    _userData.SaveProfile(userProfile);

                    await LoadMyProfile();

                    // If the user was already VIP, or no VIP product was found, the flag is still
                    // true and the success popup is shown.
                    if (isRestoreProcessEnabled)
                    {
                        Device.BeginInvokeOnMainThread(() => DisplayAlertForSuccessRestorePurchase());
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() => DisplayAlertForFailedRestorePurchase("Already Purchased"));
                    }
                }
            }
			catch (Exception e)
			{
				// Any exception from either path is shown to the user as its raw message instead
				// of propagating out of this async void method.
				Device.BeginInvokeOnMainThread(async () => await ShowMessageBoxPage(e.Message));
			}
			finally 
			{
				// Runs on every exit, including the early returns and the Chinese-market path.
				await _inAppPurchase.DisconnectBillingAsync();
            }

        }

        async void DisplayAlertForMessage()
        {
            string alertTitle = String.Empty;

            // The constant becomes the alert body only when it differs from an empty string.
            if (!AppConstants.FacebookKeyHash.Equals(String.Empty))
            {
                alertTitle = AppConstants.FacebookKeyHash;
            }

            await CoreMethods.DisplayAlert("Facebook Share:", alertTitle, AppResources.ok);
        }

        async void DisplayAlertForFailedRestorePurchase(string reason)
        {
            await ShowMessageBoxPage(reason);
        }

        async void DisplayAlertForSuccessRestorePurchase()
        {
            await ShowMessageBoxPage(AppResources.msgRestorePurchaseSuccess);
        }

        async void ExecuteCheckNewContentAvailableCommand()
        {
            await CheckContentUpdateAvailable();
        }

        async void ExecutePrivacyPolicyCommand()
        {
            await ShowAgreementPopupPage(AppConstants.PrivacyPolicyText, false, false);
        }

        async void ExecuteRefreshCommand()
        {
            // Sets the refresh indicator before the update check and clears it after the check
            // completes.
            IsRefreshing.Value = true;

            await CheckContentUpdateAvailable();

            IsRefreshing.Value = false;
        }

        async void OnMessageReceived(string message)
        {
            // Only this exact message string triggers an action; every other message is ignored.
            if (message == "DisplayMainLevelList")
            {
                await DisplayMainLevelList();
            }
        }
    }
}
