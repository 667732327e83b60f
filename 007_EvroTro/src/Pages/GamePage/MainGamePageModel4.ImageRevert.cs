/*
 * Manages this game page's background music, the achievement popup, reverting a word's uploaded
 * image and the result-image animation. The music flag is cleared while permissions are checked,
 * and the navigation helper then starts music only if the flag is set and the user setting allows
 * it. Reverting an image clears the word's upload path, deletes the file, saves the package and
 * loads a fallback image.
 */
using System.Threading.Tasks;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages.PopUpPage;
using EvroTro.ViewModels;
using FFImageLoading.Forms;
using FreshMvvm;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EvroTro.Pages.GamePage {
    public partial class MainGamePageModel4 : PageModelBase {
        /// <summary>
        /// Cleared while the permission check runs, so leaving the page meanwhile does not start
        /// the background music.
        /// </summary>
        private bool showBackgroundMusic = true;

        /// <summary>
        /// Being async void, callers cannot await it; the flag comes back only once the check
        /// completes.
        /// </summary>
        private async void RequestRuntimePermissions() {
            showBackgroundMusic = false;
            await CheckRuntimePermissions();
            showBackgroundMusic = true;
        }

        private async Task NavigateToPopupPage() {
            if (isResultSaved) {
                var mediaPlayerPageModel =
                    (PopupPage) FreshPageModelResolver.ResolvePageModel<AchievementProgressPageModel>();
                mediaPlayerPageModel.GetModel();
                await PopupNavigation.Instance.PushAsync(mediaPlayerPageModel, true);
            }

            // Allow-play is set before starting so the start call sees playback as permitted.
            if (showBackgroundMusic && Settings.IsBgMusicOn) {
                Settings.IsAllowPlayBgMusic = true;
                await StartBackgroundMusic();
            }
        }

        private async Task OnDisappearing() {
            await StopBackgroundMusic();
        }

        /// <summary>
        /// Only hides the parent popup; nothing is awaited.
        /// </summary>
        private async Task IsReUloadBgMusicUpdated() {
            IsParentPopUpVisible.Value = false;
        }

        private async Task RevertToOldUploadedImage(CachedImage wordImage) {
            // Ignores the request while any speech, playback or navigation flag is set, leaving
            // the image unchanged.
            if (isSpeaking || isPlayback || isPrevious || isNext || isListening) {
                return;
            }

            // Dims to half opacity for 100 ms while the dialog is open; both outcomes fade back to
            // 1.
            await Task.WhenAll(wordImage.FadeTo(0.5, 100));

            var isRevertImage = await CoreMethods.DisplayAlert(AppResources.Ulingo,
                AppResources.RevertImageMessage,
                AppResources.Confirm, AppResources.cancel);

            if (isRevertImage) {
                CurrentPackage.Words[wordIndex].UploadImagePath = null;
                packagesData.RemoveUploadImageFile(uploadImgPath);
                packagesData.SavePackage(CurrentPackage);
                // Falls back to the default PNG, or the thank-you drawer resource if no default
                // path exists.
                if (defaultImgPath != null)
                    LoadWordImage(defaultImgPath, StoredFileTypesExtention.png.ToString());
                else {
                    WordImageSource.Value = (ImageSource) AppResources.DrawerThankYou;
                }

                await Task.WhenAll(wordImage.FadeTo(1, 100));
                return;
            }

            await Task.WhenAll(wordImage.FadeTo(1, 100));
        }

        /// <summary>
        /// Fire-and-forget pulse: scales to 1.3 over 800 ms, then springs back to 1 over 1000 ms.
        /// </summary>
        private async void UpdateViewResultAnimation() {
            await ResultImage.ScaleTo(1.3, 800);
            await ResultImage.ScaleTo(1, 1000, Easing.SpringOut);
        }
    }
}
