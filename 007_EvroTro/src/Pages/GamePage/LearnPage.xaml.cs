/*
 * Xamarin.Forms page that keeps its binding context as a LearnPageModel and, on a back-button
 * press, sets that model's IsCurrentPagePop flag before the default back handling runs.
 */
using EvroTro.Pages.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.GamePage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LearnPage : ContentPageBase
	{
		LearnPageModel learnPageModel;

		public LearnPage()
		{
			InitializeComponent();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// Holds null when the binding context is not a LearnPageModel.
			learnPageModel = BindingContext as LearnPageModel;
		}

		protected override bool OnBackButtonPressed()
		{
			//Handle back button press
			learnPageModel.IsCurrentPagePop = true;
			return base.OnBackButtonPressed();
		}
	}
}
