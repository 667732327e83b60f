/*
 * A popup page built from compiled XAML that stays open when the back button is pressed.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PopUpPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseLearningLanguagePage : PopupPage
    {
        public ChooseLearningLanguagePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the press does not dismiss the popup.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;
    }
}
