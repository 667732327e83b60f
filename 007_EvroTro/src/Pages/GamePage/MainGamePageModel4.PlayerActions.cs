/*
 * Handles the player's actions on the game page: starting a speaking attempt, showing the star
 * result, replaying the reference sentence, attaching a photo to the current word, and showing the
 * rules before play. The actions share busy flags such as isRunning, isListening, isNext,
 * isPrevious, isPlayback and isSpeaking, and return early when the relevant ones are set. They
 * also share the static fromLoadedStage flag. Most actions dim the tapped image to half opacity
 * first and restore it when done, and they switch visible sections through changeMarginStack and
 * the observable Value properties.
 */
namespace EvroTro.Pages.GamePage
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using EvroTro.Enums;
    using EvroTro.Services.Auth;
    using EvroTro.Services.Data.Models;
    using EvroTro.Services.Network.Models;
    using EvroTro.ViewModels;
    using FFImageLoading.Forms;
    using FreshMvvm;
    using Plugin.Media;
    using Plugin.Media.Abstractions;
    using Plugin.Multilingual;
    using Plugin.Permissions.Abstractions;
    using SkiaSharp;
    using Xamarin.Forms;

    public partial class MainGamePageModel4 : PageModelBase
    {
        /// <summary>
        /// Starts a speaking attempt from the tapped image. Being async void, its exceptions cannot
        /// reach a caller, so the whole body sits in a try block. It resets the layout to the
        /// phrases section, shows the recording animation and checks permission, then hands the
        /// rest of the setup to a thread-pool task.
        /// </summary>
        public async void FetchNextWord(CachedImage Image)
        {
            try
            {
                // Any action already in progress blocks a new attempt, so a repeated tap does
                // nothing.
                if (this.isPrevious || this.isListening || this.isNext || this.isRunning || this.isPlayback)
                {
                    return;
                }

                await Task.WhenAll(new Task<bool>[]
                {
                    Image.FadeTo(0.5, 100),
                });

                this.changeMarginStack(false, false, false, false, false, false);
                this.ShowVisualizer.Value = false;
                this.ShowPhrasesSection.Value = true;
                this.ShowResultPopup.Value = false;
                this.IsPlayLottieSpeakTutorial.Value = false;

                // Only a tap on the try-again image gets an extra 500 ms pause before the
                // recording animation appears.
                if (Image == this.TryagainCachedImage)
                {
                    await Task.Delay(500);
                }

                this.IsLottieRecordingVisible.Value = true;
                this.IsPlayLottieRecording.Value = true;

                bool hasGrantPermission;
                hasGrantPermission = await this.HasGrantPermission();

                // A missing permission stops the attempt only on Android, where the page returns
                // to idle and the image opacity is restored. On other platforms the else branch
                // runs whatever the permission result.
                if (!hasGrantPermission && Device.RuntimePlatform == Device.Android)
                {
                    Device.BeginInvokeOnMainThread(this.IdlePage);

                    await Task.WhenAll(new Task<bool>[]
                    {
                        Image.FadeTo(1, 100),
                    });
                }
                else
                {
                    this.HideTutorial();

                    // This is set before the background task starts, so taps that arrive during
                    // setup hit the guard above.
                    this.isRunning = true;

                    await Task.Run(async () =>
                    {
                        // If the page has been popped in the meantime, no visualizer is set up.
                        // The cancel notice to the server is marshalled to the main thread.
                        if (this.IsCurrentPagePop)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await this.NotifyServer(NotifyServerType.CloseWebView, $"{this.Profile.Value?.GuestId} Canceling Recording..");
                            });
                            return;
                        }

                        // This runs on a thread-pool thread and passes along whether the speak
                        // tutorial was triggered.
                        await this.SetUpVisualizerData(Image, this.isTriggerTutorialSpeak);
                    });
                }
            }
            catch (Exception e)
            {
                // Every exception is caught. The attempt ends, the error is written to the debug
                // output, the running flag is cleared and the image is restored.
                var msg = e.Message;
                System.Diagnostics.Debug.WriteLine(e);
                this.isRunning = false;
                await Image.FadeTo(1, 100);
            }
        }

        /// <summary>
        /// Maps a star count to a result image, a sound effect and a layout. Zero stars shows the
        /// battle interface and its buttons. One to three stars show the explanation and result
        /// interfaces. Only zero and three stars also start a Lottie animation. The method contains
        /// no await, so it completes synchronously.
        /// </summary>
        public async Task PlayResultSoundEffect(StarCount result)
        {
            string soundEffect = string.Empty;

            switch (result)
            {
                case StarCount.None:
                    this.ResultImages.Value = AppResources.img_result_0star;
                    soundEffect = $"{AppResources.sond_effect_0Star}";

                    this.changeMarginStack(
                        show_main_speaker_interface: false,
                        show_main_battle_interface: true,
                        show_explanation_interface: false,
                        show_main_battle_buttons: true,
                        show_main_listen_buttons: false,
                        show_result_interface: false);

                    this.IsPlayLottieResult0Star.Value = true;

                    break;

                case StarCount.Star1:
                    this.ResultImages.Value = AppResources.img_result_1Star;
                    soundEffect = $"{AppResources.sond_effect_1Star}";

                    this.changeMarginStack(
                        show_main_speaker_interface: false,
                        show_main_battle_interface: false,
                        show_explanation_interface: true,
                        show_main_battle_buttons: false,
                        show_main_listen_buttons: false,
                        show_result_interface: true);

                    break;

                case StarCount.Star2:
                    this.ResultImages.Value = AppResources.img_result_2Star;
                    soundEffect = $"{AppResources.sond_effect_2Star}";

                    this.changeMarginStack(
                        show_main_speaker_interface: false,
                        show_main_battle_interface: false,
                        show_explanation_interface: true,
                        show_main_battle_buttons: false,
                        show_main_listen_buttons: false,
                        show_result_interface: true);

                    break;

                case StarCount.Star3:
                    this.ResultImages.Value = AppResources.img_result_3star;
                    soundEffect = $"{AppResources.sond_effect_3Star}";

                    this.changeMarginStack(
                        show_main_speaker_interface: false,
                        show_main_battle_interface: false,
                        show_explanation_interface: true,
                        show_main_battle_buttons: false,
                        show_main_listen_buttons: false,
                        show_result_interface: true);

                    this.IsPlayLottieResult3Star.Value = true;

                    break;
            }

            // The popup is shown only after the layout for the result has been chosen. The view
            // animation is then queued on the main thread.
            this.ShowResultPopup.Value = true;

            this.voiceSpeaker.PlaySoundEffect(soundEffect);

            Device.BeginInvokeOnMainThread(this.UpdateViewResultAnimation);
        }

        /// <summary>
        /// Replays the reference sentence. It turns playback off, marks fromLoadedStage, switches
        /// the page to the listen action, and loads the ogg file at currentAudioPath.
        /// </summary>
        public async Task ShowVisualizerViews()
        {
            this.HideTutorial();

            this.allowPlayback = false;
            MainGamePageModel4.fromLoadedStage = true;

            this.ShowVisualizer.Value = false;
            this.ShowPhrasesSection.Value = true;
            this.ShowResultPopup.Value = false;
            this.StartAction(GamePageAction.Listen);

            var tempFile = this.packagesData.LoadFile(this.currentAudioPath, StoredFileTypesExtention.ogg.ToString());
            // The samples are read into creatorAudioSamples before ListenToSentence starts. The
            // file is disposed as soon as they are read.
            this.creatorAudioSamples = this.mockDataService.ReadSamples(tempFile, 44100);
            tempFile.Dispose();

            // ListenToSentence runs on a thread-pool thread. This method completes when that call
            // returns.
            await Task.Run(() => this.ListenToSentence());
        }

        /// <summary>
        /// Lets the player pick a photo for the current word. The photo is compressed and saved as
        /// a jpg, its path is stored on the word, and the package is saved. The word image then
        /// shows the compressed bytes.
        /// </summary>
        public async Task UploadImage(CachedImage Image)
        {
            // This guard checks isSpeaking rather than isRunning, unlike FetchNextWord.
            if (this.isSpeaking || this.isPlayback || this.isPrevious || this.isNext || this.isListening)
            {
                return;
            }

            await Task.WhenAll(new Task<bool>[]
            {
                Image.FadeTo(0.5, 100),
            });

            // The returned task is not awaited, so the picker flow continues without waiting for
            // the server call.
            this.NotifyServer(NotifyServerType.AddImage, string.Empty);

            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the result handling is turned off while the picker is open. It is
                // turned back on before the method returns on every path.
                MainGamePageModel4.fromLoadedStage = false;
            }

            await CrossMedia.Current.Initialize();

            // The word is taken at wordIndex of the current package before the picker opens.
            var selectedWord = this.CurrentPackage?.Words[this.wordIndex];

            // When the storage permission is refused, an alert is shown, the flag and opacity are
            // restored, and nothing is saved.
            if (!await this.StorageRuntimePermission())
            {
                await this.CoreMethods.DisplayAlert(AppResources.Garvovia, AppResources.PermissionForAccessAlbum, AppResources.okay);

                MainGamePageModel4.fromLoadedStage = true;

                await Task.WhenAll(new Task<bool>[]
                {
                    Image.FadeTo(1, 100),
                });

                return;
            }
            else
            {
                var photo = await CrossMedia.Current.PickPhotoAsync();

                if (photo != null)
                {
                    var sourceByte = this.ReadFully(photo.GetStream());

                    // A null result from the compressor leads to the size warning instead of a
                    // save.
                    var compressedByteSource = this.imageCompress.ImageCompressor(sourceByte);
                    if (compressedByteSource != null)
                    {
                        using (var stream = new MemoryStream(compressedByteSource))
                        {
                            // The path is set on the word before SavePackage, so the saved package
                            // includes it.
                            selectedWord.UploadImagePath = this.packagesData.SaveImageFile(stream, StoredFileTypesExtention.jpg.ToString());
                            this.packagesData.SavePackage(this.CurrentPackage);
                        }

                        // wordImageSource
                        this.WordImageSource.Value = this.CreateImageSource(compressedByteSource);
                    }
                    else
                    {
                        await this.CoreMethods.DisplayAlert(AppResources.Garvovia, AppResources.ImageSizeWarning, AppResources.ok);
                    }
                }
                else
                {
                    // A null photo means the picker was dismissed without a choice. The method
                    // cleans up and returns.
                    MainGamePageModel4.fromLoadedStage = true;

                    await Task.WhenAll(new Task<bool>[]
                    {
                        Image.FadeTo(1, 100),
                    });

                    return;
                }
            }

            // This is the normal exit after a photo was handled, whether it was saved or rejected
            // for size.
            MainGamePageModel4.fromLoadedStage = true;

            await Task.WhenAll(new Task<bool>[]
            {
                Image.FadeTo(1, 100),
            });
        }

        /// <summary>
        /// Shows the mission message with the speaker layout and waits for the message box to
        /// close. It then enables every action, undims all buttons and clears the busy flags and
        /// isInit. Finally it starts the listen tutorial, with a bounce on the listen image and its
        /// Lottie animation, and sets isTriggerTutorialListen.
        /// </summary>
        public async Task AlertGameRule()
        {
            this.changeMarginStack(true, false, false, false, false, false);
            await this.ShowMessageBoxPage(AppResources.PlayScreenMissionMessage);
            this.StartAction(GamePageAction.All);
            this.FadeButtons(
                       playbackDimmed: false,
                       listenDimmed: false,
                       nextDimmed: false,
                       prevDimmed: false,
                       speakDimmed: false);

            this.isPrevious = false;
            this.isSpeaking = false;
            this.isNext = false;
            this.isInit = false;
            this.isPlayback = false;
            this.PlayBounceAnimation(this.ListenCachedImage, true);
            this.IsPlayLottieListenTutorial.Value = true;
            this.isTriggerTutorialListen = true;
        }
    }
}
