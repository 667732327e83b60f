/*
 * Holds a nested enum of five subscription states, numbered consecutively from zero.
 */
namespace EvroTro.Enums
{
    public class InAppPurchaseStatus
    {
        public enum GoogleVerifyStatus
        {
            SUBSCRIPTION_PURCHASED = 0,
            SUBSCRIPTION_CANCELLED,
            SUBSCRIPTION_RENEWED,
            SUBSCRIPTION_EXPIRED,
            SUBSCRIPTION_CHANGED,
        }
    }
}
