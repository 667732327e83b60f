/*
 * Abstracts billing through async calls that connect, query product info, purchase, consume by
 * purchase token, restore purchases of one item type, and disconnect. ItemType separates one-time
 * items from subscriptions, and PurchaseState lists the states a purchase can carry.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

namespace EvroTro.InAppPurchase
{
    public interface IInAppPurchase
    {
        Task<bool> ConnectBillingAsync();

        Task<InAppBillingPurchase> PurchaseAsync(ItemType itemType, string productId);

        Task<bool> ConsumePurchaseAsync(string purchaseToken);

        Task<IEnumerable<InAppBillingPurchase>> RestorePurchase(ItemType itemType);

        Task DisconnectBillingAsync();

        /// <summary>
        /// Takes an array so several product ids are looked up in one call.
        /// </summary>
        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(string[] productId);
    }

    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public enum PurchaseState
    {
        UNSPECIFIED_STATE,
        PURCHASED,
        PENDING,
        PURCHASING,
        FAILED,
        RESTORED,
        DEFERRED,
        CANCELLED
    }
}
