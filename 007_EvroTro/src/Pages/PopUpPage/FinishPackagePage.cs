/*
 * Popup page with no behaviour of its own, whose XAML is parsed at runtime because compilation is
 * skipped.
 */
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
namespace EvroTro.Pages.PopUpPage
{
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Skip)]
	public partial class FinishPackagePage : Rg.Plugins.Popup.Pages.PopupPage
	{
		public FinishPackagePage()
		{
			// Builds the declared layout.
			InitializeComponent();
		}
	}
}
