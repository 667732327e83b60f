/*
 * Plain data holder for an in-app purchase product's id, name, localized price and currency code.
 */
namespace EvroTro.Pages.PurchasePage
{
    public class  IAPProduct
    {
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public string LocalizedPrice { get; set; }
        public string CurrencyCode { get; set; }
    }
}
