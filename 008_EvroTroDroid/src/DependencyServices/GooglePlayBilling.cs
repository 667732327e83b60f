/*
 * Wraps the Google Play Billing client behind the app's purchase interface by turning its listener
 * callbacks into awaitable tasks. Each async operation stores a TaskCompletionSource in a field
 * and starts a billing-client call with this object as the listener. The matching callback
 * (OnBillingSetupFinished, OnSkuDetailsResponse, OnPurchasesUpdated, OnQueryPurchasesResponse or
 * OnConsumeResponse) then completes that task. ConnectBillingAsync must finish with true before
 * PurchaseAsync, GetProductInfoAsync or RestorePurchase, which throw while IsConnected is false.
 * Non-Ok billing results go through CheckBillingResponseCode, which sends a failure record through
 * the injected API and turns known codes into exceptions with user-facing messages.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Com.Android.Billingclient.Api;
using Java.Lang;
using Plugin.CurrentActivity;
using EvroTro.Droid.DependencyServices;
using EvroTro.Services.Network;
using EvroTro.InAppPurchase;

namespace EvroTro.Droid.DependencyServices
{
    /// <summary>
    /// Implements every listener interface itself, so one instance is passed to the builder and to
    /// each query. Deriving from Java.Lang.Object is what lets the Android binding accept it as a
    /// Java listener.
    /// </summary>
    public class GooglePlayBilling : Java.Lang.Object, IInAppPurchase, IPurchasesUpdatedListener, IBillingClientStateListener, ISkuDetailsResponseListener, IConsumeResponseListener, IPurchasesResponseListener
    {
        /// <summary>
        /// Used only to send failure logs from CheckBillingResponseCode.
        /// </summary>
        private IEvroTroApi _evroTroApi;

        private BillingClient BillingClient { get; set; }
        private BillingClient.Builder BillingClientBuilder { get; set; }
        /// <summary>
        /// Set by OnBillingSetupFinished and cleared on disconnect. The public purchase, product
        /// and restore operations check it before touching the client.
        /// </summary>
        private bool IsConnected { get; set; }

        /// <summary>
        /// Read each time it is used, so the builder and the billing flow get whichever activity is
        /// current at call time.
        /// </summary>
        private Android.App.Activity currentActivity => CrossCurrentActivity.Current.Activity;

        /// <summary>
        /// Each field holds only the latest pending request of its kind. A callback completes
        /// whatever task is stored when it arrives, and TrySetResult ignores a task that is already
        /// completed.
        /// </summary>
        private TaskCompletionSource<bool> tcsConnect;
        private TaskCompletionSource<bool> tcsConsume;
        private TaskCompletionSource<System.Collections.Generic.IEnumerable<SkuDetails>> tcsSkuDetail;
        private TaskCompletionSource<(BillingResult billingResult, System.Collections.Generic.IList<Purchase> purchse)> tcsPurchase;
        private TaskCompletionSource<(BillingResult billingResult, System.Collections.Generic.IList<Purchase> purchse)> tcsQueryPurchasedItemList;

        public GooglePlayBilling(IEvroTroApi evroTroApi)
        {
            _evroTroApi = evroTroApi;
        }

        /// <summary>
        /// Builds a new client on every call. The task resolves true when setup reports Ok, and
        /// false when setup fails or the service disconnects first.
        /// </summary>
        public Task<bool> ConnectBillingAsync()
        {
            // Cancels a connect still pending from an earlier call so its awaiter is released
            // rather than left waiting.
            tcsConnect?.TrySetCanceled();
            tcsConnect = new TaskCompletionSource<bool>();

            // EnablePendingPurchases lets purchases complete later in the pending state, which
            // HandlePurchase maps to PENDING.
            BillingClientBuilder = BillingClient.NewBuilder(currentActivity).SetListener(this).EnablePendingPurchases();
            BillingClient = BillingClientBuilder.Build();
            BillingClient.StartConnection(this);

            return tcsConnect.Task;
        }

        /// <summary>
        /// Looks up the product's SkuDetails first because the billing flow is built from them. It
        /// then waits for OnPurchasesUpdated and converts the first purchase returned.
        /// </summary>
        public async Task<InAppBillingPurchase> PurchaseAsync(ItemType itemType, string productId)
        {
            if (BillingClient == null || !IsConnected)
            {
                throw new System.Exception("Play Store service is not connected now. Please try again later.");
            }

            string[] productIds = { productId };

            var skuDetails = await GetProductAsync(productIds);
            var flowParams = BillingFlowParams.NewBuilder().SetSkuDetails(skuDetails.FirstOrDefault()).Build();

            // Created before the flow is launched so that a callback arriving straight away finds
            // a task to complete.
            tcsPurchase = new TaskCompletionSource<(BillingResult billingResult, System.Collections.Generic.IList<Purchase> purchse)>();
            var result = BillingClient.LaunchBillingFlow(currentActivity, flowParams);
            // LaunchBillingFlow only reports whether the purchase screen could be opened. The
            // outcome of the purchase itself arrives later in OnPurchasesUpdated.
            CheckBillingResponseCode(result);

            var results = await tcsPurchase.Task;
            // A cancelled or failed purchase surfaces here as an exception raised from the
            // callback's billing result.
            CheckBillingResponseCode(results.billingResult);
            var purchase = results.purchse?.FirstOrDefault();

            return HandlePurchase(purchase);
        }

        /// <summary>
        /// Copies the Play purchase into the app model, using the first of its SKUs as the product
        /// id.
        /// </summary>
        private InAppBillingPurchase HandlePurchase(Purchase purchase)
        {
            // PurchaseTime arrives as milliseconds since the Unix epoch and is converted to UTC;
            // for example, 86400000 becomes exactly one day after the epoch.
            var inAppPurchase = new InAppBillingPurchase
            {
                OrderId = purchase.OrderId,
                OriginalJson = purchase.OriginalJson,
                PackageName = purchase.PackageName,
                ProductId = purchase.Skus.FirstOrDefault(),
                PurchaseTime = DateTimeOffset.FromUnixTimeMilliseconds(purchase.PurchaseTime).UtcDateTime,
                PurchaseToken = purchase.PurchaseToken,
                IsAcknowledged = purchase.IsAcknowledged
            };

            // Uses the same mapping as ParsePurchaseState: any state other than purchased or
            // pending becomes UNSPECIFIED_STATE.
            switch (purchase.getPurchaseState())
            {
                case Purchase.PurchaseStatePurchased:
                    inAppPurchase.PurchaseState = PurchaseState.PURCHASED;
                    break;

                case Purchase.PurchaseStatePending:
                    inAppPurchase.PurchaseState = PurchaseState.PENDING;
                    break;

                default:
                    inAppPurchase.PurchaseState = PurchaseState.UNSPECIFIED_STATE;
                    break;
            }

            return inAppPurchase;
        }

        /// <summary>
        /// Maps each returned SkuDetails to the app's product model, with the store's formatted
        /// price string as LocalizedPrice.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<InAppBillingProduct>> GetProductInfoAsync(string[] productId)
        {
            if (BillingClient == null || !IsConnected)
            {
                throw new System.Exception("Play Store service is not connected now. Please try again later.");
            }

            var skuDetails = await GetProductAsync(productId);

            return skuDetails.Select(p => new InAppBillingProduct
            {
                ProductId = p.Sku,
                LocalizedPrice = p.Price,
                Description = p.Description,
                Name = p.Title
            });
        }

        /// <summary>
        /// Queries the "inapp" type only and needs BillingClient to be built already. The task
        /// resolves in OnSkuDetailsResponse.
        /// </summary>
        public Task<System.Collections.Generic.IEnumerable<SkuDetails>> GetProductAsync(string[] productIds)
        {
            tcsSkuDetail = new TaskCompletionSource<System.Collections.Generic.IEnumerable<SkuDetails>>();

            var productType = "inapp";
            var skuParam = SkuDetailsParams.NewBuilder();
            skuParam.SetSkusList(productIds).SetType(productType);
            BillingClient.QuerySkuDetailsAsync(skuParam.Build(), this);

            return tcsSkuDetail.Task;
        }

        /// <summary>
        /// Asks the Play client for the purchases it currently holds for the given type. Each one
        /// is mapped the same way HandlePurchase maps a single purchase.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<InAppBillingPurchase>> RestorePurchase(ItemType itemType)
        {
            if (BillingClient == null || !IsConnected)
            {
                throw new System.Exception("Play Store service is not connected now. Please try again later.");
            }

            // ItemType.InAppPurchase queries "inapp"; any other ItemType queries "subs".
            var productType = itemType == ItemType.InAppPurchase ? "inapp" : "subs";

            tcsQueryPurchasedItemList = new TaskCompletionSource<(BillingResult billingResult, System.Collections.Generic.IList<Purchase> purchse)>();
            BillingClient.QueryPurchasesAsync(productType, this);

            var result = await tcsQueryPurchasedItemList.Task;
            // A non-Ok result throws here before the list is read.
            CheckBillingResponseCode(result.billingResult);

            return result.purchse.Select(arg =>
            new InAppBillingPurchase
            {
                OrderId = arg.OrderId,
                OriginalJson = arg.OriginalJson,
                PackageName = arg.PackageName,
                ProductId = arg.Skus.FirstOrDefault(),
                PurchaseTime = DateTimeOffset.FromUnixTimeMilliseconds(arg.PurchaseTime).UtcDateTime,
                PurchaseToken = arg.PurchaseToken,
                IsAcknowledged = arg.IsAcknowledged,
                PurchaseState = ParsePurchaseState(arg.getPurchaseState()),
            });
        }

        /// <summary>
        /// Releases the builder and the client and clears IsConnected, so ConnectBillingAsync must
        /// run again before further operations. The work is done synchronously and an already
        /// completed task is returned.
        /// </summary>
        public Task DisconnectBillingAsync()
        {
            try
            {
                BillingClientBuilder?.Dispose();
                BillingClientBuilder = null;

                // EndConnection runs before Dispose so the service connection is closed while the
                // client object is still usable.
                BillingClient?.EndConnection();
                BillingClient?.Dispose();
                BillingClient = null;

                IsConnected = false;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Purchase updates that arrive while no PurchaseAsync is waiting find tcsPurchase null or
        /// already completed, and TrySetResult leaves it unchanged.
        /// </summary>
        public void OnPurchasesUpdated(BillingResult billingResult, System.Collections.Generic.IList<Purchase> purchase)
        {
            tcsPurchase?.TrySetResult((billingResult, purchase));
        }

        /// <summary>
        /// Completes a pending connect with false. Afterwards, the guarded operations throw until
        /// ConnectBillingAsync succeeds again.
        /// </summary>
        public void OnBillingServiceDisconnected()
        {
            IsConnected = false;
            tcsConnect?.TrySetResult(IsConnected);
        }

        /// <summary>
        /// Only an Ok response code counts as connected.
        /// </summary>
        public void OnBillingSetupFinished(BillingResult billingResult)
        {
            IsConnected = billingResult.ResponseCode == BillingResponseCode.Ok;
            tcsConnect?.TrySetResult(IsConnected);
        }

        /// <summary>
        /// The billing result is not checked here, so GetProductAsync returns whatever list
        /// arrives.
        /// </summary>
        public void OnSkuDetailsResponse(BillingResult billingResult, System.Collections.Generic.IList<SkuDetails> skuDetails)
        {
            tcsSkuDetail?.TrySetResult(skuDetails);
        }

        /// <summary>
        /// Resolves from OnConsumeResponse and needs BillingClient to be built already.
        /// </summary>
        public Task<bool> ConsumePurchaseAsync(string purchaseToken)
        {
            tcsConsume = new TaskCompletionSource<bool>();

            var consumeParams = ConsumeParams.NewBuilder().SetPurchaseToken(purchaseToken).Build();
            BillingClient.ConsumeAsync(consumeParams, this);

            return tcsConsume.Task;
        }

        public void OnConsumeResponse(BillingResult p0, string p1)
        {
            // Gives true for Ok. The codes CheckBillingResponseCode lists raise exceptions there,
            // and unlisted codes give false.
            tcsConsume?.TrySetResult(CheckBillingResponseCode(p0));
        }

        public void OnQueryPurchasesResponse(BillingResult p0, System.Collections.Generic.IList<Purchase> p1)
        {
            // Both the billing result and the list are handed to RestorePurchase, which checks the
            // response code itself.
            tcsQueryPurchasedItemList?.TrySetResult((p0, p1));
        }

        /// <summary>
        /// Maps the integer purchase-state constants defined on Purchase to the app's
        /// PurchaseState.
        /// </summary>
        private PurchaseState ParsePurchaseState(int code)
        {
            switch (code)
            {
                case Purchase.PurchaseStatePurchased:
                    return PurchaseState.PURCHASED;

                case Purchase.PurchaseStatePending:
                    return PurchaseState.PENDING;

                default:
                    return PurchaseState.UNSPECIFIED_STATE;
            }
        }

        /// <summary>
        /// Throws when the result is null. For any non-Ok code it first sends a failure log naming
        /// that code, then throws a readable message for each listed code; Ok returns true and
        /// unlisted codes return false.
        /// </summary>
        private bool CheckBillingResponseCode(BillingResult billingResult)
        {
            if (billingResult == null)
            {
                throw new System.Exception("Payment unsuccessful. Unknown billing result.");
            }

			if (billingResult.ResponseCode != BillingResponseCode.Ok)
            {
                var log = new Services.Network.Models.TransactionFailLogModel();
                log.payment_gateway_type_id = Services.Network.Models.PaymentGatewayType.GoogleIAP;
                log.purchase_state = GetBillingResponseName(billingResult.ResponseCode);

                // Sent before the switch so the failure is recorded even though the switch then
                // throws.
                _evroTroApi.AddTransactionFailLog(log);
            }

            switch (billingResult.ResponseCode)
            {
                case BillingResponseCode.BillingUnavailable:
                    throw new System.Exception("Billing API version is not supported for the type requested.");

                case BillingResponseCode.DeveloperError:
                    throw new System.Exception("DeveloperError. Invalid arguments provided to the API.");

                case BillingResponseCode.Error:
                    throw new System.Exception("Billing error during the API action.");

                case BillingResponseCode.FeatureNotSupported:
                    throw new System.Exception("Billing feature is not supported by Play Store on the current device.");

                case BillingResponseCode.ItemAlreadyOwned:
                    throw new System.Exception("You already owned the item. You can restore purchase in Parent tab.");

                case BillingResponseCode.ItemNotOwned:
                    throw new System.Exception("Failure to consume since item is not owned.");

                case BillingResponseCode.ItemUnavailable:
                    throw new System.Exception("Requested product is not available for purchase.");

                case BillingResponseCode.Ok:
                    return true;

                case BillingResponseCode.ServiceDisconnected:
                    throw new System.Exception("Play Store service is not connected now. Please try again later.");

                case BillingResponseCode.ServiceTimeout:
                    throw new System.Exception("Your request has reached the maximum timeout before Google Play responds.");

                case BillingResponseCode.ServiceUnavailable:
                    throw new System.Exception("Network connection is down. Please try again later.");

                case BillingResponseCode.UserCanceled:
                    throw new System.Exception("Payment canceled.");

                // Unlisted codes are logged above but do not throw, and callers receive false.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Ok has no case because this runs only for non-Ok codes. Any code not listed is named
        /// "Unknown error".
        /// </summary>
        private string GetBillingResponseName(int responseCode)
        {
            string response = "";
            switch (responseCode)
            {
                case BillingResponseCode.BillingUnavailable:
                    response = "BillingUnavailable";
                    break;

                case BillingResponseCode.DeveloperError:
                    response = "DeveloperError";
                    break;

                case BillingResponseCode.Error:
                    response = "Error";
                    break;

                case BillingResponseCode.FeatureNotSupported:
                    response = "FeatureNotSupported";
                    break;

                case BillingResponseCode.ItemAlreadyOwned:
                    response = "ItemAlreadyOwned";
                    break;

                case BillingResponseCode.ItemNotOwned:
                    response = "ItemNotOwned";
                    break;

                case BillingResponseCode.ItemUnavailable:
                    response = "ItemUnavailable";
                    break;

                case BillingResponseCode.ServiceDisconnected:
                    response = "ServiceDisconnected";
                    break;

                case BillingResponseCode.ServiceTimeout:
                    response = "ServiceTimeout";
                    break;

                case BillingResponseCode.ServiceUnavailable:
                    response = "ServiceUnavailable";
                    break;

                case BillingResponseCode.UserCanceled:
                    response = "UserCanceled";
                    break;

                default:
                    response = "Unknown error";
                    break;
            }

            return response;
        }
    }
}
