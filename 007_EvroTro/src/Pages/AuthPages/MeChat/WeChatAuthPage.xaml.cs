/*
 * A popup page that builds its XAML-declared layout on construction and passes appearing and
 * disappearing straight to the popup base class.
 */
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EvroTro.Pages.AuthPages.MeChat
{
    public partial class WeChatAuthPage : PopupPage
    {
        public WeChatAuthPage()
        {
            // Creates the controls declared in the page's XAML, so it must run before any named
            // element is used.
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
