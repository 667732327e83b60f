/*
 * Carries receipt data, order and transaction ids and a gateway type number on a RequestModel
 * subclass. Every property reads and writes its backing field directly with no validation, so
 * callers fill whichever fields their request needs.
 */
namespace EvroTro.Services.Network.Models
{
    public class IAPModel : RequestModel
    {
        private string _receiptData;
        public string ReceiptData
        {
            get
            {
                return this._receiptData;
            }
            set
            {
                this._receiptData = value;
            }
        }

        private string _orderId;
        public string OrderId
        {
            get
            {
                return this._orderId;
            }
            set
            {
                this._orderId = value;
            }
        }

        private string _transactionId;
        public string TransactionId
        {
            get
            {
                return this._transactionId;
            }
            set
            {
                this._transactionId = value;
            }
        }

        /// <summary>
        /// A bare int with no range check; it is 0 until set, so an unset instance and one set to 0
        /// cannot be told apart.
        /// </summary>
        private int _paymentGatewayType;
        public int PaymentGatewayType
        {
            get
            {
                return this._paymentGatewayType;
            }
            set
            {
                this._paymentGatewayType = value;
            }
        }
    }
}
