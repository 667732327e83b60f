namespace EvroTro.Services.Network.Models
{
    /// <summary>
    /// The camelCase property names are the JSON keys, since no attributes override them.
    /// </summary>
    public class WechatPayOrderModel : RequestModel
    {
        /// <summary>
        /// A double cannot hold every decimal amount exactly; 0.1 yuan is stored as an
        /// approximation.
        /// </summary>
        public string productId { get; set; }
        //money amount for payment by yuan
        public double transactionAmount { get; set; }
        //local device generated payment id
        public string userOrderId { get; set; }
    }
}
