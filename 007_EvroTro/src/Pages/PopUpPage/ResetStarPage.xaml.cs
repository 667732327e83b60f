/*
 * Code-behind whose constructor only loads the page's XAML-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PopUpPage
{
    public partial class ResetStarPage : Abstractions.OkCancelPopupPage
    {
        public ResetStarPage()
        {
            InitializeComponent();
        }
    }
}
