/*
 * A popup page whose code-behind only loads its XAML, which the XamlCompilation attribute compiles
 * ahead of time.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PopUpPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseBindAccountPage : PopupPage
    {
        public ChooseBindAccountPage()
        {
            InitializeComponent();
        }
    }
}
