namespace EvroTro.Pages.GamePage
{
    /// <summary>
    /// The app's two highlight colours, as hex strings: blue at rest, red while a word plays.
    /// </summary>
    public static class ApplicationColors
    {
        public const string MainBlueColor = "#1FDBF4";
        public const string MainRedColor = "#AD0000";
    }
}
