namespace EvroTro.Pages.HomePage
{
    /// <summary>
    /// MessagingCenter message names the home page listens to.
    /// </summary>
    public static class MessageBroadCastParameters
    {
        public const string REMOVE_SENTENCE = nameof(REMOVE_SENTENCE);

        public const string GAME_COMPLETE = nameof(GAME_COMPLETE);
    }
}
