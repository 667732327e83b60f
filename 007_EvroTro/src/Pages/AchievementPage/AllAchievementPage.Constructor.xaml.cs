/*
 * Builds the page and loads its XAML layout, compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.AchievementPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllAchievementPage
    {
        public AllAchievementPage() 
        {
            // Creates the XAML-declared controls; they don't exist until this runs.
            InitializeComponent();
        }
    }
}
