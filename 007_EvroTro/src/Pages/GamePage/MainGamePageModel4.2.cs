using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EvroTro.Helpers;
using EvroTro.Pages.SideMenuPages;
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
        public ReactiveProperty<bool> IsLottieResult3StarVisible => auv;
        public ReactiveProperty<bool> IsPlayLottieRecording => auw;
        public ReactiveProperty<bool> IsPlayLottieListenTutorial => aux;
        public ReactiveProperty<bool> IsPlayLottieSpeakTutorial => auy;
        public ReactiveProperty<bool> IsPlayLottieResult0Star => auz;
        public ReactiveProperty<bool> IsPlayLottieResult3Star => ava;
        public ReactiveProperty<bool> IsResult3StarTextVisible => avb;
        public ReactiveProperty<bool> IsResult0StarTextVisible => avc;
        public ReactiveProperty<string> WordCountText => avd;
        public ReactiveProperty<bool> IsParentPopUpVisible => ave;
        public ReactiveProperty<bool> IsTutorialReplaceImageVisible => avf;
        #endregion

        public override async void Init(object initData)
        {
            base.Init(initData);
            await InitGamePage((Package) initData, null);
        }

        public async Task InitGamePage(Package pack, PackageWord packWord)
        {
            #region Lottie Reset
            {
                //Progress
                if (CrossSettings.Current.GetValueOrDefault("TutorialProgress", string.Empty)?.StartsWith("Level") == true)
                {
                    IsTutorialReplaceImageVisible.Value = true;
                }
                else
                {
                    IsTutorialReplaceImageVisible.Value = false;
                }
            }
            #endregion

            WordCountText.Value = appResMan.GetString("ChallengeIsProcessingLabel");

            // Score
            Scores.SelectedMode = Mode.Challenge;
            Scores.SelectedPackage = pack.Id;

            // Package Tip
            var crossSettings = CrossSettings.Current;
            TinyPackageTipPageModel.Init(crossSettings);
#if DEBUG
            if (pack.IsClaimed)
            {
                TinyPackageTipPageModel.Init(crossSettings,true);
            }
#else
        if (pack.IsClaimed)
        {
            TinyPackageTipPageModel.Init(crossSettings,true);
        }
#endif
            await TinyPackageTipPageModel.ConditionalShowTip(pack.PackageName);

            // Pick the first unfinished word, else the last one
            packWord = packWord ?? pack.Words.FirstOrDefault(m => !m.IsCompleteInServing) ?? pack.Words.LastOrDefault();

            // Leave if there are no words
            if (packWord == null)
            {
                await Navigation.PopAsync(false);
                return;
            }

            allowPrevious = IndexOfWord(pack.Words, packWord) != 0;

            IsPlayLottieListenTutorial.Value = pack.PackageName == "Level 1" && !packWord.IsExplained;

            IsPlayLottieSpeakTutorial.Value = pack.PackageName == "Level 1" && packWord.IsExplained && !packWord.IsCompleteInServing;
        }

        public Command UserSpeakCommand =>
    new Command<CachedImage>(awq);

        #region Navigation
        public static MainGamePageModel4NavigationParameters CreateNavigationParameters(int packageId, int wordId) =>
            new MainGamePageModel4NavigationParameters(packageId, wordId);
        #endregion

        private async Task<StarCount> GetStars()
        {
            var dbSub = await asz.GetPackageRating(Scores.SelectedPackage.Value, null);
            var totalResult = dbSub.Sum(curr => (int)curr.Stars);
            var averageResult = totalResult / dbSub.Count;
            // (int)includes the floor value

            var fixedAverage = Math.Ceiling((decimal)averageResult / 10) * 10;
            Debug.WriteLine($"Actual Results : {averageResult}");
            Debug.WriteLine($"Fixed Results (round-up) : {fixedAverage}");
            var starResult = StarCount.None;
            if (fixedAverage >= 80 && fixedAverage <= 100)
            {
                starResult = StarCount.Three;
            }

            if (fixedAverage >= 50 && fixedAverage <= 70)
            {
                starResult = StarCount.Two;
            }

            if (fixedAverage < 50 && fixedAverage >= 0)
            {
                starResult = StarCount.One;
            }

            return starResult;
        }

        private async Task ShowLottieResult(StarCount starResult)
        {
            var starResultNumber = GetStarResultNumber(starResult);

            if (starResultNumber == 3)
            {
                GuideUserSpeak();
                var isRouteToGuideUserSpeak = ((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack.Last();
                await awp();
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
                var isRouteToGuideUserListen = ((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack.Last();
                await awp();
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
        new Command(awx);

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
            asz.UseDatabaseAsync(async db =>
            {
                var selectedPackage = await db.SelectedPackage;
                var wordToBeExplained = await selectedPackage.GetGuideUserListenWord();
                if (wordToBeExplained != null)
                {
                    EndAction(GamePageAction.Speak);
                }
            });

            FadeButtons(true, false, true, true, true);
            SetLottieVisibility(true, false, false, false, false, false);

            var starResult = await GetStars();
            await HandleBadge(starResult);

            await ShowLottieResult(starResult);

            // Hide the complete state image
            if (Scores.SelectedWord != 10)
            {
                IsPlayLottieResult0Star.Value = false;
                IsPlayLottieResult3Star.Value = false;
                IsResult0StarTextVisible.Value = false;
                IsResult3StarTextVisible.Value = false;
            }
        }

        public void GuideUserSpeak()
        {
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
            await asz.UseDatabaseAsync(async db =>
            {
                var selectedPackage = await db.SelectedPackage;
                var wordToBeExplained = await selectedPackage.GetGuideUserSpeakWord();
                if (wordToBeExplained != null)
                {
                    EndAction(GamePageAction.Speak);
                }

                #region Explaination Lottie    
                {
                    SpeakCachedImage.Source = Convert.ToBoolean(wordToBeExplained.IsExplained) == true
                        ? asp.GetResource<ImageSource>("SpeakerOnDisableStateImage")
                        : asp.GetResource<ImageSource>("SpeakerOnEnableStateImage");
                    ListenCachedImage.Source = Convert.ToBoolean(wordToBeExplained.IsExplained) == true
                        ? asp.GetResource<ImageSource>("MicOnDisableStateImage")
                        : asp.GetResource<ImageSource>("MicOnEnableStateImage");

                    ResultNextCachedImage.Source =
                            asp.GetResource<ImageSource>("NextOnDisableStateImage");
                    TryagainCachedImage.Source = asp.GetResource<ImageSource>("TryagainOffImage");
                    PrevCachedImage.Source =
                        wordToBeExplained.PinyinNumber == 1 ? asp.GetResource<ImageSource>("PrevOffImage") : asp.GetResource<ImageSource>("PrevOnDisableStateImage");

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

            );
        }

        private int GetStarResultNumber(StarCount starResult)
        {
            var starResultNumber = 0;
            if (starResult == StarCount.One)
            {
                starResultNumber = 1;
            }
            else if (starResult == StarCount.Two)
            {
                starResultNumber = 2;
            }
            else if (starResult == StarCount.Three)
            {
                starResultNumber = 3;
            }

            return starResultNumber;
        }

        private async Task ReplaySpeakTutorial(CachedImage image)
        {
            asz.UseDatabaseAsync(async db =>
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
                awx();
            });
        }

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

        private ImageSource CreateImageSource(byte[] bytes)
        {
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        private float GetDecibels(float[] samples)
        {
            var rootMeanSquare = GetRootMeanSquare(samples);
            return (float)(20 * Math.Log10(rootMeanSquare));
        }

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

        private WavePoint ToWavePoint(Tuple<TimeSpan, int> sample)
        {
            var frequency = sample.Item2 < 2 ? 0 : sample.Item2;
            var voiced = Accumulator.Where(m => m >= 2).ToArray();
            var average = voiced.Length > 1 ? (int)voiced.Average() : 0;
            if (average >= 2)
            {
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

            if (Accumulator.Count > 30)
            {
                Accumulator.RemoveAt(0);
            }

            return new WavePoint { Time = sample.Item1, Frequency = frequency };
        }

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
            var stream = asz.LoadImageFile(folder, fileName);
            WordImageSource.Value = CreateImageSource(ReadFully(stream));
            stream.Dispose();
        }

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

        private void StartVoiceTracking()
        {
            atd.Start();
            Visualizer4.DrawTrack = true;
            Visualizer4.InitialiseTrackLine = false;
            ate.Clear();
            ata.Start(awu);
        }

        protected override void ViewIsDisappearing(object sender, System.EventArgs e)
        {
            if (!IsCurrentPagePop) return;

            Task.Run(awn);
        }

        protected override void ViewIsAppearing(object sender, System.EventArgs e)
        {
            Settings.IsAllowPlayBgMusic = false;
            Task.Run(awo);
        }

        protected override void NavigateBack(CachedImage image)
        {
            base.NavigateBack(image);
            IsCurrentPagePop = true;
        }
    }
}
