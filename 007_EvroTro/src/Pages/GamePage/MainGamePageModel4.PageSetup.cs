/*
 * Prepares the game page after navigation and replays the model recording of the current word.
 * InitNavigationParameter loads the package, puts its words in dialog order and picks the current
 * word. It then resets the per-visit flags, looks up the page's button images by name and hands
 * over to InitGamePage. ListenToSentence plays the recording while a stopwatch runs and stores the
 * elapsed time as trackTime. RenderAllImages redraws the visualizer until that stopwatch reaches
 * trackTime, and OnPlayerRawSample pairs each incoming sample chunk with the same stopwatch's
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EvroTro.Core;
using EvroTro.Helpers;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.VoiceRecorder.Abstractions;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using EvroTro.ViewModels;
using FFImageLoading.Forms;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using FreshMvvm;
using Plugin.Share;
using Plugin.StoreReview;
using Reactive.Bindings;
using Skia = SkiaSharp;
using Xamarin.Forms;

namespace EvroTro.Pages.GamePage
{
    public partial class MainGamePageModel4 : PageModelBase
    {
        /// <summary>
        /// The navigation data the page was opened with.
        /// </summary>
        private object InitNavigationParameters;
        /// <summary>
        /// Set on each navigation, so InitGamePage checks the permissions once per visit.
        /// </summary>
        private bool needsPermissionCheck;
        /// <summary>
        /// Both flags are set back to false in InitNavigationParameter on each navigation.
        /// </summary>
        private bool hasCreatorPointer;
        private bool hasClampedViewed;
        /// <summary>
        /// The model recording of the current word, decoded at 44100 Hz.
        /// </summary>
        private List<float[]> creatorAudioSamples;

        #region Private Methods

        /// <summary>
        /// When incomingSamples is null the chunk is not kept, but RawSamples is still updated with
        /// the stopwatch time and the chunk.
        /// </summary>
        private void OnPlayerRawSample(float[] e)
        {
            incomingSamples?.Add(e);
            RawSamples.Value = System.Tuple.Create(recordingStopwatch.Elapsed, e);
        }

        /// <summary>
        /// Test if the e.WordID is in currentWordId
        /// </summary>
        /// <returns></returns>
        /// <param name="e">E.</param>
        private bool IsWordInCurrentWordId(WordStarCount e)
        {
            // Reads CurrentWord.Id, so CurrentWord must be set before this is called.
            return e.WordsId == CurrentWord.Id;
        }

        private async void ListenCompleted()
        {
            ShowResultPopup.Value = false;
        }

        /// <summary>
        /// Idles the page.
        /// </summary>
        private void IdlePage()
        {
            ShowResultPopup.Value = false;
        }

        private async void InitNavigationParameter(object navigationData)
        {
            InitNavigationParameters = navigationData;

            // Any other kind of navigation data is only stored, and the page is not set up.
            if (navigationData is MainGamePageModel4NavigationParameters navigationParameters)
            {
                // Load current package
                CurrentPackage = packagesData.LoadPackage(navigationParameters.PackageId);

                // Ordering by DialogSequence makes the array follow the dialog; a null Words array
                // stays null through the null-conditional call.
                CurrentPackage.Words = CurrentPackage.Words?.OrderBy(e => e.DialogSequence).ToArray();
                // CurrentWord is null when no word in the package has the requested id.
                CurrentWord = CurrentPackage?.Words?.FirstOrDefault(e => e.Id == navigationParameters.PackageWordId);

                ShowVisualizer.Value = true;
                needsPermissionCheck = true;
                hasCreatorPointer = false;

                // Disable the player interaction
                allowPlayback = false;

                hasClampedViewed = false;

                IsCurrentPagePop = false;

                await Task.Delay(200);

                // Each image is found by the element name held in AppResources; FindByName gives
                // null when the page has no element of that name.
                SpeakCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_SpeakImage);
                ListenCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_ListenImage);
                NextCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_NextImage);
                PrevCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_PreviousImage);
                PlaybackCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_PlaybackImage);
                ResultImage = CurrentPage.FindByName<CachedImage>(AppResources.ResultImageCachedImage);
                TryagainCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_TryAgainImage);
                ResultNextCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_ResultNextImage);

                // On the first listen, ListenToSentence calls EndAction with All while isInit is
                // true, which pairs with this call.
                StartAction(GamePageAction.All);

                await InitGamePage(CurrentPackage, CurrentWord);
            }
        }

        private async Task ListenToSentence()
        {
            // Stop, Reset and Start restart the stopwatch at zero, so Elapsed measures only this
            // playback.
            recordingStopwatch.Stop();
            recordingStopwatch.Reset();
            recordingStopwatch.Start();


            HighlightColorValue.Value = AppResources.SpeakerHighlighterColorByMs;
            // The chunks are queued in list order, and WaitForCompeted then awaits the end of the
            // whole recording.
            foreach (var sampleData in creatorAudioSamples)
            {
                voiceSpeaker.Play(sampleData);
            }

            await voiceSpeaker.WaitForCompeted();

            // On Android an extra second passes before the elapsed time is read, so trackTime
            // there is the playback length plus about 1000 ms.
            if (Device.RuntimePlatform.Equals(AppResources.StringValue_ANDROID))
            {
                await Task.Delay(1000);
            }

            // trackTime sets the replay length; RenderAllImages keeps redrawing while the stopwatch
            // is below it, so a zero value means no frames are drawn.
            trackTime = recordingStopwatch.Elapsed;

            recordingStopwatch.Stop();
            voiceSpeaker.Stop();

            HighlightColorValue.Value = AppResources.SpeakerHighlighterColorDefault;
            EndAction(GamePageAction.Listen);
            EndAction(GamePageAction.Next);
            EndAction(GamePageAction.Previous);
            EndAction(GamePageAction.Playback);

            FadeButtons(false, false, false, true, true);

            // The Previous image fades to full opacity over 155 ms only when going back is
            // allowed.
            if (allowPrevious)
            {
                bool x = await PrevCachedImage.FadeTo(1, 155, null);
            }


            // Tutorial...
            if (isInit)
            {
                isInit = false;
                EndAction(GamePageAction.All);
            }

            // The tutorial shows only the visualizer, stops the Listen bounce and animation, then
            // guides the user to speak; otherwise the Speak image bounces.
            if (isTriggerTutorialListen)
            {
                changeMarginStack(false, true, false, false, false, false);

                isTriggerTutorialListen = false;

                ListenCachedImage.AbortAnimation("BounceAnimation");
                IsPlayLottieListenTutorial.Value = false;

                GuideUserSpeak();
            }
            else { PlayBounceAnimation(SpeakCachedImage, true); }
        }

        /// <summary>
        /// Shows or hides the page's areas: the battle interface is the visualizer, the
        /// explanation interface the word with its phonetic, the result interface the result
        /// popup. The speaker interface and the button rows stay as they are.
        /// </summary>
        private void changeMarginStack(bool show_main_speaker_interface, bool show_main_battle_interface, bool show_explanation_interface, bool show_main_battle_buttons, bool show_main_listen_buttons, bool show_result_interface)
        {
            // Only three of the six flags are used, so the speaker and button-row arguments have
            // no effect here.
            ShowVisualizer.Value = show_main_battle_interface;
            ShowPhrasesSection.Value = show_explanation_interface;
            ShowResultPopup.Value = show_result_interface;
        }

        private async Task RenderAllImages()
        {
            // Each pass waits 75 ms after drawing, so a trackTime of 3 s gives at most about 40
            // frames (3000 / 75).
            while (recordingStopwatch.Elapsed < trackTime)
            {
                Visualizer4.Position = recordingStopwatch.Elapsed;

                // A fresh array copy of WaveRawData is handed to the visualizer on every frame.
                Visualizer4.UserPointsSource = WaveRawData.ToArray();
                Visualizer4.UpdateCreatorPointsBackBuffer();
                Visualizer4.UpdateGuidingRectsBackBuffer(true);
                Action invalidateSurfaceAction = Visualizer4.InvalidateSurface;

                // The surface is invalidated through the main thread rather than called directly
                // from the loop.
                Device.BeginInvokeOnMainThread(invalidateSurfaceAction);

                await Task.Delay(75);
            }
        }

        #endregion

        public async Task InitGamePage(Package package, PackageWord word)
        {
            await LoadWordData(package, word);
            // A 600 ms pause follows the word data load before the permission check or the guide
            // starts.
            await Task.Delay(600);

            if (needsPermissionCheck)
            {
                needsPermissionCheck = false;
                await CheckRuntimePermissions();
            }

            // On first launch the listen guide is started without awaiting; otherwise the
            // visualizer views are shown and awaited.
            if (EvroTro.Helpers.Settings.IsPlayFirstLaunch)
            {
                GuideUserListen();
            }
            else
            {
                await ShowVisualizerViews();
            }
        }
    }
}
