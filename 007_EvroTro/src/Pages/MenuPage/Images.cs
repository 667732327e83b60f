namespace EvroTro.Pages.MenuPage
{
    /// <summary>
    /// Icon files of the side menu entries (drawables of the Android head).
    /// </summary>
    public static class Images
    {
        public const string Price = "ic_menu_purchase.png";
        public const string Setting = "ic_menu_settings.png";
        public const string Star = "ic_menu_rateus.png";
        public const string Share = "ic_menu_share.png";
        public const string Logout = "ic_menu_logout.png";
    }
}
