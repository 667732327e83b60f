/*
 * Popup page that shows its XAML layout and cannot be dismissed with the back button.
 */
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
namespace EvroTro.Pages.PopUpPage
{
	public partial class MessageBoxPage : Rg.Plugins.Popup.Pages.PopupPage
	{
		public MessageBoxPage()
		{
			InitializeComponent();
		}

		protected override bool OnBackButtonPressed()
		{
			// True marks the press handled, so the popup stays open.
			return true;
		}
	}
}
