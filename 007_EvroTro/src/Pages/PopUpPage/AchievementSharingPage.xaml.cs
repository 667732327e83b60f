/*
 * Popup page built on Rg.Plugins.Popup's PopupPage; its constructor only builds the XAML-compiled
 * layout and adds no behaviour.
 */
using FreshMvvm;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PopUpPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AchievementSharingPage : PopupPage
    {
        public AchievementSharingPage()
        {
            InitializeComponent();
        }
    }
}
