/*
 * Compiled XAML page that builds its layout on construction and keeps the hardware back button
 * from leaving it.
 */
using EvroTro.Effects;
using EvroTro.Helpers;
using EvroTro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvroTro.Pages.MiniGamePage;

namespace EvroTro.Pages.VideoLibraryPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoLibraryWebPlayerPage : ContentPage
    {
        public VideoLibraryWebPlayerPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so Xamarin.Forms skips its default pop of
            // this page.
            return true;
        }
    }
}
