/*
 * Popup page that loads its XAML layout and blocks hardware back-button dismissal.
 */
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
namespace EvroTro.Pages.PopUpPage
{
	public partial class MessageBoxPage2 : Rg.Plugins.Popup.Pages.PopupPage
	{
		public MessageBoxPage2()
		{
			InitializeComponent();
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the press; false would let the back button close the popup.
			return true;
		}
	}
}
