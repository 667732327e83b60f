/*
 * View model for an OK/Cancel popup with a reactive title. By default, both commands close the top
 * popup.
 */
using EvroTro.Pages.Abstractions;
using EvroTro.ViewModels;
using Reactive.Bindings;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.Abstractions
{
	public class OkCancelPopupPageModel : PageModelBase
	{
		private readonly AsyncReactiveCommand okCommand = new AsyncReactiveCommand();
		public AsyncReactiveCommand OkCommand => okCommand;

		private readonly AsyncReactiveCommand cancelCommand = new AsyncReactiveCommand();
		public AsyncReactiveCommand CancelCommand => cancelCommand;

		private readonly ReactiveProperty<string> title = new ReactiveProperty<string>();
		public ReactiveProperty<string> Title => title;

		public OkCancelPopupPageModel()
		{
			// Each command execution awaits the matching virtual handler.
			OkCommand.Subscribe(OnOk);
			CancelCommand.Subscribe(OnCancel);
		}

		/// <summary>
		/// Subclasses can override this to act before closing. They then call ClosePopup
		/// themselves.
		/// </summary>
		protected virtual async Task OnOk()
		{
			await ClosePopup();
		}

		protected virtual async Task OnCancel()
		{
			await ClosePopup();
		}

		protected async Task ClosePopup()
		{
			// Pops whichever popup is on top of the popup stack.
			await PopupNavigation.PopAsync();
		}
	}
}
