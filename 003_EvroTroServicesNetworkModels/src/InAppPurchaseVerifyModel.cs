/*
 * Request carrying a purchase token, a product id and a package name for purchase verification.
 */
namespace EvroTro.Services.Network.Models
{
    public class InAppPurchaseVerifyModel: RequestModel
    {
        public string PurchaseToken { get; set; }
        public string ProductId { get; set; }
        public string PackageName { get; set; }
    }
}
