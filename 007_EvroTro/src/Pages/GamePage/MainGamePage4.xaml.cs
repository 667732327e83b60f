/*
 * Carries a package id and package word id for navigation, and backs a Xamarin.Forms page that
 * gives its MainGamePageModel4 binding context the page's Visualizer4 element and sets the model's
 * IsCurrentPagePop before default back handling.
 */
using EvroTro.Pages.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.GamePage
{
    public class MainGamePageModel4NavigationParameters
    {
        public readonly int PackageId;
        public readonly int PackageWordId;

        public MainGamePageModel4NavigationParameters(int packageId, int packageWordId)
        {
            PackageId = packageId;
            PackageWordId = packageWordId;
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainGamePage4 : ContentPageBase
    {
        private MainGamePageModel4 _model;

        public MainGamePage4()
        {
            InitializeComponent();

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The cast yields null for other context types, so Visualizer4 is handed over only
            // when a MainGamePageModel4 is bound.
            _model = BindingContext as MainGamePageModel4;
            if (_model != null)
            {
                _model.Visualizer4 = Visualizer4;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            _model.IsCurrentPagePop = true;
            return base.OnBackButtonPressed();
        }
    }
}
