/*
 * Shows a Xamarin.Forms page compiled from XAML that keeps the user on it when back is pressed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.MiniGamePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MiniGamePage : ContentPage
    {
        public MiniGamePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the press is handled, which cancels the default back
        /// navigation.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;
    }
}
