/*
 * Base content page that loads its XAML layout and hides the NavigationPage title bar.
 */
using Xamarin.Forms;

namespace EvroTro.Pages.Abstractions
{
    public partial class ContentPageBase : ContentPage
    {
        public ContentPageBase()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
