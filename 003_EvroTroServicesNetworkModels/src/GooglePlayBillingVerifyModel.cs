/*
 * Holds a purchase token, product id and package name as plain get/set properties on a
 * RequestModel subclass, with no checks, so null or empty values pass through unchanged.
 */
namespace EvroTro.Services.Network.Models
{
    public class GooglePlayBillingVerifyModel : RequestModel
    {
        private string _purchaseToken;
        public string PurchaseToken
        {
            get { return _purchaseToken; }
            set { _purchaseToken = value; }
        }

        private string _productId;
        public string ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        private string _packageName;
        public string PackageName
        {
            get { return _packageName; }
            set { _packageName = value; }
        }
    }
}
