/*
 * Drives a popup for sharing a ShareContent through social channels (WhatsApp via ISharing, WeChat
 * via IWeixin, the clipboard and the system share sheet). Init stores the content, ViewIsAppearing
 * looks up the named layout elements from the page, and each command property wraps a handler that
 * animates the tapped button and then calls the matching service. Switching panels fades the
 * file-type layout out, resizes FrameContainer from the file-type size to the social size, toggles
 * both layouts' visibility and fades the social layout in. The content and element fields must be
 * filled before any command runs, because the handlers use them without null checks.
 */
using Acr.UserDialogs;
using EvroTro.Core.Utilities;
using EvroTro.Pages.WeChat;
using EvroTro.ViewModels;
using EvroTro.Views;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using EvroTro.Interfaces;
using EvroTro.Shared.Models;

namespace EvroTro.Pages.PopUpPage
{
    /// <summary>
    /// Page model for the sharing popup; its services come in through the constructor and stay
    /// fixed for its lifetime.
    /// </summary>
    public class SharingPageModel : PageModelBase
    {
        private readonly ISharing sharing;
        private readonly IWeixin weixin;
        private readonly IClipBoard clipboard;

        /// <summary>
        /// Element references filled by ViewIsAppearing; they stay null until the page first
        /// appears.
        /// </summary>
        public Layout SocialButtons;
        public Layout FileTypeButtons;
        public Image ImageFile;
        public Image AudioFile;
        public BoxView Separate;
        public Image BackButton;
        public Frame FrameContainer;
        /// <summary>
        /// Set only by Init; it stays null if no init data was passed, and every share handler
        /// reads it.
        /// </summary>
        public ShareContent content;

        private SocialTypes selectedSocialType;
        private FileTypes selectedFileType;

        public SharingPageModel(ISharing sharing, IWeixin weixin, IClipBoard clipboard)
        {
            this.sharing = sharing;
            this.weixin = weixin;
            this.clipboard = clipboard;
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // A null initData leaves content unchanged, and any non-null value that is not a
            // ShareContent makes the cast throw.
            if (initData != null)
            {
                content = (ShareContent)initData;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            // Each lookup uses a name constant from AssemblyId.Sharing, so these constants must
            // match the names on the page or the fields end up null.
            SocialButtons = CurrentPage.FindByName<Layout>(AssemblyId.Sharing.SocialButtons);
            FileTypeButtons = CurrentPage.FindByName<Layout>(AssemblyId.Sharing.FileTypeButtons);
            ImageFile = CurrentPage.FindByName<FileTypeButton>(AssemblyId.Sharing.ImageFile);
            AudioFile = CurrentPage.FindByName<FileTypeButton>(AssemblyId.Sharing.AudiFile);
            Separate = CurrentPage.FindByName<BoxView>(AssemblyId.Sharing.Separate);
            BackButton = CurrentPage.FindByName<Image>(AssemblyId.Sharing.BackButton);
            FrameContainer = CurrentPage.FindByName<Frame>(AssemblyId.Sharing.FrameContainer);
        }

        /// <summary>
        /// Plain backing property with no change notification, so bindings will not see updates
        /// made through it.
        /// </summary>
        public SocialTypes SelectedSocialType
        {
            get { return selectedSocialType; }
            set
            {
                selectedSocialType = value;
            }
        }

        public FileTypes SelectedFileType
        {
            get { return this.selectedFileType; }
            set
            {
                selectedFileType = value;
            }
        }

        /// <summary>
        /// Each command getter builds a new Command on every read, so a binding gets a fresh
        /// instance each time it asks.
        /// </summary>
        public Command BackCommnd
        {
            // Bound to PerformSharingMethod, which runs SharingMethod for the current
            // SelectedSocialType; the button parameter is ignored.
            get { return new Command<FileTypeButton>(PerformSharingMethod); }
        }

        public Command ShareCommand
        {
            get { return new Command<SocialButton>(PerformShare); }
        }

        public Command WeChatImageShareCommand
        {
            get { return new Command<SocialButton>(PerformWeChatImgShare); }
        }

        public Command WeChatMomentShareCommand
        {
            get { return new Command<SocialButton>(PerformWeChatMomentShare); }
        }

        public Command CopyLinksShareCommand
        {
            get { return new Command<SocialButton>(PerformCopyLinkShare); }
        }

        public Command MoreShareCommand
        {
            get { return new Command<SocialButton>(PerformMoreShare); }
        }

        public Command BackCommand
        {
            get { return new Command(OnBackButtonClicked); }
        }

        public Command CloseCommand
        {
            get { return new Command(OnCloseClicked); }
        }

        /// <summary>
        /// Pops every popup on the stack, animated, not just this one.
        /// </summary>
        private async Task CloseSharing()
        {
            await PopupNavigation.PopAllAsync(true);
        }

        /// <summary>
        /// The async void wrappers let the synchronous Command delegates start the Task-returning
        /// handlers.
        /// </summary>
        private async void PerformSharingMethod(FileTypeButton button)
        {
            await SharingMethod();
        }

        private void PerformShare(SocialButton button)
        {
            Share(button);
        }

        private void PerformWeChatImgShare(SocialButton button)
        {
            WeChatImgShare(button);
        }

        private void PerformWeChatMomentShare(SocialButton button)
        {
            WeChatMomentImgShare(button);
        }

        private void PerformCopyLinkShare(SocialButton button)
        {
            CopylinkShare(button);
        }

        private void PerformMoreShare(SocialButton button)
        {
            MoreShare(button);
        }

        private async void OnBackButtonClicked()
        {
            await ChangeSocialOrFileType();
        }

        private async void OnCloseClicked()
        {
            await CloseSharing();
        }

        private async Task DisplayGrowAnimation(bool growToSocial)
        {
            // Measuring with zero constraints and margins included gives each layout's requested
            // size, which becomes the start or end size of the animation.
            var socialButtonsSize = SocialButtons.Measure(0, 0, MeasureFlags.IncludeMargins);
            var fileTypeButtonsSize = FileTypeButtons.Measure(0, 0, MeasureFlags.IncludeMargins);

            double startHeight;
            double startWidth;
            double endHeight;
            double endWidth;

            // growToSocial resizes from the file-type size to the social size, and false does the
            // reverse.
            if (growToSocial)
            {
                endHeight = socialButtonsSize.Request.Height;
                endWidth = socialButtonsSize.Request.Width;

                startHeight = fileTypeButtonsSize.Request.Height;
                startWidth = fileTypeButtonsSize.Request.Width;
            }
            else
            {
                startHeight = socialButtonsSize.Request.Height;
                startWidth = socialButtonsSize.Request.Width;

                endHeight = fileTypeButtonsSize.Request.Height;
                endWidth = fileTypeButtonsSize.Request.Width;
            }

            // Waits 500 ms before resizing, which gives the preceding fade time to settle.
            await Task.WhenAll(Task.Delay(500));

            // Width and height run together on FrameContainer, with a 16 ms frame rate over 250
            // ms; only the width uses SinIn easing.
            FrameContainer.Animate("sharing_width", (e) => this.AnimmationWidthGrow(e), startWidth, endWidth, 16, 250, Easing.SinIn,
                                        async (e, x) =>
                                        {
                                            await Task.Delay(300);
                                        });

            // When the height animation finishes, AnimationCompleted swaps which layout is
            // visible.
            FrameContainer.Animate("sharing_height", (e) => FrameContainer.HeightRequest = e, startHeight, endHeight, 16, 250, null
                                        , AnimationCompleted);
        }

        #region Sharing method
        public async Task Share(SocialButton button)
        {
            // Scales the button up to 1.4 and back to 1, 250 ms each, and records the button's
            // SocialType in between, so SharingMethod dispatches on the new choice.
            await Task.WhenAll(button.ScaleTo(1.4, 250, null));

            SelectedSocialType = button.SocialType;

            await Task.WhenAll(button.ScaleTo(1, 250, null));

            SharingMethod();
        }

        public async Task WeChatImgShare(SocialButton button)
        {
            await Task.WhenAll(button.FadeTo(0.5, 100, null));

            // A fixed label passed as the first argument to IWeixin.LinkShare; the moment variant
            // below passes a different label with the same URL and text.
            var text = "微信";

            // With no IWeixin service, the button only fades out and back.
            if (weixin != null)
            {
                weixin.LinkShare(text, content.ShareUrl, content.ShareText);
            }

            await Task.WhenAll(button.FadeTo(1, 100, null));
        }

        public async Task WeChatMomentImgShare(SocialButton button)
        {
            await Task.WhenAll(button.FadeTo(0.5, 100, null));

            var text = "朋友圈";

            if (weixin != null)
            {
                weixin.LinkShare(text, content.ShareUrl, content.ShareText);
            }

            await Task.WhenAll(button.FadeTo(1, 100, null));
        }

        public async Task CopylinkShare(SocialButton button)
        {
            await Task.WhenAll(button.FadeTo(0.5, 100, null));

            // Writes the share URL, then shows a toast only if GetTextFromClipBoard returns true.
            clipboard.SetTextToClipBoard(content.ShareUrl);

            if (clipboard.GetTextFromClipBoard())
            {
                // The toast text is a fixed prefix joined to the localized CopyText resource.
                var message = "链接" + AppResources.CopyText;
                UserDialogs.Instance.Toast(message);
            }

            await Task.WhenAll(button.FadeTo(1, 100, null));
        }

        public async Task MoreShare(SocialButton button)
        {
            await Task.WhenAll(button.FadeTo(0.5, 100, null));

            // Opens the system share sheet with the app name as title and the localized prefix, a
            // space and the content text as body; the button stays faded until the sheet's task
            // completes.
            await CrossShare.Current.Share(new ShareMessage
            {
                Title = AppResources.AppName,
                Text = AppResources.ListenWhatISaid + " " + content.ShareText,
                Url = content.ShareUrl
            });

            await Task.WhenAll(button.FadeTo(1, 100, null));
        }
        #endregion

        /// <summary>
        /// Runs three stages in order: fade file-type buttons to 0, resize the frame toward the
        /// social size, then fade social buttons to 1; each waits for the previous one.
        /// </summary>
        private async Task ChangeSocialOrFileType()
        {
            await Task.WhenAll(FileTypeButtons.FadeTo(0, 250, null));

            await Task.WhenAll(new List<Task>()
            {
                 this.DisplayGrowAnimation(true)
            });

            await Task.WhenAll(SocialButtons.FadeTo(1, 250, null));
        }

        /// <summary>
        /// Only WhatsApp triggers a call, and any other SelectedSocialType does nothing.
        /// </summary>
        private async Task SharingMethod()
        {
            switch (SelectedSocialType)
            {
                case SocialTypes.WhatsApp:
                    this.sharing.SharingByWhatsApp();
                    break;
            }
        }


        /// <summary>
        /// Callback for the width animation, applying each interpolated value as the frame's
        /// requested width.
        /// </summary>
        private void AnimmationWidthGrow(double x)
        {
            FrameContainer.WidthRequest = x;
        }

        private void AnimmationHeightGrow(double x)
        {
            FrameContainer.HeightRequest = x;
        }

        /// <summary>
        /// Flips both layouts' IsVisible, so each completed resize swaps the shown panel. This
        /// assumes exactly one of them is visible beforehand.
        /// </summary>
        private void AnimationCompleted(double x, bool means)
        {
            SocialButtons.IsVisible = !SocialButtons.IsVisible;

            FileTypeButtons.IsVisible = !FileTypeButtons.IsVisible;
        }
    }
}
