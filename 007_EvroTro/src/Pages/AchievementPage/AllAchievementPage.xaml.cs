/*
 * Reusable content view whose constructor only builds its XAML-declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.AchievementPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllAchievementPage : ContentView
    {
        public AllAchievementPage()
        {
            // Creates the XAML-declared controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
