/*
 * A popup page from Rg.Plugins.Popup whose layout comes from XAML compiled at build time; the
 * class adds no behaviour of its own.
 */
using Plugin.Share;
using Plugin.Share.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PopUpPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AchievementProgressPage : PopupPage
    {
        public AchievementProgressPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
