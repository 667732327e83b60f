namespace EvroTro.Helpers
{
    /// <summary>
    /// MessagingCenter sender and message names.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// Sender of the messages that work finished in the background sends.
        /// </summary>
        public const string BackgroundTask = nameof(BackgroundTask);

        /// <summary>
        /// The stored user profile changed and should be read again.
        /// </summary>
        public const string RefreshUserProfile = nameof(RefreshUserProfile);
    }
}
