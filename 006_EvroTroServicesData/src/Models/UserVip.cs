/*
 * Plain data model for one subscription record; every property simply wraps its private field with
 * no checks, so any value, including a null product or receipt, is stored as given.
 */
using System;

namespace EvroTro.Services.Data.Models
{
    /// <summary>
    /// Normal is 0 as the first member, so a new UserVip starts as Normal.
    /// </summary>
    public enum AccountSubscriptionType
    {
        Normal,
        VIP
    }

    /// <summary>
    /// A store subscription: its type, the product bought, the store receipt and when it ends.
    /// </summary>
    public class UserVip
    {
        private AccountSubscriptionType _subscriptionType;
        public AccountSubscriptionType SubscriptionType
        {
            get { return this._subscriptionType; }
            set { this._subscriptionType = value; }
        }

        private string _productId;
        public string ProductId
        {
            get { return this._productId; }
            set { this._productId = value; }
        }

        private string _receiptData;
        public string ReceiptData
        {
            get { return this._receiptData; }
            set { this._receiptData = value; }
        }

        /// <summary>
        /// Defaults to DateTime.MinValue until set.
        /// </summary>
        private DateTime _vipExpirationDate;
        public DateTime VIPExpirationDate
        {
            get { return this._vipExpirationDate; }
            set { this._vipExpirationDate = value; }
        }
    }
}
