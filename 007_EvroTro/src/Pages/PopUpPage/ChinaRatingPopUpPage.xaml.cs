/*
 * Code-behind for a popup page whose XAML layout is compiled and loaded by the constructor.
 */
using Plugin.Multilingual;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PopUpPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChinaRatingPopUpPage : PopupPage
    {
        public ChinaRatingPopUpPage()
        {
            InitializeComponent();
        }
    }
}
