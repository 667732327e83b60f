/*
 * View model for a popup message box. Its text arrives as the init data, and the constructor sets
 * its background image, button label, text color and spacer height. Pressing OK pops the topmost
 * popup and then completes taskCompletion with true. A caller awaiting taskCompletion.Task
 * therefore resumes only after the popup has closed.
 */
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using EvroTro.Services.Auth;
using EvroTro.Services.Data;
using EvroTro.Services.Network;
using EvroTro.ViewModels;
using FreshMvvm;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using EvroTro.Helpers;

namespace EvroTro.Pages.PopUpPage
{
	public class MessageBoxPageModel3 : MessageBoxPageModel
	{
		readonly ReactiveProperty<string> _message = new ReactiveProperty<string>(string.Empty);
		readonly ReactiveProperty<string> _messageBoxBg = new ReactiveProperty<string>(string.Empty);
		readonly ReactiveProperty<string> _messageBoxOkButton = new ReactiveProperty<string>(string.Empty);
		readonly ReactiveProperty<string> _textcolor = new ReactiveProperty<string>(string.Empty);

		/// <summary>
		/// This can be completed only once, because SetResult on an already completed source throws
		/// InvalidOperationException.
		/// </summary>
		public TaskCompletionSource<bool> taskCompletion = new TaskCompletionSource<bool>();
		readonly ReactiveProperty<int> _spaceheight = new ReactiveProperty<int>();
		readonly AsyncReactiveCommand _okCommand = new AsyncReactiveCommand();
	
		public MessageBoxPageModel3()
		{

			MessageBoxBg.Value = AppResources.img_tutorial_speak_best_practise;
			MessageBoxOkButton.Value = AppResources.label_tutorial_continue;
			TextColor.Value = AppResources.messageBoxBGColor;
			// Android tablets get a spacer height of 850, and every other platform and idiom gets
			// 450.
			if (Device.RuntimePlatform == Device.Android && Device.Idiom == TargetIdiom.Tablet) {
				SpaceHeight.Value = 850;
			} else {
				SpaceHeight.Value = 450;
			}
			OKCommand.Subscribe(async () => 
			{
				await PopupNavigation.Instance.PopAsync(true);
				taskCompletion.SetResult(true);

			});

		}

		public ReactiveProperty<string> Message
		{
			get
			{
				return _message;
			}
		}

		public ReactiveProperty<string> MessageBoxBg
		{
			get
			{
				return _messageBoxBg;
			}
		}

		public ReactiveProperty<string> MessageBoxOkButton
		{
			get
			{
				return _messageBoxOkButton;
			}
		}

		public ReactiveProperty<string> TextColor
		{
			get
			{
				return _textcolor;
			}
		}
		public ReactiveProperty<int> SpaceHeight
		{
			get
			{
				return _spaceheight;
			}
		}

		public AsyncReactiveCommand OKCommand
		{
			get
			{
				return _okCommand;
			}
		}

		public override void Init(object initData)
		{
			base.Init(initData);
			// Null init data leaves Message at its initial empty string. Non-null data must be a
			// string, or the cast throws.
			if(initData != null)
			{
			    Message.Value = (string)initData;
			}
		}
		/// <summary>
		/// The body is empty and does not call the base implementation, so nothing runs when the
		/// view disappears.
		/// </summary>
		protected override void ViewIsDisappearing(object sender, System.EventArgs e)
		{

		}
	}
}
