using System;

namespace EvroTro.InAppPurchase
{
    /// <summary>
    /// 購入データを管理
    /// </summary>
    public class InAppBillingPurchase
    {
        /// <summary>
        /// オーダーID
        /// </summary>
        private string orderId;

        /// <summary>
        /// オリジナルJSON
        /// </summary>
        private string originalJson;

        /// <summary>
        /// パッケージ名
        /// </summary>
        private string packageName;

        /// <summary>
        /// 製品ID
        /// </summary>
        private string productId;

        /// <summary>
        /// 購入状態
        /// </summary>
        private PurchaseState purchaseState;

        /// <summary>
        /// 購入時刻
        /// </summary>
        private DateTime purchaseTime;

        /// <summary>
        /// 購入トークン
        /// </summary>
        private string purchaseToken;

        /// <summary>
        /// 承認完了フラグ
        /// </summary>
        private bool isAcknowledged;

        /// <summary>
        /// オーダーIDを取得、設定
        /// </summary>
        public string OrderId { get => orderId; set => orderId = value; }

        /// <summary>
        /// オリジナルJSONを取得、設定
        /// </summary>
        public string OriginalJson { get => originalJson; set => originalJson = value; }

        /// <summary>
        /// パッケージ名を取得、設定
        /// </summary>
        public string PackageName { get => packageName; set => packageName = value; }

        /// <summary>
        /// 製品IDを取得、設定
        /// </summary>
        public string ProductId { get => productId; set => productId = value; }

        /// <summary>
        /// 購入状態を取得、設定
        /// </summary>
        public PurchaseState PurchaseState { get => purchaseState; set => purchaseState = value; }

        /// <summary>
        /// 購入日時を取得、設定
        /// </summary>
        public DateTime PurchaseTime { get => purchaseTime; set => purchaseTime = value; }

        /// <summary>
        /// 購入トークンを取得、設定
        /// </summary>
        public string PurchaseToken { get => purchaseToken; set => purchaseToken = value; }

        /// <summary>
        /// 承認済みフラグを取得、設定
        /// </summary>
        public bool IsAcknowledged { get => isAcknowledged; set => isAcknowledged = value; }
    }
}
