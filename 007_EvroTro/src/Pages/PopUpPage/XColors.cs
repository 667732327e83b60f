namespace EvroTro.Pages.PopUpPage
{
    /// <summary>
    /// Colours as hex text, for page model properties that the XAML binds to colours.
    /// </summary>
    public static class XColors
    {
        public const string GrayDark = "#A9A9A9";
        public const string RedBrink = "#CB4154";
        public const string White = "#FFFFFF";
    }
}
