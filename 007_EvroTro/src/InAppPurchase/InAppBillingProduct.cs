namespace EvroTro.InAppPurchase
{
    /// <summary>
    /// A store product as the store lists it.
    /// </summary>
    public class InAppBillingProduct
    {
        /// <summary>
        /// Product id
        /// </summary>
        private string productId;

        /// <summary>
        /// Price in the store's currency, as text
        /// </summary>
        private string localizedPrice;

        private string description;

        private string name;

        public string ProductId { get => productId; set => productId = value; }

        public string LocalizedPrice { get => localizedPrice; set => localizedPrice = value; }

        public string Description { get => description; set => description = value; }

        public string Name { get => name; set => name = value; }
    }
}
