/*
 * Code-behind for a popup page that only loads its XAML-defined layout.
 */
using Xamarin.Forms;
using System.Resources;
using EvroTro.Helpers;
using Rg.Plugins.Popup.Pages;

namespace EvroTro.Pages.PopUpPage
{
	public partial class ParentVerificationPage : PopupPage
	{
		public ParentVerificationPage()
		{
			InitializeComponent();
		}
	}
}
