/*
 * Builds the compact main view, loading its XAML layout, compiled at build time, on creation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.MainCompactPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainCompactPage : ContentView
    {
        public MainCompactPage()
        {
            InitializeComponent();
        }
    }
}
