/*
 * Holds two MessagingCenter message names; nameof makes each string equal its constant's own name.
 */
namespace EvroTro.Helpers
{
    /// <summary>
    /// MessagingCenter message names.
    /// </summary>
    public static class MessengerKeys
    {
        public const string ShowLoading = nameof(ShowLoading);
        public const string HideLoading = nameof(HideLoading);
    }
}
