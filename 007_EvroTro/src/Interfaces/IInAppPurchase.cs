/*
 * Declares asynchronous buy, ownership-check and restore operations, the first two keyed by
 * product id.
 */
using System.Threading.Tasks;

namespace EvroTro.Interfaces
{
    public interface IInAppPurchase
    {
        Task<string> MakePurchase(string productId);
        Task<bool> WasItemPurchased(string productId);

        Task<bool> RestorePurchase();
    }
}
