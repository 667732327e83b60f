using System;
using System.Linq;
using System.Threading.Tasks;
using EvroTro.Core;
using EvroTro.Factory;
using EvroTro.Helpers;
using EvroTro.Pages.Onboarding.Pages;
using EvroTro.Resources;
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
        #region Private Methods

        private void OnPlayerRawSample(float[] e)
        {
            // Pairs each sample buffer with the stopwatch time at which it arrived, so subscribers
            // can place it on the same timeline as the visualizer.
            RawSamples.Value = System.Tuple.Create(atd.Elapsed, e);
        }

        /// <summary>
        /// Test if the e.WordID is in currentWordId
        /// </summary>
        /// <returns></returns>
        /// <param name="e">E.</param>
        private bool IsWordInCurrentWordId(WordStarCount e)
        {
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

            if (navigationData is MainGamePageModel4NavigationParameters navigationParameters)
            {
                // Load current package
                CurrentPackage = gameService.LoadPackage(navigationParameters.PackageId);

                // Sorts words by dialog order before the current word is picked; if Words is null
                // it stays null and CurrentWord becomes null.
                CurrentPackage.Words = CurrentPackage.Words?.OrderBy(e => e.DialogSequence).ToArray();
                CurrentWord = CurrentPackage?.Words?.FirstOrDefault(e => e.Id == navigationParameters.PackageWordId);

                ShowVisualizer.Value = true;
                needsPermissionCheck = true;
                hasCreatorPointer = false;

                // Disable the player interaction
                allowPlayback = false;

                hasClampedViewed = false;

                IsCurrentPagePop = false;

                // Short pause before looking up named images on CurrentPage; those lookups return
                // null if the elements are not found.
                await Task.Delay(200);

                SpeakCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_SpeakImage);
                ListenCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_ListenImage);
                NextCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_NextImage);
                PrevCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_PreviousImage);
                PlaybackCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_PlaybackImage);
                ResultImage = CurrentPage.FindByName<CachedImage>(AppResources.ResultImageCachedImage);
                TryagainCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_TryAgainImage);
                ResultNextCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.AdditionalData_ResultNextImage);

                // All controls stay disabled until the first playback of the model recording
                // finishes.
                DisablePlaybackControls(GamePageAction.All);

                await InitGamePage(CurrentPackage, CurrentWord);
            }
        }

        private async Task ListenToSentence()
        {
            // Stop, Reset and Start in this order restart the stopwatch from zero, so raw samples
            // and the visualizer position are measured from the start of this playback.
            atd.Stop();
            atd.Reset();
            atd.Start();


            HighlightColorValue.Value = Resources.AppResources.SpeakerHighlighterColorByMs;
            foreach (var sampleData in creatorAudioSamples)
            {
                voiceSpeaker.Play(sampleData);
            }

            await voiceSpeaker.WaitForCompeted();

            // Android only: waits one extra second after playback reports completion before
            // reading the elapsed time, so trackTime on Android includes this pause.
            if (Device.RuntimePlatform.Equals(AppResources.StringValue_ANDROID))
            {
                await Task.Delay(1000);
            }

            // trackTime sets the replay length; RenderAllImages keeps redrawing while atd.Elapsed
            // is below it, so a zero value means no frames are drawn.
            trackTime = atd.Elapsed;

            atd.Stop();
            voiceSpeaker.Stop();

            HighlightColorValue.Value = Resources.AppResources.SpeakerHighlighterColorDefault;
            EnablePlaybackControls(GamePageAction.Listen);
            EnablePlaybackControls(GamePageAction.Next);
            EnablePlaybackControls(GamePageAction.Previous);
            EnablePlaybackControls(GamePageAction.Playback);

            menuCollection(false, false, false, true, true);

            if (allowPrevious)
            {
                bool x = await PrevCachedImage.FadeTo(1, 155, null);
            }


            // Tutorial...
            if (isInit)
            {
                isInit = false;
                EnablePlaybackControls(GamePageAction.All);
            }

            // During the tutorial, finishing the listen step stops the listen hint animation and
            // moves on to the speak step; otherwise the speak button is highlighted.
            if (isTriggerTutorialListen)
            {
                changeMarginStack(false, true, false, false, false, false);

                isTriggerTutorialListen = false;

                ListenCachedImage.AbortAnimation(EvroTro.Helpers.Constants.AnimationId);
                IsPlayLottieListenTutorial.Value = false;

                GuideUserSpeak();
            }
            else { musicCachedImage(SpeakCachedImage, true); }
        }

        private async Task RenderAllImages()
        {
            while (atd.Elapsed < trackTime)
            {
                Visualizer4.Position = atd.Elapsed;

                // Copies the user samples on every frame so the visualizer gets a snapshot rather
                // than the live collection.
                Visualizer4.UserPointsSource = userAudioSample.ToArray();
                Visualizer4.UpdateCreatorPointsBackBuffer();
                Visualizer4.UpdateGuidingRectsBackBuffer(true);
                Action invalidateSurfaceAction = Visualizer4.InvalidateSurface;

                // Surface redraw runs on the UI thread; the loop itself redraws about every 75 ms.
                Device.BeginInvokeOnMainThread(invalidateSurfaceAction);

                await Task.Delay(75);
            }
        }

        #endregion

        public async Task InitGamePage(Package package, PackageWord word)
        {
            await LoadWordData(package, word);
            await Task.Delay(600);

            // Permission is checked only once per navigation, because InitNavigationParameter sets
            // this flag.
            if (needsPermissionCheck)
            {
                needsPermissionCheck = false;
                await CheckRuntimePermissions();
            }

            // First launch starts the guided listen tutorial; otherwise the sentence plays on its
            // own.
            if (EvroTro.Helpers.Settings.IsPlayFirstLaunch)
            {
                GuideUserListen();
            }
            else
            {
                await AutoListen();
            }
        }
    }
}
