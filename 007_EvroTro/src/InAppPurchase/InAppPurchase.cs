/*
 * Drives subscription purchases through the cross-platform in-app billing plugin and checks them
 * against the app's own server API. MakePurchase is the entry point. CheckItemPurchase asks the
 * server whether the user is already VIP, and its result code selects PurchaseItem for a new
 * subscription, ChangeSubscribedItems for a switch of plan, or no store call at all. The final
 * code is then turned into a localized message shown in a popup. Results travel between methods as
 * strings that are either a private code constant or localized error text. Each store operation
 * connects first and disconnects in a finally block, and RestorePurchase separately restores VIP
 * status from the newest purchased subscription.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Interfaces;
using EvroTro.Pages;
using EvroTro.Pages.PopUpPage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using FreshMvvm;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Reactive.Bindings;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using AccountSubscriptionType = EvroTro.Services.Data.Models.AccountSubscriptionType;

namespace EvroTro.InAppPurchase
{
    /// <summary>
    /// Implements the app's purchase interface. Across calls it keeps only the resolved services
    /// and the last store purchase.
    /// </summary>
    public class InAppPurchase : EvroTro.Interfaces.IInAppPurchase
    {
        /// <summary>
        /// Both services are resolved from the FreshIOC container when an instance is built, so
        /// they must already be registered before construction.
        /// </summary>
        protected readonly IEvroTroApi _evroTroApi = FreshIOC.Container.Resolve<IEvroTroApi>();
        private readonly IUserData _userData = FreshIOC.Container.Resolve<IUserData>();
        /// <summary>
        /// Holds the last purchase returned by the store and is written by both PurchaseItem and
        /// ChangeSubscribedItems. PurchaseItem reads its token and state after the server receipt
        /// check, so the value reflects whichever call ran most recently.
        /// </summary>
        Plugin.InAppBilling.Abstractions.InAppBillingPurchase _billingPurchase;

        readonly ReactiveProperty<UserProfileV2> _Profile = new ReactiveProperty<UserProfileV2>();
        public ReactiveProperty<UserProfileV2> Profile => _Profile;

        public InAppPurchase()
        {

        }

        /// <summary>
        /// These result codes share the returned string with localized error text. Every check
        /// therefore compares the exact value with Equals.
        /// </summary>
        static string purchaseSuccess = "PurchaseSuccess";
        static string purchaseError = "PurchaseError";
        static string vipPurchaseSuccess = "VIPPurchaseSuccess";
        static string changeSubscribedItemSuccess = "ChangeSubscribedItemSuccess";
        static string receiptChangeSubscriptionSuccess = "ReceiptChangeSubscriptionSuccess"; //訂閱變更
        static string receiptPurchasedCancel = "ReceiptPurchasedCancel"; // 取消
        static string receiptPurchased = "ReceiptPurchased";
        static string receiptSubscribed = "ReceiptSubscribed"; // 已經訂閱
        static string receiptError = "ReceiptError";
        static string receiptPending = "ReceiptPending";

        /// <summary>
        /// Returns the final result code or error text, and also shows a popup for it unless the
        /// text is empty. Example: a non-VIP user gets receiptPurchased from the check, so
        /// PurchaseItem runs. If both verifications pass, it returns vipPurchaseSuccess, which sets
        /// Settings.IsVIP and shows the became-VIP message.
        /// </summary>
        public async Task<string> MakePurchase(string productId)
        {
            string message;
            // No verifier is passed here; CheckItemPurchase does not use one.
            var result = await CheckItemPurchase(productId, null);
            IInAppBillingVerifyPurchase verifyPurchase = null;

            // Only these two check results lead to a store call. receiptSubscribed, empty results
            // and error text go straight to the message mapping.
            if (result.Equals(receiptPurchased))
            {
                // PurchaseItem needs this platform verifier once the store reports Purchased or
                // PaymentPending.
                verifyPurchase = DependencyService.Get<IInAppBillingVerifyPurchase>();
                result = await PurchaseItem(productId, verifyPurchase);
            }
            else if (result.Equals(receiptChangeSubscriptionSuccess))
            {
                verifyPurchase = DependencyService.Get<IInAppBillingVerifyPurchase>();
                result = await ChangeSubscribedItems(productId, verifyPurchase);
            }

            if (result.Equals(vipPurchaseSuccess))
            {
                Settings.IsVIP = true;
                message = AppResources.YouHaveBecomeVIPMember;
            }
            else if (result.Equals(receiptError))
            {
                message = AppResources.ReceiptVerifyFailed;
            }
            else if (result.Equals(receiptSubscribed))
            {
                message = AppResources.SubscribeAlready;
            }
            else if (result.Equals(receiptPurchasedCancel))
            {
                message = AppResources.purchasecancel;
            }
            else if (result.Equals(changeSubscribedItemSuccess))
            {
                message = AppResources.SuccessfullyChangeSubscriptionPlan;
            }
            else
            {
                // Any other result, such as purchaseError or localized failure text, is shown as
                // it stands.
                message = result;
            }

            // Empty results come from early exits (no connectivity, invalid token, null API reply,
            // no bound account), and no popup is shown for them. The popup is queued on the main
            // thread without being awaited, so the method returns before the user closes it.
            if (!message.Equals(string.Empty))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavAcctBindMsg(message);
                });
            }

            return result;
        }

        /// <summary>
        /// Decides what MakePurchase should do from the server's VIP info rather than the store's
        /// purchase list. The store connection only confirms that billing is available. Returns
        /// receiptPurchased for a non-VIP user, receiptSubscribed when the VIP product matches
        /// productId, receiptChangeSubscriptionSuccess when it differs, an empty string on early
        /// exits, or localized error text.
        /// </summary>
        public async Task<string> CheckItemPurchase(string productId, IInAppBillingVerifyPurchase verifyPurchase = null)
        {
            if (!await Common.ConnectivityHandler())
                return string.Empty;

            string result = string.Empty;

            var billing = CrossInAppBilling.Current;

            // Created after the connectivity check, so the early return above has nothing to
            // dispose; the finally block closes it on every later path.
            var loading = Acr.UserDialogs.UserDialogs.Instance.Loading(AppResources.Loading);

            result = string.Empty;
            var productItem = string.Empty;

            try
            {
                var isSuccess = await billing.ConnectAsync(Plugin.InAppBilling.Abstractions.ItemType.Subscription);
                if (!isSuccess)
                {
                    result = AppResources.IAPfailed;
                    return result;
                }

                var apiResult = await _evroTroApi.GetVIPInfo(new RequestModel());
                var errorCodeResult = await Common.ApiErrorHandler(apiResult);

                // These early returns still run the finally block, so the store is disconnected
                // and the loading dialog disposed.
                if (errorCodeResult.Equals(ApiErrorCode.TokenInvalid))
                {
                    return string.Empty;
                }

                if (errorCodeResult.Equals(ApiErrorCode.ApiNull))
                {
                    return string.Empty;
                }

                if (apiResult.Data.IsVipUser)
                {
                    // The server stores the Apple product id. On other platforms it is mapped to
                    // the matching Google id so it can be compared with the requested productId.
                    if (Device.RuntimePlatform == AppConstants.iOSPlatform)
                    {
                        productItem = apiResult.Data.ProductId;
                    }
                    else
                    {
                        // If the server id matches neither Apple id, productItem stays empty, so
                        // the comparison below fails and the result is
                        // receiptChangeSubscriptionSuccess.
                        if (apiResult.Data.ProductId == AppConstants.AppleProductId1Month)
                            productItem = AppConstants.GoogleProductId1Month;
                        else if (apiResult.Data.ProductId == AppConstants.AppleProductId1Year)
                            productItem = AppConstants.GoogleProductId1Year;
                    }

                    if (productItem != null)
                    {
                        // Example: a VIP user on Android whose server product is
                        // AppleProductId1Month asks for GoogleProductId1Year. The mapping gives
                        // GoogleProductId1Month, which differs, so MakePurchase goes on to
                        // ChangeSubscribedItems.
                        string errString = productItem.Equals(productId) ?
                            receiptSubscribed : receiptChangeSubscriptionSuccess;

                        result = errString;
                    }
                }
                else
                {
                    result = receiptPurchased;
                }

            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                // The exception text is appended to the localized prefix, and MakePurchase later
                // shows the combined text directly.
                result = AppResources.IAPfailed + purchaseEx.Message;
            }
            catch (Exception ex)
            {
                result = AppResources.CheckPurchaseFail + ex.Message;
            }
            finally
            {
                await billing.DisconnectAsync();

                loading?.Dispose();
                loading = null;
            }

            return result;
        }

        /// <summary>
        /// Buys a new subscription in three stages. The server first issues an order id, then the
        /// store purchase runs with that id as payload, and the result is checked by the server
        /// receipt API and then by verifyPurchase. On success the server's VIP info is fetched
        /// again and saved into the local profile. verifyPurchase must be non-null whenever the
        /// store reports Purchased or PaymentPending.
        /// </summary>
        public async Task<string> PurchaseItem(string productId, IInAppBillingVerifyPurchase verifyPurchase = null)
        {
            string result = string.Empty;
            string orderId = string.Empty;
            var billing = CrossInAppBilling.Current;
            // The profile is loaded before the connectivity check, so it is read even when the
            // method returns early.
            var profile = _userData.LoadProfile();

            if (!await Common.ConnectivityHandler())
                return string.Empty;

            var loading = Acr.UserDialogs.UserDialogs.Instance.Loading(AppResources.Loading);

            try
            {
                // The order names the product being bought.
                var apiResult = await _evroTroApi.GetNewOrder(new UserOrderModel
                {
                    ProductId = productId
                });

                var errorCodeResult = await Common.ApiErrorHandler(apiResult);

                if (errorCodeResult.Equals(ApiErrorCode.TokenInvalid))
                {
                    return string.Empty;
                }

                if (errorCodeResult.Equals(ApiErrorCode.ApiNull))
                {
                    return string.Empty;
                }

                // A user without a bound account gets the bind-account alert on the main thread
                // instead of a purchase. The method returns empty so MakePurchase shows nothing
                // further.
                if (errorCodeResult.Equals(ApiErrorCode.NoBindAccount))
                {
                    Device.BeginInvokeOnMainThread(() => OnCancel());

                    return string.Empty;
                }

                // The server's order id becomes the store payload, so no purchase starts without
                // one.
                if (apiResult.Data == null)
                {
                    result = AppResources.IAPfailed;
                    return result;
                }

                orderId = apiResult.Data;

                var connected = await billing.ConnectAsync(Plugin.InAppBilling.Abstractions.ItemType.Subscription);

                if (!connected)
                {
                    result = AppResources.IAPfailed;
                    return result;
                }

                //try to purchase item
                try
                {
                    // Passing the server order id ties this store transaction to the order created
                    // above.
                    var purchase = await billing.PurchaseAsync(productId, Plugin.InAppBilling.Abstractions.ItemType.Subscription, orderId);
                    _billingPurchase = purchase;

                    //possibility that a null came through.
                    if (_billingPurchase == null)
                    {
                        //did not purchase 
                        result = purchaseError;
                    }
                    else
                    {
                        // Recorded for any non-null purchase before its state is looked at,
                        // including canceled or failed ones.
                        // The store receipt goes to the server, which answers whether it holds the purchase.
                        var receipt = new InAppPurchaseVerifyModel
                        {
                            PurchaseToken = _billingPurchase.PurchaseToken,
                            ProductId = productId,
                            PackageName = AppConstants.PackageName
                        };
                        // The receipt endpoint is chosen by platform: iOS goes to the Apple
                        // endpoint and every other platform to Google Play.
                        var iapPurchaseResult = Xamarin.Forms.Device.RuntimePlatform == AppConstants.iOSPlatform
                            ? await _evroTroApi.ApplePurchaseVerify(receipt)
                            : await _evroTroApi.GooglePlayBillingVerify(receipt);

                        var checkApiErrorResult = await Common.ApiErrorHandler(iapPurchaseResult);

                        if (checkApiErrorResult.Equals(ApiErrorCode.TokenInvalid))
                        {
                            return string.Empty;
                        }

                        if (checkApiErrorResult.Equals(ApiErrorCode.ApiNull))
                        {
                            return string.Empty;
                        }

                        // When the server rejects the receipt, its own error message becomes the
                        // result, and the store state below is never examined.
                        if (!iapPurchaseResult.Data)
                            return iapPurchaseResult.ErrorMessage;
                    }

                    // A null purchase reaches this chain only after purchaseError was set. The
                    // null-conditional checks then leave that value unchanged. Any state not
                    // listed here leaves the result empty.
                    if (_billingPurchase?.State == Plugin.InAppBilling.Abstractions.PurchaseState.Canceled)
                    {
                        result = receiptPurchasedCancel;
                    }
                    else if (_billingPurchase?.State == Plugin.InAppBilling.Abstractions.PurchaseState.Purchased)
                    {
                        result = purchaseSuccess;
                    }
                    else if (_billingPurchase?.State == Plugin.InAppBilling.Abstractions.PurchaseState.Failed)
                    {
                        result = purchaseError;
                    }
                    else if (_billingPurchase?.State == Plugin.InAppBilling.Abstractions.PurchaseState.PaymentPending)
                    {
                        result = receiptPending;
                    }

                    // Pending payments are handled like completed ones. Both must pass
                    // verifyPurchase to become vipPurchaseSuccess; otherwise the result is
                    // receiptError.
                    if (result.Equals(purchaseSuccess) || result.Equals(receiptPending))
                    {
                        var purchaseToken = _billingPurchase.PurchaseToken;
                        var productIdStr = _billingPurchase.ProductId;
                        var transationId = _billingPurchase.Id;

                        //server validation
                        if (await verifyPurchase.VerifyPurchase(purchaseToken, null, productIdStr, transationId))
                        {
                            result = vipPurchaseSuccess;

                            // The task is awaited once inside the ApiErrorHandler call. Reading
                            // localProfile.Result afterwards does not block because the task has
                            // already completed.
                            var localProfile = _evroTroApi.GetVIPInfo(new RequestModel());
                            var getProfileResult = await Common.ApiErrorHandler(await localProfile);

                            if (getProfileResult.Equals(ApiErrorCode.TokenInvalid))
                            {
                                return string.Empty;
                            }

                            if (getProfileResult.Equals(ApiErrorCode.ApiNull))
                            {
                                return string.Empty;
                            }

                            if (localProfile != null && localProfile.Result.Data != null)
                            {
                                profile.UserVip.SubscriptionType = localProfile.Result.Data.IsVipUser ? AccountSubscriptionType.VIP : AccountSubscriptionType.Normal;
                                if (profile.UserVip.SubscriptionType == AccountSubscriptionType.VIP)
                                {
                                    // Value assumes the server sends an expiration date for VIP
                                    // users. A missing one throws, and the outer catch turns it
                                    // into IAPfailed plus the exception text.
                                    profile.UserVip.VIPExpirationDate = localProfile.Result.Data.VIPExpirationDate.Value;
                                }
                                // The store token and product id are stored so the local profile
                                // records which subscription made the user VIP.
                                profile.UserVip.ReceiptData = purchaseToken;
                                profile.UserVip.ProductId = productIdStr;

                                // The profile is saved only when fresh VIP data arrived. Otherwise
                                // vipPurchaseSuccess is still returned and the stored profile is
                                // left unchanged.
                                _userData.SaveProfile(profile);
                            }
                        }
                        else
                        {
                            result = receiptError;
                        }
                    }
                }
                catch (InAppBillingPurchaseException pur) //需小心處理
                {
                    // Store errors raised during PurchaseAsync become localized messages. Only
                    // unlisted error kinds have the exception text appended.
                    switch (pur.PurchaseError)
                    {
                        case PurchaseError.UserCancelled:
                            result = AppResources.purchasecancel;
                            break;
                        case PurchaseError.AppStoreUnavailable:
                            result = AppResources.AppStoreUnavailable;
                            break;
                        case PurchaseError.BillingUnavailable:
                            result = AppResources.BillingUnavailable;
                            break;
                        case PurchaseError.GeneralError:
                            result = AppResources.IAPfailed;
                            break;
                        case PurchaseError.ItemUnavailable:
                            result = AppResources.ItemUnavailable;
                            break;
                        default:
                            result = AppResources.IAPfailed + pur.Message;
                            break;
                    }
                }

            }
            catch (InAppBillingPurchaseException ex)
            {
                // Catches billing exceptions thrown outside the inner purchase block, for example
                // by ConnectAsync.
                result = AppResources.IAPfailed + ex.Message;
            }
            catch (Exception ex)
            {
                result = AppResources.IAPfailed + ex.Message;
            }
            finally
            {
                // This block runs on every return path above, including the early returns, so the
                // connection and the dialog are released before the result is handed back.
                await billing.DisconnectAsync();

                loading?.Dispose();
                loading = null;
            }
            return result;
        }

        /// <summary>
        /// Starts a store purchase for the new plan without a server order or receipt check. Any
        /// non-null purchase counts as changeSubscribedItemSuccess, whatever its state. Unlike the
        /// other store methods, it does not check connectivity first.
        /// </summary>
        public async Task<string> ChangeSubscribedItems(string productId, IInAppBillingVerifyPurchase verifyPurchase = null)
        {
            var result = string.Empty;
            var billing = CrossInAppBilling.Current;
            var loading = Acr.UserDialogs.UserDialogs.Instance.Loading(AppResources.Loading);

            //must be connected before anything else
            try
            {
                var isSuccess = await billing.ConnectAsync(Plugin.InAppBilling.Abstractions.ItemType.Subscription);

                if (!isSuccess)
                {
                    // A failed connection is reported as CheckPurchaseFail here, whereas
                    // PurchaseItem reports IAPfailed.
                    result = AppResources.CheckPurchaseFail;
                    return result;
                }

                //try to purchase item
                _billingPurchase = await billing.PurchaseAsync(productId, Plugin.InAppBilling.Abstractions.ItemType.Subscription, GeneratePayload());

                // The payload for this purchase is a random string from GeneratePayload rather
                // than a server order id.
                if (_billingPurchase == null)
                {
                    result = purchaseError;
                }
                else
                {
                    result = changeSubscribedItemSuccess;
                }
            }
            catch (InAppBillingPurchaseException pur)
            {
                switch (pur.PurchaseError)
                {
                    case PurchaseError.UserCancelled:
                        result = AppResources.purchasecancel;
                        break;
                    case PurchaseError.AppStoreUnavailable:
                        result = AppResources.AppStoreUnavailable;
                        break;
                    case PurchaseError.BillingUnavailable:
                        result = AppResources.BillingUnavailable;
                        break;
                    case PurchaseError.GeneralError:
                        result = AppResources.IAPfailed;
                        break;
                    case PurchaseError.ItemUnavailable:
                        result = AppResources.ItemUnavailable;
                        break;
                    default:
                        result = AppResources.IAPfailed + pur.Message;
                        break;
                }
            }
            catch (Exception ex)
            {
                result = AppResources.IAPfailed + ex.Message;
            }
            finally
            {
                await billing.DisconnectAsync();

                loading?.Dispose();
                loading = null;
            }

            return result;
        }

        /// <summary>
        /// Shows msg in the message box popup and completes only when the page model's
        /// TaskCompletionSource is set, returning its boolean. The cast assumes the resolved page
        /// is a PopupPage bound to a MessageBoxPageModel. Callers on background paths queue it
        /// through BeginInvokeOnMainThread.
        /// </summary>
        private async Task<bool> NavAcctBindMsg(string msg)
        {
            var bindPopup = (PopupPage)FreshPageModelResolver.ResolvePageModel<MessageBoxPageModel>(msg);
            await PopupNavigation.Instance.PushAsync(bindPopup);
            return await (bindPopup.GetModel() as MessageBoxPageModel).taskCompletion.Task;
        }

        /// <summary>
        /// Builds a 16-character payload from 16 random bytes, each mapped into the 36-character
        /// alphabet by remainder. Example: byte 200 gives 200 % 36 = 20, which is U; byte 7 gives
        /// H.
        /// </summary>
        private string GeneratePayload()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var bytes = new byte[16];

            // A cryptographic generator fills the bytes, and the using block disposes it straight
            // afterwards.
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }

            return new string(bytes.Select(b => chars[b % chars.Length]).ToArray());
        }

        /// <summary>
        /// Restores VIP status from the newest purchased subscription the store reports. The
        /// server's restore answer decides the popup: no account found, VIP with updated profile
        /// fields, or expired. Returns true when a purchased transaction was found and the server
        /// call passed the error checks, even if the user turned out not to be VIP, and false
        /// otherwise.
        /// </summary>
        public async Task<bool> RestorePurchase()
        {
            var billing = CrossInAppBilling.Current;

            var profile = _userData.LoadProfile();

            //must be connected before anything else
            try
            {
                // This return happens before any loading dialog exists. The outer finally still
                // calls DisconnectAsync even though no connection was opened.
                if (!await Common.ConnectivityHandler())
                    return false;

                // The inner try/finally closes this dialog before the outer catch blocks show an
                // error popup.
                var loading = Acr.UserDialogs.UserDialogs.Instance.Loading(AppResources.Loading);
                var result = false;

                try
                {
                    var isRestoreSuccess = await billing.ConnectAsync(Plugin.InAppBilling.Abstractions.ItemType.Subscription);

                    if (!isRestoreSuccess)
                    {
                        return false;
                    }

                    //check purchases
                    var purchases = await billing.GetPurchasesAsync(Plugin.InAppBilling.Abstractions.ItemType.Subscription);

                    if (purchases != null && purchases.Any())
                    {
                        //check if there are any previous purchases                        
                        var tPurchase = purchases
                            .Where(p => p.State == Plugin.InAppBilling.Abstractions.PurchaseState.Purchased)
                            .OrderByDescending(t => t.TransactionDateUtc)
                            .FirstOrDefault();

                        if (tPurchase != null)
                        {
                            // The same restore endpoint is called on every platform, using the
                            // store transaction id.
                            var iapRestoreResult = await _evroTroApi.RestoreAppleSubscription(new TransactionIdModel
                            {
                                TransactionId = tPurchase.Id,
                            });

                            var errorCodeResult = await Common.ApiErrorHandler(iapRestoreResult);

                            if (errorCodeResult.Equals(ApiErrorCode.ApiNull))
                            {
                                return false;
                            }

                            if (errorCodeResult.Equals(ApiErrorCode.TokenInvalid))
                            {
                                return false;
                            }

                            if (iapRestoreResult.Data == null)
                            {
                                await NavAcctBindMsg(AppResources.noaccountfound);
                            }
                            else
                            {
                                if (iapRestoreResult.Data.IsVipUser)
                                {
                                    var receiptData = iapRestoreResult.Data.ReceiptData;
                                    var pid = iapRestoreResult.Data.ProductId;
                                    var exDate = iapRestoreResult.Data.VIPExpirationDate;

                                    profile.UserVip.SubscriptionType = AccountSubscriptionType.VIP;
                                    profile.UserVip.ReceiptData = receiptData;
                                    profile.UserVip.ProductId = pid;
                                    // exDate.Value assumes a VIP answer carries an expiration
                                    // date. Otherwise the exception reaches the outer catch and
                                    // its message is shown in a popup.
                                    profile.UserVip.VIPExpirationDate = exDate.Value;
                                    await NavAcctBindMsg(AppResources.restoresubscriptioncompleted);
                                }
                                else
                                {
                                    await NavAcctBindMsg(AppResources.vipexpiredmessage);
                                }
                            }

                            // The result is true here even for the no-data and expired answers,
                            // because a purchased transaction was found.
                            result = true;
                        }
                        else
                        {
                            await NavAcctBindMsg(AppResources.noaccountfound);
                            result = false;
                        }
                    }
                    else
                    {
                        await NavAcctBindMsg(AppResources.noaccountfound);
                        result = false;
                    }

                    return result;
                }
                finally
                {
                    loading?.Dispose();
                    loading = null;
                }
            }
            catch (InAppBillingPurchaseException ex)
            {
                // Errors are shown on the main thread without waiting for the user, and the method
                // returns false at once.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavAcctBindMsg(ex.Message);
                });

                return false;
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavAcctBindMsg(ex.Message);
                });

                return false;
            }
            finally
            {
                // Disconnects on every return path, after the inner finally has already closed the
                // loading dialog.
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// Throws NotSupportedException on every call; no store lookup happens.
        /// </summary>
        public Task<bool> WasItemPurchased(string productId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Declared async void so PurchaseItem can queue it through BeginInvokeOnMainThread.
        /// Nothing waits for the alert to close.
        /// </summary>
        private async void OnCancel()
        {
            await NavAcctBindMsg(AppResources.BindAccountAlertMsg);
        }
    }
}
