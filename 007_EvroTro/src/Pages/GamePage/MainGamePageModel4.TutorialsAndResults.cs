using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EvroTro.Helpers;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.LoessInterpolator;
using EvroTro.ViewModels;
using FFImageLoading.Forms;
using Plugin.Settings;
using Reactive.Bindings;
using Xamarin.Forms;

namespace EvroTro.Pages.GamePage
{
    public partial class MainGamePageModel4 : PageModelBase
    {
        #region Lottie
        public ReactiveProperty<bool> IsLottieResult3StarVisible { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsPlayLottieRecording { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsPlayLottieListenTutorial { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsPlayLottieSpeakTutorial { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsPlayLottieResult0Star { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsPlayLottieResult3Star { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsResult3StarTextVisible { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsResult0StarTextVisible { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<string> WordCountText { get; } = new ReactiveProperty<string>();
        public ReactiveProperty<bool> IsParentPopUpVisible { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsTutorialReplaceImageVisible { get; } = new ReactiveProperty<bool>();
        #endregion

        public override async void Init(object initData)
        {
            base.Init(initData);
            InitNavigationParameter(initData);
        }

        public Command UserSpeakCommand =>
    new Command<CachedImage>(FetchNextWord);

        #region Navigation
        public static MainGamePageModel4NavigationParameters CreateNavigationParameters(int packageId, int wordId) =>
            new MainGamePageModel4NavigationParameters(packageId, wordId);
        #endregion

        /// <summary>
        /// Averages the stored star values of every word in the current package, rounds the average
        /// up to the next multiple of 10 and maps it to stars. For example, three rows summing to
        /// 225 average 75, which rounds to 80 and gives Star3. Needs at least one row for the
        /// package; with none, the integer division throws DivideByZeroException.
        /// </summary>
        private async Task<StarCount> GetStars()
        {
            var dbSub = packagesData.LoadWordStarCount().Where(e => e.PackageId == CurrentPackage.Id).ToList();
            var totalResult = dbSub.Sum(curr => (int)curr.StarCount);
            var averageResult = totalResult / dbSub.Count;
            // (int)includes the floor value

            var fixedAverage = Math.Ceiling((decimal)averageResult / 10) * 10;
            Debug.WriteLine($"Actual Results : {averageResult}");
            Debug.WriteLine($"Fixed Results (round-up) : {fixedAverage}");
            var starResult = StarCount.None;
            // Rounded values fall on multiples of 10, so 80 to 100 covers raw averages 71 to 100,
            // 50 to 70 covers 41 to 70, and below 50 covers 0 to 40. Anything above 100 stays
            // None.
            if (fixedAverage >= 80 && fixedAverage <= 100)
            {
                starResult = StarCount.Star3;
            }

            if (fixedAverage >= 50 && fixedAverage <= 70)
            {
                starResult = StarCount.Star2;
            }

            if (fixedAverage < 50 && fixedAverage >= 0)
            {
                starResult = StarCount.Star1;
            }

            return starResult;
        }

        /// <summary>
        /// Only 3 stars and None (0) act here; 1 or 2 stars return at once.
        /// </summary>
        private async Task ShowLottieResult(StarCount starResult)
        {
            var starResultNumber = GetStarResultNumber(starResult);

            if (starResultNumber == 3)
            {
                GuideUserSpeak();
                // The top page is noted before the sentence plays. If the user has navigated away
                // by the time it and the pause end, voice tracking is not started.
                var isRouteToGuideUserSpeak = ((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack.Last();
                await ListenToSentence();
                await Task.Delay(TimeSpan.FromSeconds(1));
                var isExistGuideUserSpeak = ((NavigationPage) Application.Current.MainPage).Navigation
                    .NavigationStack
                    .Last();
                if (isRouteToGuideUserSpeak != isExistGuideUserSpeak)
                {
                    return;
                }

                await Task.Delay(TimeSpan.FromSeconds(0.5));
                StartVoiceTracking();
            }
            else if (starResultNumber == 0)
            {
                await GuideUserListen();
                // Same navigation check as the 3-star branch.
                var isRouteToGuideUserListen = ((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack.Last();
                await ListenToSentence();
                await Task.Delay(TimeSpan.FromSeconds(1));
                var isExistGuideUserListen = ((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack.Last();
                if (isRouteToGuideUserListen != isExistGuideUserListen)
                {
                    return;
                }
                await Task.Delay(TimeSpan.FromSeconds(0.5));
                StartVoiceTracking();
            }
        }

        public Command ClosePopUpCommand =>
        new Command(async () => await IsReUloadBgMusicUpdated());

        /// <summary>
        /// Returns the first position of packWord, or -1 when it is absent. == compares references
        /// unless PackageWord overloads it.
        /// </summary>
        private int IndexOfWord(PackageWord[] array, PackageWord packWord)
        {
            var curIndex = 0;
            foreach (var word in array)
            {
                if (word == packWord)
                {
                    return curIndex;
                }

                curIndex++;
            }

            return -1;
        }

        private void OnParentPopUpRequested(object sender, EventArgs e)
        {
            IsParentPopUpVisible.Value = true;
        }

        /// <summary>
        /// Aborting by the name "BounceAnimation" stops loops started by PlayBounceAnimation, which
        /// commits under that name; the two names must stay in step.
        /// </summary>
        public void HideTutorial()
        {
            IsLottieResult0StarVisible.Value = false;
            IsLottieResult3StarVisible.Value = false;
            IsResult0StarTextVisible.Value = false;
            IsResult3StarTextVisible.Value = false;
            IsPlayLottieResult0Star.Value = false;
            IsPlayLottieResult3Star.Value = false;
            AnimationExtensions.AbortAnimation(ResultNextCachedImage, "BounceAnimation");
            AnimationExtensions.AbortAnimation(TryagainCachedImage, "BounceAnimation");
            AnimationExtensions.AbortAnimation(SpeakCachedImage, "BounceAnimation");
            AnimationExtensions.AbortAnimation(ListenCachedImage, "BounceAnimation");
        }

        /// <summary>
        /// Start and end scales are captured from image.Scale when the animation is built. From 1.0
        /// it holds for the first fifth, then pulses twice to 1.2. On finish the scale is reset to
        /// 1, not to the captured value. With repeat true it loops until aborted by name.
        /// </summary>
        private Animation PlayBounceAnimation(CachedImage image, bool repeat)
        {
            var animation = new Animation();
            animation.WithConcurrent(v => image.Scale = v, image.Scale, image.Scale, Easing.BounceOut, 0, 0.2);
            animation.WithConcurrent(v => image.Scale = v, image.Scale, image.Scale * 1.2, Easing.BounceIn, 0.2, 0.4);
            animation.WithConcurrent(v => image.Scale = v, image.Scale * 1.2, image.Scale, Easing.BounceOut, 0.4, 0.6);
            animation.WithConcurrent(v => image.Scale = v, image.Scale, image.Scale * 1.2, Easing.BounceIn, 0.6, 0.8);
            animation.WithConcurrent(v => image.Scale = v, image.Scale * 1.2, image.Scale, Easing.BounceOut, 0.8, 1);
            animation.Commit(image, "BounceAnimation", 10000, 1200, Easing.Linear, (v, c) => image.Scale = 1, () => repeat);
            return animation;
        }

        public async Task GuideUserListen()
        {
            {
                var selectedPackage = CurrentPackage;
                var wordToBeExplained = CurrentWord;
                if (wordToBeExplained != null)
                {
                    EndAction(GamePageAction.Speak);
                }
            }

            FadeButtons(true, false, true, true, true);
            SetLottieVisibility(true, false, false, false, false, false);

            var starResult = await GetStars();
            await HandleBadge(starResult);

            await ShowLottieResult(starResult);

            // Hide the complete state image
            if (wordIndex != 10)
            {
                IsPlayLottieResult0Star.Value = false;
                IsPlayLottieResult3Star.Value = false;
                IsResult0StarTextVisible.Value = false;
                IsResult3StarTextVisible.Value = false;
            }
        }

        /// <summary>
        /// Brings the badge goal up to date with the learner's star total for the language.
        /// </summary>
        private async Task HandleBadge(StarCount starResult)
        {
            // Learning languages other than English and Chinese leave the badge untouched.
            if (currentSelectedLearningLanguage == EnumLanguage.english)
            {
                CheckUserTotalStarsEN();
            }
            else if (currentSelectedLearningLanguage == EnumLanguage.chinese)
            {
                CheckUserTotalStarsZH();
            }
        }

        public void GuideUserSpeak()
        {
            // StartAction(All) marks every action busy, then all but isSpeaking are cleared below.
            // Only speaking stays marked, and the speak button is the only one left undimmed.
            StartAction(GamePageAction.All);
            FadeButtons(false, true, true, true, true);
            isPrevious = false;
            isListening = false;
            isNext = false;
            isRunning = false;
            isPlayback = false;
            PlayBounceAnimation(SpeakCachedImage, true);
            IsPlayLottieSpeakTutorial.Value = true;
            isTriggerTutorialSpeak = true;
        }

        private async Task ShowSpeakTutorial()
        {
            {
                var selectedPackage = CurrentPackage;
                var wordToBeExplained = CurrentWord;
                if (wordToBeExplained != null)
                {
                    EndAction(GamePageAction.Speak);
                }

                #region Explaination Lottie    
                {
                    // Once the word is explained, both speaker and mic show their disabled images.
                    SpeakCachedImage.Source = IsWordExplained(wordToBeExplained)
                        ? (ImageSource)Application.Current.Resources["SpeakerOnDisableStateImage"]
                        : (ImageSource)Application.Current.Resources["SpeakerOnEnableStateImage"];
                    ListenCachedImage.Source = IsWordExplained(wordToBeExplained)
                        ? (ImageSource)Application.Current.Resources["MicOnDisableStateImage"]
                        : (ImageSource)Application.Current.Resources["MicOnEnableStateImage"];

                    ResultNextCachedImage.Source =
                            (ImageSource)Application.Current.Resources["NextOnDisableStateImage"];
                    TryagainCachedImage.Source = (ImageSource)Application.Current.Resources["TryagainOffImage"];
                    // The first line of a dialog (DialogSequence 1) gets the Prev-off image
                    // instead of the disabled one.
                    PrevCachedImage.Source =
                        wordToBeExplained.DialogSequence == 1 ? (ImageSource)Application.Current.Resources["PrevOffImage"] : (ImageSource)Application.Current.Resources["PrevOnDisableStateImage"];

                    isSpeaking = true;
                    FadeButtons(true, true, true, true, true);

                    isNext = false;
                    isPrevious = false;
                    isListening = false;

                    PlayBounceAnimation(SpeakCachedImage, false);
                    IsPlayLottieSpeakTutorial.Value = true;
                }
                #endregion
            }
        }

        /// <summary>
        /// A word counts as explained once the learner has listened to it through in the learn page.
        /// </summary>
        private bool IsWordExplained(PackageWord word)
        {
            return packagesData.LoadWordStarCount().Any(e => e.WordsId == word.Id && e.IsWordLearnCompleted);
        }

        /// <summary>
        /// None, and any value not listed, maps to 0.
        /// </summary>
        private int GetStarResultNumber(StarCount starResult)
        {
            var starResultNumber = 0;
            if (starResult == StarCount.Star1)
            {
                starResultNumber = 1;
            }
            else if (starResult == StarCount.Star2)
            {
                starResultNumber = 2;
            }
            else if (starResult == StarCount.Star3)
            {
                starResultNumber = 3;
            }

            return starResultNumber;
        }

        private async Task ReplaySpeakTutorial(CachedImage image)
        {
            {
                {
                    image.Scale = 1;
                    var ret = await image.ScaleTo(0.7);
                    if (ret)
                    {
                        await image.ScaleTo(Device.Idiom == TargetIdiom.Tablet ? 1.17 : 1.09, 88, Easing.SinOut);
                    }
                }
                GuideUserSpeak();
                await IsReUloadBgMusicUpdated();
            }
        }

        /// <summary>
        /// Copies input in 16 KB chunks until Read returns 0. Input is left open for the caller to
        /// dispose.
        /// </summary>
        private byte[] ReadFully(Stream input)
        {
            var buffer = new byte[16384];
            using (var memoryStream = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    memoryStream.Write(buffer, 0, read);
                }

                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// The factory returns a new MemoryStream over the same bytes each time it is called, so
        /// the image can be reloaded after the source stream is gone.
        /// </summary>
        private ImageSource CreateImageSource(byte[] bytes)
        {
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        /// <summary>
        /// Level relative to full scale: an RMS of 1 gives 0 dB and 0.1 gives -20 dB. All-zero
        /// samples give an RMS of 0 and so negative infinity.
        /// </summary>
        private float GetDecibels(float[] samples)
        {
            var rootMeanSquare = GetRootMeanSquare(samples);
            return (float)(20 * Math.Log10(rootMeanSquare));
        }

        /// <summary>
        /// samples is enumerated twice, for the sum and for Count. Empty input divides 0 by 0 and
        /// yields NaN.
        /// </summary>
        private static double GetRootMeanSquare(IEnumerable<float> samples)
        {
            double sum = 0;
            foreach (var sample in samples)
            {
                sum += sample * sample;
            }

            sum = Math.Sqrt(sum / samples.Count());
            return sum;
        }

        /// <summary>
        /// Smooths one pitch reading against Accumulator, a history of at most 30 readings. Values
        /// below 2 count as unvoiced. The average uses only voiced history and needs at least two
        /// voiced entries; otherwise it is 0.
        /// </summary>
        private WavePoint ToWavePoint(Tuple<TimeSpan, int> sample)
        {
            var frequency = sample.Item2 < 2 ? 0 : sample.Item2;
            var voiced = Accumulator.Where(m => m >= 2).ToArray();
            var average = voiced.Length > 1 ? (int)voiced.Average() : 0;
            if (average >= 2)
            {
                // A jump of more than 100 from the average is pulled back to 25 past it. For
                // example, an average of 150 and a reading of 300 give 175.
                if (frequency >= 2 && Math.Abs(frequency - average) > 100)
                {
                    frequency = average + Math.Sign(frequency - average) * 25;
                }
                Accumulator.Add(frequency);
            }
            else
            {
                Accumulator.Add(frequency);
                frequency = 0;
            }

            // Up to three trailing unvoiced entries are bridged with the average. From the fourth,
            // the history is cleared, so the next voiced reading starts fresh.
            if (frequency < 2)
            {
                if (Accumulator.AsEnumerable().Reverse().TakeWhile(m => m < 2).Count() > 3)
                {
                    Accumulator.Clear();
                }
                else
                {
                    frequency = average;
                }
            }

            // Only one entry is added per call, so dropping the oldest keeps the history at 30.
            if (Accumulator.Count > 30)
            {
                Accumulator.RemoveAt(0);
            }

            return new WavePoint { Time = sample.Item1, Frequency = frequency };
        }

        /// <summary>
        /// Dimmed means 0.5 opacity. The 155 ms fades are not awaited, so all five run together and
        /// the call returns at once.
        /// </summary>
        private void FadeButtons(bool speakDimmed, bool listenDimmed, bool nextDimmed, bool prevDimmed, bool playbackDimmed)
        {
            var speakOpacity = speakDimmed ? 0.5 : 1;
            var listenOpacity = listenDimmed ? 0.5 : 1;
            var nextOpacity = nextDimmed ? 0.5 : 1;
            var prevOpacity = prevDimmed ? 0.5 : 1;
            var playbackOpacity = playbackDimmed ? 0.5 : 1;
            SpeakCachedImage.FadeTo(speakOpacity, 155);
            ListenCachedImage.FadeTo(listenOpacity, 155);
            NextCachedImage.FadeTo(nextOpacity, 155);
            PrevCachedImage.FadeTo(prevOpacity, 155);
            PlaybackCachedImage.FadeTo(playbackOpacity, 155);
        }

        private void SetLottieVisibility(bool listenTutorial, bool speakTutorial, bool result0Star, bool result3Star, bool result0StarText, bool result3StarText)
        {
            IsLottieListenTutorialVisible.Value = listenTutorial;
            IsLottieSpeakTutorialVisible.Value = speakTutorial;
            IsLottieResult0StarVisible.Value = result0Star;
            IsLottieResult3StarVisible.Value = result3Star;
            IsResult0StarTextVisible.Value = result0StarText;
            IsResult3StarTextVisible.Value = result3StarText;
        }

        /// <summary>
        /// Every single action dims all five buttons; All only sets the flags and leaves opacity to
        /// the caller.
        /// </summary>
        private void StartAction(GamePageAction action)
        {
            if (action == GamePageAction.Speak)
            {
                isSpeaking = true;
                FadeButtons(true, true, true, true, true);
            }
            else if (action == GamePageAction.Listen)
            {
                isListening = true;
                FadeButtons(true, true, true, true, true);
            }
            else if (action == GamePageAction.Next)
            {
                isNext = true;
                FadeButtons(true, true, true, true, true);
            }
            else if (action == GamePageAction.Previous)
            {
                isPrevious = true;
                FadeButtons(true, true, true, true, true);
            }
            else if (action == GamePageAction.Playback)
            {
                isPlayback = true;
                FadeButtons(true, true, true, true, true);
            }
            else if (action == GamePageAction.All)
            {
                isSpeaking = true;
                isListening = true;
                isNext = true;
                isPrevious = true;
                isPlayback = true;
            }
        }

        /// <summary>
        /// Ending Speak or Playback dims Prev and brightens it again only when allowPrevious is
        /// set. Ending Listen, Next or Previous brings Prev back to full opacity regardless. All
        /// changes flags only, not opacity.
        /// </summary>
        private void EndAction(GamePageAction action)
        {
            if (action == GamePageAction.Speak)
            {
                isSpeaking = false;
                FadeButtons(false, false, false, true, false);
                if (allowPrevious)
                {
                    PrevCachedImage.FadeTo(1, 155);
                }
            }
            else if (action == GamePageAction.Listen)
            {
                isListening = false;
                FadeButtons(false, false, false, false, true);
                if (allowPrevious)
                {
                    PrevCachedImage.FadeTo(1, 155);
                }
            }
            else if (action == GamePageAction.Next)
            {
                isNext = false;
                FadeButtons(false, false, false, false, true);
                if (allowPrevious)
                {
                    PrevCachedImage.FadeTo(1, 155);
                }
            }
            else if (action == GamePageAction.Previous)
            {
                isPrevious = false;
                FadeButtons(false, false, false, false, true);
            }
            else if (action == GamePageAction.Playback)
            {
                isPlayback = false;
                FadeButtons(false, false, false, true, false);
                if (allowPrevious)
                {
                    PrevCachedImage.FadeTo(1, 155);
                }
            }
            else if (action == GamePageAction.All)
            {
                isSpeaking = false;
                isListening = false;
                isNext = false;
                isPrevious = false;
                isPlayback = false;
            }
        }

        private void LoadWordImage(string folder, string fileName)
        {
            // Bytes are copied out first so the stream can be disposed straight after.
            var stream = packagesData.LoadImageFile(folder, fileName);
            WordImageSource.Value = CreateImageSource(ReadFully(stream));
            stream.Dispose();
        }

        /// <summary>
        /// Readings below -40 dB count as silence (0), and so does the negative infinity from
        /// all-zero input. Others are shifted up by 92, so -40 dB becomes 52 and -20 dB becomes 72.
        /// The int cast truncates the fraction.
        /// </summary>
        private Tuple<TimeSpan, int> ToLevel(Tuple<TimeSpan, float[]> sample)
        {
            var decibels = GetDecibels(sample.Item2);
            if (decibels < -40f)
            {
                decibels = 0f;
            }
            else
            {
                decibels += 92f;
            }

            return new Tuple<TimeSpan, int>(sample.Item1, (int)decibels);
        }

        /// <summary>
        /// WaveRawData is cleared before the recorder starts so samples from an earlier take do not
        /// mix into this one.
        /// </summary>
        private void StartVoiceTracking()
        {
            recordingStopwatch.Start();
            Visualizer4.DrawTrack = true;
            Visualizer4.InitialiseTrackLine = false;
            WaveRawData.Clear();
            voiceRecorder.Start(OnPlayerRawSample);
        }

        /// <summary>
        /// Only a pop flagged through NavigateBack leads on to the popup page; other disappearances
        /// do nothing here.
        /// </summary>
        protected override void ViewIsDisappearing(object sender, System.EventArgs e)
        {
            if (!IsCurrentPagePop) return;

            Task.Run(NavigateToPopupPage);
        }

        protected override void ViewIsAppearing(object sender, System.EventArgs e)
        {
            Settings.IsAllowPlayBgMusic = false;
            Task.Run(OnDisappearing);
        }

        /// <summary>
        /// IsCurrentPagePop is the flag ViewIsDisappearing checks before navigating to the popup
        /// page.
        /// </summary>
        protected override void NavigateBack(CachedImage image)
        {
            base.NavigateBack(image);
            IsCurrentPagePop = true;
        }
    }
}
