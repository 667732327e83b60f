// Stand-in for Plugin.InAppBilling (v2 API), the app store's billing service, written from EvroTro's call
// sites only. The store here sells nothing until a test says otherwise: it lists no products, the account
// owns no purchases, and every purchase is cancelled by the user (InAppBillingPurchaseException with
// PurchaseError.UserCancelled). Tests change that only through the static hooks of
// InAppBillingImplementation (Products, OwnedPurchases, PurchaseAnswer).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling.Abstractions;

namespace Plugin.InAppBilling.Abstractions
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public enum PurchaseState
    {
        Purchased,
        Canceled,
        Failed,
        PaymentPending
    }

    public enum PurchaseError
    {
        UserCancelled,
        AppStoreUnavailable,
        BillingUnavailable,
        GeneralError,
        ItemUnavailable,
        ServiceUnavailable
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }

        public string LocalizedPrice { get; set; }

        public string CurrencyCode { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }

        public string ProductId { get; set; }

        public string PurchaseToken { get; set; }

        public PurchaseState State { get; set; }

        public DateTime TransactionDateUtc { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error) : base("In-app billing failed: " + error)
        {
            PurchaseError = error;
        }

        public PurchaseError PurchaseError { get; }
    }

    /// <summary>The app's own check of a purchase's receipt (with its server).</summary>
    public interface IInAppBillingVerifyPurchase
    {
        Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null);
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(ItemType itemType);

        Task DisconnectAsync();

        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);

        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);

        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload);
    }
}

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static IInAppBilling Current { get; } = new InAppBillingImplementation();
    }

    /// <summary>The store is always reachable here, so connecting succeeds and disconnecting releases nothing.</summary>
    public sealed class InAppBillingImplementation : IInAppBilling
    {
        private static readonly object Gate = new object();

        /// <summary>Test hook: the store's listing; GetProductInfoAsync answers the entries whose id is asked for.</summary>
        public static List<InAppBillingProduct> Products { get; } = new List<InAppBillingProduct>();

        /// <summary>Test hook: the purchases the store account owns, answered by GetPurchasesAsync.</summary>
        public static List<InAppBillingPurchase> OwnedPurchases { get; } = new List<InAppBillingPurchase>();

        /// <summary>
        /// Test hook: the user's answer to a purchase (product id, item type, payload); null, or an answer
        /// returning null, means the user cancels. A Purchased answer joins OwnedPurchases.
        /// </summary>
        public static Func<string, ItemType, string, InAppBillingPurchase> PurchaseAnswer { get; set; }

        public Task<bool> ConnectAsync(ItemType itemType)
        {
            return Task.FromResult(true);
        }

        public Task DisconnectAsync()
        {
            return Task.CompletedTask;
        }

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            var wanted = new HashSet<string>(productIds ?? Array.Empty<string>());
            lock (Gate)
            {
                return Task.FromResult<IEnumerable<InAppBillingProduct>>(Products.Where(p => wanted.Contains(p.ProductId)).ToList());
            }
        }

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            lock (Gate)
            {
                return Task.FromResult<IEnumerable<InAppBillingPurchase>>(OwnedPurchases.ToList());
            }
        }

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload)
        {
            var purchase = PurchaseAnswer?.Invoke(productId, itemType, payload);
            if (purchase == null)
            {
                return Task.FromException<InAppBillingPurchase>(new InAppBillingPurchaseException(PurchaseError.UserCancelled));
            }

            if (purchase.State == PurchaseState.Purchased)
            {
                lock (Gate)
                {
                    OwnedPurchases.Add(purchase);
                }
            }

            return Task.FromResult(purchase);
        }
    }
}
