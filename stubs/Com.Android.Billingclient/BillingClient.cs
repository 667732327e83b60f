// Stand-in for the Google Play Billing client binding (Billing v4, namespace Com.Android.Billingclient.Api).
// StartConnection answers Ok; QuerySkuDetailsAsync answers one SkuDetails per requested sku with a price;
// LaunchBillingFlow opens (Ok) and the purchase then answers UserCanceled with no purchases;
// QueryPurchasesAsync answers Ok with none; ConsumeAsync answers ItemNotOwned. Listeners are called on a
// thread-pool thread, after the call returns. Nothing here ever grants a purchase.
// Code in this namespace writes global::Android… (Android. would resolve to Com.Android).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Com.Android.Billingclient.Api
{
    public static class BillingResponseCode
    {
        public const int ServiceTimeout = -3;
        public const int FeatureNotSupported = -2;
        public const int ServiceDisconnected = -1;
        public const int Ok = 0;
        public const int UserCanceled = 1;
        public const int ServiceUnavailable = 2;
        public const int BillingUnavailable = 3;
        public const int ItemUnavailable = 4;
        public const int DeveloperError = 5;
        public const int Error = 6;
        public const int ItemAlreadyOwned = 7;
        public const int ItemNotOwned = 8;
    }

    public class BillingResult : Java.Lang.Object
    {
        public BillingResult(int responseCode, string debugMessage)
        {
            ResponseCode = responseCode;
            DebugMessage = debugMessage;
        }

        public int ResponseCode { get; }
        public string DebugMessage { get; }
    }

    public class Purchase : Java.Lang.Object
    {
        public const int PurchaseStateUnspecified = 0;
        public const int PurchaseStatePurchased = 1;
        public const int PurchaseStatePending = 2;

        readonly JsonElement json;

        public Purchase(string jsonPurchaseInfo, string signature)
        {
            OriginalJson = jsonPurchaseInfo;
            Signature = signature;
            json = JsonDocument.Parse(jsonPurchaseInfo).RootElement.Clone();
        }

        public string OriginalJson { get; }
        public string Signature { get; }
        public string OrderId => Text("orderId");
        public string PackageName => Text("packageName");
        public string PurchaseToken => Text("purchaseToken") ?? Text("token");
        public long PurchaseTime => json.TryGetProperty("purchaseTime", out var v) && v.TryGetInt64(out var t) ? t : 0;
        public bool IsAcknowledged => json.TryGetProperty("acknowledged", out var v) && v.ValueKind == JsonValueKind.True;
        public IList<string> Skus => json.TryGetProperty("productIds", out var ids) && ids.ValueKind == JsonValueKind.Array
            ? ids.EnumerateArray().Select(i => i.GetString()).ToList()
            : new List<string> { Text("productId") }.Where(s => s != null).ToList();

        public int getPurchaseState() => json.TryGetProperty("purchaseState", out var v) && v.TryGetInt32(out var s) ? s : PurchaseStateUnspecified;

        string Text(string name) => json.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
    }

    public class SkuDetails : Java.Lang.Object
    {
        readonly JsonElement json;

        public SkuDetails(string jsonSkuDetails)
        {
            OriginalJson = jsonSkuDetails;
            json = JsonDocument.Parse(jsonSkuDetails).RootElement.Clone();
        }

        public string OriginalJson { get; }
        public string Sku => Text("productId");
        public string Type => Text("type");
        public string Price => Text("price");
        public long PriceAmountMicros => json.TryGetProperty("price_amount_micros", out var v) && v.TryGetInt64(out var m) ? m : 0;
        public string PriceCurrencyCode => Text("price_currency_code");
        public string Title => Text("title");
        public string Description => Text("description");

        string Text(string name) => json.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
    }

    public class SkuDetailsParams : Java.Lang.Object
    {
        SkuDetailsParams(IList<string> skus, string type)
        {
            SkusList = skus;
            SkuType = type;
        }

        public IList<string> SkusList { get; }
        public string SkuType { get; }

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            IList<string> skus = new List<string>();
            string type;

            public Builder SetSkusList(IList<string> skusList) { skus = skusList.ToList(); return this; }
            public Builder SetType(string type) { this.type = type; return this; }
            public SkuDetailsParams Build() => new SkuDetailsParams(skus, type);
        }
    }

    public class BillingFlowParams : Java.Lang.Object
    {
        BillingFlowParams(SkuDetails skuDetails)
        {
            SkuDetails = skuDetails;
        }

        public SkuDetails SkuDetails { get; }

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            SkuDetails skuDetails;

            public Builder SetSkuDetails(SkuDetails skuDetails) { this.skuDetails = skuDetails; return this; }
            public BillingFlowParams Build() => new BillingFlowParams(skuDetails);
        }
    }

    public class ConsumeParams : Java.Lang.Object
    {
        ConsumeParams(string purchaseToken)
        {
            PurchaseToken = purchaseToken;
        }

        public string PurchaseToken { get; }

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            string token;

            public Builder SetPurchaseToken(string purchaseToken) { token = purchaseToken; return this; }
            public ConsumeParams Build() => new ConsumeParams(token);
        }
    }

    public interface IPurchasesUpdatedListener : global::Android.Runtime.IJavaObject
    {
        void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase> purchases);
    }

    public interface IBillingClientStateListener : global::Android.Runtime.IJavaObject
    {
        void OnBillingServiceDisconnected();
        void OnBillingSetupFinished(BillingResult billingResult);
    }

    public interface ISkuDetailsResponseListener : global::Android.Runtime.IJavaObject
    {
        void OnSkuDetailsResponse(BillingResult billingResult, IList<SkuDetails> skuDetailsList);
    }

    public interface IConsumeResponseListener : global::Android.Runtime.IJavaObject
    {
        void OnConsumeResponse(BillingResult billingResult, string purchaseToken);
    }

    public interface IPurchasesResponseListener : global::Android.Runtime.IJavaObject
    {
        void OnQueryPurchasesResponse(BillingResult billingResult, IList<Purchase> purchases);
    }

    public class BillingClient : Java.Lang.Object
    {
        static readonly List<string> launched = new List<string>();

        readonly IPurchasesUpdatedListener purchasesUpdatedListener;

        BillingClient(IPurchasesUpdatedListener listener)
        {
            purchasesUpdatedListener = listener;
        }

        // Not in the binding: the price every product is listed at, and the skus whose purchase flow opened.
        public static string ListedPrice { get; set; } = "US$4.99";
        public static IReadOnlyList<string> LaunchedSkus { get { lock (launched) { return launched.ToArray(); } } }

        public bool IsReady { get; private set; }

        /// <summary>
        /// The context is ignored here; the real client uses it to bind to the Play billing
        /// service.
        /// </summary>
        public static Builder NewBuilder(global::Android.Content.Context context) => new Builder();

        public void StartConnection(IBillingClientStateListener listener)
        {
            IsReady = true;
            Later(() => listener.OnBillingSetupFinished(Result(BillingResponseCode.Ok)));
        }

        public void EndConnection() => IsReady = false;

        public void QuerySkuDetailsAsync(SkuDetailsParams skuParams, ISkuDetailsResponseListener listener)
        {
            if (!IsReady)
            {
                Later(() => listener.OnSkuDetailsResponse(Result(BillingResponseCode.ServiceDisconnected), null));
                return;
            }
            // The micros amount and the currency are fixed and do not follow ListedPrice, whereas
            // the real client reports each product's configured price and currency.
            var details = skuParams.SkusList.Select(sku => new SkuDetails(JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["productId"] = sku,
                ["type"] = skuParams.SkuType ?? "inapp",
                ["price"] = ListedPrice,
                ["price_amount_micros"] = 4990000L,
                ["price_currency_code"] = "USD",
                ["title"] = sku,
                ["description"] = sku,
            }))).ToList<SkuDetails>();
            Later(() => listener.OnSkuDetailsResponse(Result(BillingResponseCode.Ok), details));
        }

        // The flow opens; the user then cancels: OnPurchasesUpdated(UserCanceled, no purchases).
        public BillingResult LaunchBillingFlow(global::Android.App.Activity activity, BillingFlowParams flowParams)
        {
            if (!IsReady)
            {
                return Result(BillingResponseCode.ServiceDisconnected);
            }
            if (flowParams?.SkuDetails == null)
            {
                return Result(BillingResponseCode.DeveloperError);
            }
            lock (launched)
            {
                launched.Add(flowParams.SkuDetails.Sku);
            }
            Later(() => purchasesUpdatedListener?.OnPurchasesUpdated(Result(BillingResponseCode.UserCanceled), null));
            return Result(BillingResponseCode.Ok);
        }

        public void QueryPurchasesAsync(string skuType, IPurchasesResponseListener listener)
        {
            var code = IsReady ? BillingResponseCode.Ok : BillingResponseCode.ServiceDisconnected;
            Later(() => listener.OnQueryPurchasesResponse(Result(code), new List<Purchase>()));
        }

        public void ConsumeAsync(ConsumeParams consumeParams, IConsumeResponseListener listener)
        {
            var code = IsReady ? BillingResponseCode.ItemNotOwned : BillingResponseCode.ServiceDisconnected;
            Later(() => listener.OnConsumeResponse(Result(code), consumeParams?.PurchaseToken));
        }

        static BillingResult Result(int code) => new BillingResult(code, string.Empty);

        /// <summary>
        /// Unlike the real client, which calls its listeners on the main thread, these callbacks
        /// can run concurrently with the caller.
        /// </summary>
        static void Later(System.Action action) => Task.Run(action);

        public class Builder : Java.Lang.Object
        {
            IPurchasesUpdatedListener listener;

            public Builder SetListener(IPurchasesUpdatedListener listener) { this.listener = listener; return this; }
            /// <summary>
            /// This builder does nothing for EnablePendingPurchases, and Build accepts a null
            /// listener. The real builder throws on Build when pending purchases were not enabled
            /// or no purchases-updated listener was set.
            /// </summary>
            public Builder EnablePendingPurchases() => this;
            public BillingClient Build() => new BillingClient(listener);
        }
    }
}
