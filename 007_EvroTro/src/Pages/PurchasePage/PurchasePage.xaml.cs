/*
 * A popup page whose layout comes from its XAML, compiled at build time.
 */
using EvroTro.Helpers;
using EvroTro.Services;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PurchasePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchasePage : PopupPage
    {
        public PurchasePage()
        {
            // Builds the controls declared in the XAML; without this call the popup would be
            // empty.
            InitializeComponent();
        }
    }
}
