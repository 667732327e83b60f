/*
 * Popup page model that plays a finish-package sound effect when its view appears, and, when
 * CloseCommand runs, removes the top popup from the popup navigation stack and then plays a bubble
 * sound.
 */
using System;
using System.Reactive.Disposables;
using EvroTro.ViewModels;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System.Reactive.Linq;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;

namespace EvroTro.Pages.PopUpPage
{
    public class FinishPackagePageModel : PageModelBase
    {
        readonly AsyncReactiveCommand closeCommand = new AsyncReactiveCommand();

        public FinishPackagePageModel()
        {
            // AddTo ties this subscription's lifetime to the inherited Disposables collection.
            this.CloseCommand.Subscribe(async () => {
                await PopupNavigation.Instance.PopAsync();
                // Runs only after PopAsync has finished, so the sound follows the popup's removal.
                PlayBubbleSoundEffect();
            }).AddTo(Disposables);
        }

        public AsyncReactiveCommand CloseCommand { get { return closeCommand; } }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                base.ViewIsAppearing(sender, e);
                _voiceSpeaker.PlaySoundEffect("finish_package.mp3");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
