/*
 * Holds a VIP flag, product id, receipt data and an optional expiry date as plain get/set
 * properties; unlike the request models it has no base class.
 */
using System;

namespace EvroTro.Services.Network.Models
{
    public class VIPUserModel
    {
        private bool _isVipUser;
        public bool IsVipUser
        {
            get { return _isVipUser; }
            set { _isVipUser = value; }
        }

        private string _productId;
        public string ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        private string _receiptData;
        public string ReceiptData
        {
            get { return _receiptData; }
            set { _receiptData = value; }
        }

        /// <summary>
        /// Nullable, so a missing expiry stays null rather than DateTime.MinValue; nothing here
        /// ties it to IsVipUser.
        /// </summary>
        private DateTime? _vipExpirationDate;
        public DateTime? VIPExpirationDate
        {
            get { return _vipExpirationDate; }
            set { _vipExpirationDate = value; }
        }
    }
}
