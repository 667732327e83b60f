/*
 * Builds the menu page by loading its XAML layout when constructed.
 */
using Xamarin.Forms;

namespace EvroTro.Pages.MenuPage
{
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();
        }
    }
}
