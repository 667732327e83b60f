/*
 * Popup message box model that exposes its text and fixed styling as bindable reactive properties.
 * The styling is a background image, an OK button image, a text colour and a spacing height. Init
 * takes the message from the navigation data. OKCommand closes the popup and then completes
 * taskCompletion with true, so a caller awaiting taskCompletion.Task resumes once the box is
 * dismissed.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using EvroTro.ViewModels;
using Reactive.Bindings;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EvroTro.Pages.PopUpPage
{
    public class MessageBoxPageModel : PageModelBase
    {
        readonly ReactiveProperty<string> message = new ReactiveProperty<string>(string.Empty);
        readonly ReactiveProperty<string> messageBoxBg = new ReactiveProperty<string>(string.Empty);
        readonly ReactiveProperty<string> messageBoxOkButton = new ReactiveProperty<string>(string.Empty);
        readonly ReactiveProperty<string> textColor = new ReactiveProperty<string>(string.Empty);

        /// <summary>
        /// Completed only by OKCommand, and SetResult succeeds once per instance, so each model
        /// serves a single dismissal.
        /// </summary>
        public TaskCompletionSource<bool> taskCompletion = new TaskCompletionSource<bool>();
        readonly ReactiveProperty<int> spaceHeight = new ReactiveProperty<int>();
        readonly AsyncReactiveCommand okCommand = new AsyncReactiveCommand();

        public MessageBoxPageModel()
        {
            MessageBoxBg.Value = "message_box_bg.png";
            MessageBoxOkButton.Value = "message_box_ok.png";
            TextColor.Value = "#c1b79c";
            SpaceHeight.Value = 30;
            this.OKCommand.Subscribe(async () => {
                await PopupNavigation.Instance.PopAsync();
                // Set after the pop is awaited, so an awaiting caller resumes only once the popup
                // is off the stack.
                taskCompletion.SetResult(true);
            });
        }

        public ReactiveProperty<string> Message { get { return message; } }

        public ReactiveProperty<string> MessageBoxBg { get { return messageBoxBg; } }

        public ReactiveProperty<string> MessageBoxOkButton { get { return messageBoxOkButton; } }

        public ReactiveProperty<string> TextColor { get { return textColor; } }

        public ReactiveProperty<int> SpaceHeight { get { return spaceHeight; } }

        public AsyncReactiveCommand OKCommand { get { return okCommand; } }

        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                // Null initData leaves the message empty, while non-string initData throws
                // InvalidCastException here.
                Message.Value = (string)initData;
            }
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
            });
        }
    }
}
