/*
 * View model for a popup with a message and one OK button. The constructor sets the colors and
 * spacing and wires the OK command. Init takes the message text from the navigation data. Pressing
 * OK closes the top popup and then completes taskCompletion with true, so the code that opened the
 * popup can wait for it to close.
 */
using System;
using System.Threading.Tasks;
using Plugin.Settings;
using Plugin.Multilingual;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Xamarin.Forms;
using System.Resources;
using Rg.Plugins.Popup.Services;
using System.Reactive.Subjects;

namespace EvroTro.Pages.PopUpPage
{
	public class MessageBoxPageModel2 : MessageBoxPageModel
    {
        ReactiveProperty<string> message = new ReactiveProperty<string>(string.Empty);
        ReactiveProperty<string> messageBoxBg = new ReactiveProperty<string>(string.Empty);
        ReactiveProperty<string> messageBoxOkButton = new ReactiveProperty<string>(string.Empty);
        ReactiveProperty<string> textColor = new ReactiveProperty<string>(string.Empty);
        /// <summary>
        /// Callers await taskCompletion.Task to know when the user has dismissed the popup with OK.
        /// </summary>
        public TaskCompletionSource<bool> taskCompletion = new TaskCompletionSource<bool>();

        ReactiveProperty<int> SpaceHeight_ = new ReactiveProperty<int>();
        AsyncReactiveCommand OKCommand_ = new AsyncReactiveCommand();

        
		public ReactiveProperty<string> Message { get { return message; } }
		public ReactiveProperty<string> MessageBoxBg { get { return messageBoxBg; } }
		public ReactiveProperty<string> MessageBoxOkButton { get { return messageBoxOkButton; } }
		public ReactiveProperty<string> TextColor { get { return textColor; } }
		public ReactiveProperty<int> SpaceHeight
        {
            get { return SpaceHeight_; }
        }
		public AsyncReactiveCommand OKCommand
        {
            get { return OKCommand_; }
        }
		public MessageBoxPageModel2()
		{
			MessageBoxBg.Value = XColors.GrayDark;
			MessageBoxOkButton.Value = XColors.RedBrink;
			TextColor.Value = XColors.White;
			SpaceHeight.Value = 50;
            // PopAsync finishes before SetResult, so awaiting code resumes only after the popup is
            // off the popup stack.
            OKCommand.Subscribe(async () =>
            {
                await PopupNavigation.Instance.PopAsync();
                taskCompletion.SetResult(true);
            });
		}
        public override void Init(object initData)
        {
            base.Init(initData);
			// A null initData keeps Message empty; any other value must be a string or the cast
			// throws.
			if (initData != null)
			{
				Message.Value = (string)initData;
			}
        }

		/// <summary>
		/// The empty override means the base class's disappearing handler is not called.
		/// </summary>
		protected override void ViewIsDisappearing(object sender, EventArgs e)
		{

		}
	}
}
