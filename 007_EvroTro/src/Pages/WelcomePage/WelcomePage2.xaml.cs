/*
 * Code-behind for a page whose layout is built from its XAML by InitializeComponent.
 */
using EvroTro.Pages.Abstractions;
using FreshMvvm;
using Xamarin.Forms;

namespace EvroTro.Pages.WelcomePage
{
    public partial class WelcomePage2 : ContentPageBase
    {
        public WelcomePage2()
        {
            InitializeComponent();
        }
    }
}
