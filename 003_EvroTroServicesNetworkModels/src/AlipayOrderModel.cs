/*
 * Carries an order's product id, description, amount and user order id as plain get/set properties
 * on top of RequestModel, with no validation.
 */
namespace EvroTro.Services.Network.Models
{
    public class AlipayOrderModel : RequestModel
    {
        string _productId;
        string _productDesc;
        double _transactionAmount;
        string _userOrderId;

        public string productId
        {
            get => _productId;
            set => _productId = value;
        }

        public string productDesc
        {
            get => _productDesc;
            set => _productDesc = value;
        }

        /// <summary>
        /// Any double is accepted, including zero, negative or NaN values; it stays 0 until set.
        /// </summary>
        public double transactionAmount
        {
            get => _transactionAmount;
            set => _transactionAmount = value;
        }

        public string user_order_id
        {
            get => _userOrderId;
            set => _userOrderId = value;
        }
    }
}
