/*
 * Code-behind for a popup page that only loads its XAML layout.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace EvroTro.Pages.PopUpPage
{
	public partial class MessageBoxPage3 : PopupPage
	{
		public MessageBoxPage3()
		{
			InitializeComponent();
		}
	}
}
