using System;
using System.Linq;
using System.Threading.Tasks;
using EvroTro.Core;
using EvroTro.Services.Network.Models;

namespace EvroTro.Services.Network
{
    /// <summary>
    /// The VIP state of the signed-in player, read from the purchases the server keeps for the
    /// player (/Pay/GetUserPurchase): VIP when one of them is the VIP account or a VIP subscription.
    /// The server keeps no end date, so a VIP has none (DateTime.MaxValue).
    /// </summary>
    public static class EvroTroApiVipExtensions
    {
        static readonly string[] VipProductIds =
        {
            AppConstants.VIPAccountProductId,
            AppConstants.GoogleProductId1Month,
            AppConstants.GoogleProductId1Year,
            AppConstants.AppleProductId1Month,
            AppConstants.AppleProductId1Year
        };

        public static async Task<EvroTroApiResponse<VIPUserModel>> GetVIPInfo(this IEvroTroApi api, RequestModel request)
        {
            var purchases = await api.GetUserPurchase(new BindAccountModel());
            var productId = purchases?.Data?.FirstOrDefault(id => VipProductIds.Contains(id));
            return new EvroTroApiResponse<VIPUserModel>
            {
                StatusString = purchases?.StatusString,
                ErrorMessage = purchases?.ErrorMessage,
                Data = purchases?.Data == null ? null : new VIPUserModel
                {
                    IsVipUser = productId != null,
                    ProductId = productId,
                    VIPExpirationDate = productId != null ? DateTime.MaxValue : (DateTime?)null
                }
            };
        }

        /// <summary>
        /// A restored App Store subscription counts when the server holds it for the player.
        /// </summary>
        public static Task<EvroTroApiResponse<VIPUserModel>> RestoreAppleSubscription(this IEvroTroApi api, TransactionIdModel request)
        {
            return api.GetVIPInfo(request);
        }

        /// <summary>
        /// A restored Google Play subscription counts when the server holds it for the player.
        /// </summary>
        public static Task<EvroTroApiResponse<VIPUserModel>> RestoreGooglePlaySubscription(this IEvroTroApi api, GooglePlayBillingVerifyModel request)
        {
            return api.GetVIPInfo(request);
        }
    }
}
