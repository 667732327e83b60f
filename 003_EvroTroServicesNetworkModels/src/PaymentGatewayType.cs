/*
 * Names the payment channels with explicit values 1 to 4, so 0 matches none.
 */
namespace EvroTro.Services.Network.Models
{
    public enum PaymentGatewayType
    {
        Alipay = 1,
        WechatPay = 2,
        AppleIAP = 3,
        GoogleIAP = 4,
    }
}
