/*
 * Popup page code-behind that only loads its XAML layout and adds no logic to OkCancelPopupPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvroTro.Pages.Abstractions;

namespace EvroTro.Pages.PopUpPage
{
    public partial class UnbindAccountPage : OkCancelPopupPage
    {
        public UnbindAccountPage()
        {
            InitializeComponent();
        }
    }
}
