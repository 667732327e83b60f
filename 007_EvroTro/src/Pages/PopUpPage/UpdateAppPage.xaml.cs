/*
 * Popup page code-behind whose constructor only loads its XAML layout on top of OkCancelPopupPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvroTro.Pages.Abstractions;

namespace EvroTro.Pages.PopUpPage
{
    public partial class UpdateAppPage : OkCancelPopupPage
    {
        public UpdateAppPage()
        {
            InitializeComponent();
        }
    }
}
