/*
 * Handles taps on the red button of the game page. One path opens a parent verification popup. The
 * other loads a stored phrase's audio into the visualizer, records the player, scores the attempt
 * and bounces a result button. Both paths return early while the shared speaking, playback, next
 * and previous flags show another action running, and they dim the button while they work.
 * SetUpVisualizerData wraps the scoring sequence in StartAction and EndAction for the Speak
 * action.
 */
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Interfaces;
using EvroTro.Pages.PopUpPage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using EvroTro.ViewModels;
using EvroTro.Views;
using FFImageLoading.Forms;
using FreshMvvm;
using Lottie.Forms;
using Plugin.Settings.Abstractions;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;

namespace EvroTro.Pages.GamePage
{
    public partial class MainGamePageModel4 : PageModelBase
    {
        /// <summary>
        /// Taps are ignored while speaking, playback, navigation or listening is active. Otherwise
        /// the handler is attached to the verification model's TaskCompleted before the popup is
        /// pushed, so it is in place before the popup can complete.
        /// </summary>
        private async Task RedCachedImageIgnore(CachedImage redCachedImage)
        {
            if (isSpeaking || isPlayback || isPrevious || isNext || isListening) return;
            await Task.WhenAll(redCachedImage.FadeTo(0.5, 100, Easing.Linear));

            PlayBubbleSoundEffect();
            HideTutorial();
            PopupPage parentVerificationPage = (PopupPage)FreshPageModelResolver.ResolvePageModel<ParentVerificationPageModel>();
            
                ((parentVerificationPage.GetModel() as ParentVerificationPageModel)).TaskCompleted += OnParentPopUpRequested; ;
                await PopupNavigation.Instance.PushAsync(parentVerificationPage);

            await Task.WhenAll(redCachedImage.FadeTo(1, 100, Easing.Linear));
        }

        private async Task RedCachedImagePress(CachedImage redCachedImage)
        {
            // Unlike the ignore path, this guard also checks isInit but not isListening.
            if (isPrevious || isSpeaking || isNext || isInit || isPlayback) return;
            await Task.WhenAll(redCachedImage.FadeTo(0.5, 100, Easing.Linear));

            // All six flags, isRunning included, are cleared before the scoring sequence starts.
            SetGameFlags(false, false, false, false, false, false);
            await SetUpVisualizerData(redCachedImage, isTriggerTutorialSpeak);

            if (isTriggerTutorialSpeak)
            {
                await Task.WhenAll(redCachedImage.FadeTo(0.5, 100, Easing.Linear));
                return;
            }
            await Task.WhenAll(redCachedImage.FadeTo(1, 100, Easing.Linear));
        }

        /// <summary>
        /// Sets the speaking, listening, next, previous, playback and running flags the taps are
        /// checked against.
        /// </summary>
        private void SetGameFlags(bool speaking, bool listening, bool next, bool previous, bool playback, bool running)
        {
            isSpeaking = speaking;
            isListening = listening;
            isNext = next;
            isPrevious = previous;
            isPlayback = playback;
            isRunning = running;
        }

        private async Task SetUpVisualizerData(CachedImage progressCachedImage, bool isTutorialSpeak)
        {
            bool isLoaded = false;
            StarCount starCount = StarCount.None;
            StartAction(GamePageAction.Speak);

            // The stored ogg file for currentAudioPath is read in blocks of 2048 samples, and the
            // stream is disposed once the samples are in memory.
            Stream stream = packagesData.LoadFile(currentAudioPath, StoredFileTypesExtention.ogg.ToString());
            List<float[]> storedSamples = mockDataService.ReadSamples(stream, 2048);
            stream.Dispose();

            // Seconds between consecutive blocks: block i is stamped divideFactor * i, so block 10
            // lands at about 0.464 s.
            float divideFactor = 0.04643991f;

            WaveRawData.Clear();

            for (int i = 0; i < storedSamples.Count; i++)
            {
                float[] temp = storedSamples[i];
                RawSamples.Value = new Tuple<TimeSpan, float[]>(TimeSpan.FromSeconds(divideFactor * i), temp);
            }

            recordingStopwatch.Stop();
            recordingStopwatch.Reset();
            isLoaded = true;

            Task.Run(() => Visualizer4.updateTrackLine());
            Visualizer4.DrawTrack = true;
            Visualizer4.DrawTrack = false;
            isLoaded = false;
            Visualizer4.Position = TimeSpan.Zero;
            // ToArray hands the visualizer a copy of WaveRawData taken before the buffer is
            // cleared two lines later.
            Visualizer4.CreatorPointsSource = WaveRawData.ToArray();
            Device.BeginInvokeOnMainThread(Visualizer4.InvalidateSurface);
            WaveRawData.Clear();
            recordingStopwatch.Stop();
            recordingStopwatch.Reset();

            // Only the tutorial or Android runs the recording step. Elsewhere starCount stays
            // None, which leads to the try-again result below.
            if (isTutorialSpeak ||
                Device.RuntimePlatform == Device.Android)
            {
                // Android will be in this flow...
                Task differDetection = Task.Run(() => RenderAllImages());
                // Recording runs on a worker thread alongside RenderAllImages. The reset stopwatch
                // and emptied buffers make live samples from OnPlayerRawSample start from zero.
                Task.Run(() => {
                    recordingStopwatch.Start();
                    Visualizer4.DrawTrack = true;
                    Visualizer4.InitialiseTrackLine = false;
                    WaveRawData.Clear();
                    incomingSamples = new List<float[]>();
                    voiceRecorder.Start(OnPlayerRawSample);
                });
                // Recording lasts as long as RenderAllImages runs. The recorder is stopped only
                // after that task completes, and then the attempt is scored.
                await differDetection;

                await voiceRecorder.Stop();
                // retrieve the star count
                starCount = await PlayResultVisualizerBubbleGame();
                
                recordingStopwatch.Stop();
                recordingStopwatch.Reset();
                Visualizer4.DrawTrack = false; // Refresh the visualiser
                Device.BeginInvokeOnMainThread(Visualizer4.InvalidateSurface);
            }
            
            isRunning = false;
            allowPlayback = true;
            IsLottieRecordingVisible.Value = false;
            IsPlayLottieRecording.Value = false;
            EndAction(GamePageAction.Speak);
            ShowVisualizer.Value = true;
            ShowPhrasesSection.Value = false;

            await Task.WhenAll(progressCachedImage.FadeTo(1, 100, Easing.Linear));
            // Waits 800 ms after the button fades back in before the result sound for the star
            // count plays.
            await Task.Delay(800);
            await PlayResultSoundEffect(starCount);

            // Looping animations on both result buttons are stopped before one of them is bounced.
            ResultNextCachedImage.AbortAnimation("LoopingAnimation");

            TryagainCachedImage.AbortAnimation("LoopingAnimation");

            // Trigger the Tutorial
            if (isTriggerTutorialSpeak)
            {
                // The first-launch setting and trigger flag are cleared, so later attempts skip
                // this tutorial branch.
                Settings.IsPlayFirstLaunch = false;
                isTriggerTutorialSpeak = false;

                // None, one or two stars bounce the try-again button; any other star count bounces
                // the next button.
                if (starCount == StarCount.None
                    || starCount == StarCount.Star1
                    || starCount == StarCount.Star2)
                {
                    await Task.Delay(1000);
                    PlayBounceAnimation(TryagainCachedImage, true);
                    // The tutorial keeps the result text up for 6000 ms, against 3000 ms on the
                    // normal path, before hiding it.
                    await Task.Delay(6000);
                    IsResult0StarTextVisible.Value = false;
                    return;
                }

                await Task.Delay(1000);
                PlayBounceAnimation(ResultNextCachedImage, true);
                await Task.Delay(6000);
                IsResult3StarTextVisible.Value = false;
                return;
            }
            if (starCount == StarCount.None
                    || starCount == StarCount.Star1
                    || starCount == StarCount.Star2)
            {
                await Task.Delay(1000);
                PlayBounceAnimation(TryagainCachedImage, true);
                await Task.Delay(3000);
                IsResult0StarTextVisible.Value = false;
                return;
            }

            await Task.Delay(1000);
            PlayBounceAnimation(ResultNextCachedImage, true);
            await Task.Delay(3000);
            IsResult3StarTextVisible.Value = false;
        }
    }
}
