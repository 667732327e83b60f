/*
 * Loads the popup's XAML layout; OK and Cancel behaviour comes from the OkCancelPopupPage base.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvroTro.Pages.Abstractions;

namespace EvroTro.Pages.PopUpPage
{
    public partial class DeleteMyPackagePage : OkCancelPopupPage
    {
        public DeleteMyPackagePage()
        {
            InitializeComponent();


        }
    }
}
