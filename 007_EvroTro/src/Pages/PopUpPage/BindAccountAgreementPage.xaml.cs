using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PopUpPage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BindAccountAgreementPage : PopupPage
	{
		/// <summary>
		/// The agreement step before account binding; its buttons and links bind the commands of
		/// BindAccountAgreementPageModel.
		/// </summary>
		public BindAccountAgreementPage()
		{
			InitializeComponent();
		}
	}
}
