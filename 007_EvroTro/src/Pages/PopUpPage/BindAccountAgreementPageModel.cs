/*
 * Backs a popup agreement dialog. Disagreeing only pops the popup. Agreeing pops it and then
 * pushes the page resolved for ChooseBindAccountPageModel, wiring this model's TaskIsCompleted
 * handlers to that page model's event so they hear completion from the next step.
 */
using System;
using System.Threading.Tasks;
using EvroTro.ViewModels;
using FreshMvvm;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EvroTro.Pages.PopUpPage
{
	public class BindAccountAgreementPageModel : PageModelBase
	{
		public event EventHandler TaskIsCompleted;

		public override void Init(object initData)
		{
			base.Init(initData);
		}

		public Command DisagreeCommand
		{
			get
			{
				return new Command(async () =>
				{
					await ClosePopupAsync();
				});
			}
		}

		public Command AgreeCommand
		{
			get
			{
				return new Command(async () =>
				{
					await ClosePopupAsync();
					// The cast needs the page resolved for ChooseBindAccountPageModel to be a
					// PopupPage. The next line copies only the handlers subscribed to
					// TaskIsCompleted at this moment, so handlers added later here are not
					// forwarded.
					var agreementPage = (PopupPage)FreshPageModelResolver
					   .ResolvePageModel<ChooseBindAccountPageModel>();
					(agreementPage.GetModel() as ChooseBindAccountPageModel).TaskIsCompleted += TaskIsCompleted;
					await PopupNavigation.Instance.PushAsync(agreementPage, true);
				});
			}
		}

		public Command OpenTosCommand
		{
			get
			{
				return new Command(() =>
				{
					OpenTermOfServiceUrl();
				});
			}
		}

		public Command OpenPrivacyCommand 
		{ 
			get 
			{ 
				return new Command(() => 
				{ 
					OpenPrivacyPolicyUrl(); 
				}); 
			} 
		}
		async Task ClosePopupAsync()
		{
			await PopupNavigation.Instance.PopAsync(true);

		}
	}
}
