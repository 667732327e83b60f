using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using FreshMvvm;
using Plugin.Multilingual;
using Plugin.SimpleAudioPlayer;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Xamarin.Forms;
using System.Reactive.Linq;
using System;
using System.Diagnostics;
using Xamarin.Forms;
using EvroTro.Services.LoessInterpolator;

using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Services.API;
using EvroTro.Services.Auth;
using Plugin.SimpleAudioPlayer.Abstractions;
using EvroTro.Services.VoiceRecorder.Abstractions;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using Rg.Plugins.Popup.Contracts;
using Plugin.Share.Abstractions;
using EvroTro.Pages.Main;
using System.Web;
using Rg.Plugins.Popup.Extensions;


using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Acr.UserDialogs;
using static EvroTro.Pages.Main.MainPageModel;
using EvroTro.Views;
using FFImageLoading.Forms;
using EvroTro.ViewModels;
using EvroTro.Interfaces;
using FreshTinyIoC;
using EvroTro.Pages.PopUp;
using EvroTro.Services.VoiceSpeaker.Impl;
using EvroTro.Models;

namespace EvroTro.Pages.GamePage
{
    public partial class MainGamePageModel4 : PageModelBase
    {
        private readonly IPackagesData packagesData;
        public bool isInit = true;
        private readonly Stopwatch recordingStopwatch = new Stopwatch();




        /// <summary>
        /// Ns raw samples unfltered.
        /// </summary>
        private readonly List<WavePoint> WaveRawData = new List<WavePoint>(8192);

        private readonly IVoiceRecorder voiceRecorder;
        private EvroTro.Services.Data.Models.Package _Package;
        private EvroTro.Services.Data.Models.PackageWord _PackageWord;
        private EvroTro.Services.Data.Models.Package package;
        private int wordIndex;

        private readonly IMockDataService mockDataService;
        private readonly IVoiceSpeaker voiceSpeaker;
        private readonly IImageCompress imageCompress;

        public bool allowNext;
        public bool allowPrevious;
        public bool allowPlayback;

        private List<float[]> incomingSamples;
        private string tuType;
        private Visualizer4 visualizer;
        private TimeSpan recordingTime;
        private int _existedBlocks;
        byte[] AudioData;
        /// <summary>
        /// Static, so this value is shared by every instance of this page model and survives
        /// leaving the page.
        /// </summary>
        private static bool fromLoadedStage;
        /// <summary>
        /// Static and shared across instances, like fromLoadedStage.
        /// </summary>
        private static bool isListenFinished = false;
        public string defaultImgPath;
        public string uploadImgPath;
        private bool isRecording;
        public bool IsCurrentPagePop = false;
        public bool isListening = false;
        public bool isSpeaking = false;
        public bool isNext = false;
        public bool isPrevious = false;
        public bool isRunning = false;
        public bool isPlayback = false;

        private readonly ReactiveProperty<Tuple<TimeSpan, float[]>> _rawSamples;
        private readonly ReactiveProperty<WaveRectangle[]> _guidingRectangles;

        public bool isTriggerTutorialListen = false;
        public bool isTriggerTutorialSpeak = false;

        public MainGamePageModel4(IPackagesData packagesData,
            IVoiceRecorder voiceRecorder,
            IMockDataService mockDataService,
            IVoiceSpeaker voiceSpeaker,
            IImageCompress imageCompress)
        {
            this.packagesData = packagesData;

            this.voiceRecorder = voiceRecorder;
            voiceRecorder.Init(44100, 2048);

            this.mockDataService = mockDataService;

            this.voiceSpeaker = voiceSpeaker;
            voiceSpeaker.Init(44100);

            this.imageCompress = imageCompress;

            // A fresh GUID names both the folder and the file, e.g.
            // "<dataPath>/<guid>/<guid>1.jpg". That path is new on every tap, so the crop page
            // opens with the current word and the tapped image.
            WordImageAddCommand.Subscribe(async e =>
            {
                string fileName = Guid.NewGuid().ToString();
                string filename = $"{fileName}1.jpg";
                string pFile = App.dataPath + "/" + fileName + "/" + filename;
                if (!File.Exists(pFile))
                {
                    await CoreMethods.PushPageModel<ImageCropPageModel>(new
                    {
                        Word = CurrentWord,
                        Image = e
                    });
                }
            }).AddTo(Disposables);

            // Awaits the click effect before playing. If the word has no sound path, the sample
            // comes from the mock service and the picture switches to Ring. Both branches enter
            // the listening state unless the page has been popped.
            PlayAudioCommand.Subscribe(async e =>
            {
                await performImageClick(e);
                // Connectivity is read once, before the await, so the download decision uses the
                // state at tap time.
                bool isConnected = CrossConnectivity.Current.IsConnected;
                if (CurrentWord?.SoundPath == null)
                {
                    await mockDataService.GetSampleAudio(CurrentWord, CurrentPackage);
                    ImageSource audio = ImageSource.FromResource(Sound);
                    WordImageSource.Value = ImageSource.FromResource(Ring);
                    if (isConnected)
                    {
                        // Fire-and-forget, so listening starts without waiting for the download.
                        // Any failure in it is not observed here.
                        _ = DownloadSoundFileFromWeb(CurrentWord, CurrentPackage);
                    }
                    if (IsCurrentPagePop == false)
                    {
                        isListening = true;
                        isSpeaking = false;
                        ListenWord_Tapped();
                    }
                }
                else
                {
                    long time = voiceSpeaker.PlayAudio(CurrentWord.SoundPath);
                    if (IsCurrentPagePop == false)
                    {
                        isListening = true;
                        isSpeaking = false;
                        ListenWord_Tapped();
                    }
                }
            }).AddTo(Disposables);

            // Tutorial triggers are cleared before moving, so they do not carry over to the next
            // word. The success UI runs only if PhraseResult is "success" after navigation
            // completes.
            NextWordCommand.Subscribe(async e =>
            {
                isTriggerTutorialListen = false;
                isTriggerTutorialSpeak = false;
                await performImageClick(e);
                isNext = true;
                isPrevious = false;
                await NextGameWord_Tapped();
                if (PhraseResult == "success")
                {
                    await SuccessResultUI();
                }
                I();
            }).AddTo(Disposables);

            PreviousWordCommand.Subscribe(async e =>
            {
                await performImageClick(e);
                isNext = false;
                isPrevious = true;
                PreviousGameWord_Tapped();
                I();
            }).AddTo(Disposables);

            PlayBackCommand.Subscribe(async e =>
            {
                await PlayBackAudio_Tapped();
            }).AddTo(Disposables);

            // The click effect is discarded rather than awaited, so the image change is not
            // delayed by it.
            WordImageRevertCommand.Subscribe(async e =>
            {
                _ = performImageClick(e);
                Word_ChangeImage(CurrentWord, CurrentPackage);
            }).AddTo(Disposables);

            // The tutorial flags are reset before the animation, and I() runs only after the
            // animation completes.
            TutorialCommand.Subscribe(async e =>
            {
                _ = performImageClick(e);
                isTriggerTutorialListen = false;
                isTriggerTutorialSpeak = false;
                await playTutorialAnimation();
                I();
            }).AddTo(Disposables);

            ParentCommand.Subscribe(async e =>
            {
                _ = performImageClick(e);
                // Both calls are discarded, so I() runs before the popup has opened.
                _ = popUpMenu();
                I();
            }).AddTo(Disposables);

            ParentCloseCommand.Subscribe(async e =>
            {
                _ = performImageClick(e);
                // Closing is not awaited, so I() runs while the popup may still be on screen.
                _ = CoreMethods.PopPopupPageModel<ParentPopUpModel>();
                I();
            }).AddTo(Disposables);



            // Without DistinctUntilChanged in the mode, setting an equal value again still raises,
            // so repeated sample tuples each add a point. New subscribers get the latest value at
            // once.
            _guidingRectangles = new ReactiveProperty<WaveRectangle[]>(mode: ReactivePropertyMode.RaiseLatestValueOnSubscribe);
            _rawSamples = new ReactiveProperty<Tuple<TimeSpan, float[]>>(mode: ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            // Converts each raw sample block into one waveform point: the block's largest absolute
            // value, truncated to int, stamped with the elapsed milliseconds. For example, a block
            // {120.5, -340.9, 15} at 1.5 s becomes WavePoint(1500, 340). Null is skipped because
            // the property starts out null. An empty array would make Max throw.
            _rawSamples
                .Where(e => e != null)
                .Select(
                    e => new Tuple<TimeSpan, int>(e.Item1, (int)e.Item2.Max(_ => _ > 0 ? +_ : -_))
                     )
                .Select(e => new WavePoint(e.Item1.TotalMilliseconds, e.Item2))
                .Subscribe(e => WaveRawData.Add(e))
                .AddTo(Disposables);
        }

        /// <summary>
        /// AsyncReactiveCommand disables itself until its async handler finishes, so taps during a
        /// run are ignored. Handlers that discard their tasks finish at once and can be re-entered.
        /// </summary>
        public AsyncReactiveCommand<CachedImage> WordImageAddCommand { get; } = new AsyncReactiveCommand<CachedImage>();
        public AsyncReactiveCommand<CachedImage> PlayAudioCommand { get; } = new AsyncReactiveCommand<CachedImage>();
        public AsyncReactiveCommand<CachedImage> SpeakWordCommand { get; } = new AsyncReactiveCommand<CachedImage>();
        public AsyncReactiveCommand<CachedImage> NextWordCommand { get; } = new AsyncReactiveCommand<CachedImage>();
        public AsyncReactiveCommand<CachedImage> PreviousWordCommand { get; } = new AsyncReactiveCommand<CachedImage>();
        public AsyncReactiveCommand<CachedImage> PlayBackCommand { get; } = new AsyncReactiveCommand<CachedImage>();
        public AsyncReactiveCommand<CachedImage> WordImageRevertCommand { get; } = new AsyncReactiveCommand<CachedImage>();
        public AsyncReactiveCommand<CachedImage> TutorialCommand { get; } = new AsyncReactiveCommand<CachedImage>();
        public AsyncReactiveCommand<CachedImage> ParentCommand { get; } = new AsyncReactiveCommand<CachedImage>();
        public AsyncReactiveCommand<CachedImage> ParentCloseCommand { get; } = new AsyncReactiveCommand<CachedImage>();



        private Package CurrentPackage
        {
            get => _Package;
            set => _Package = value;
        }

        private PackageWord CurrentWord
        {
            get => _PackageWord;
            set => _PackageWord = value;
        }

        public Visualizer4 Visualizer4
        {
            get => visualizer;
            set
            {
                visualizer = value;
            }
        }

        public TimeSpan trackTime
        {
            get => recordingTime;
            set => recordingTime = value;
        }

        /// <summary>
        /// The getter hands out the same list, so callers can change its contents, though never
        /// replace it.
        /// </summary>
        readonly List<int> accumulator = new List<int>();
        public List<int> Accumulator
        {
            get => accumulator;
        }

        public int existedBlocks
        {
            get => _existedBlocks;
            set => _existedBlocks = value;
        }

        public ReactiveProperty<ImageSource> WordImageSource { get; } = new ReactiveProperty<ImageSource>();

        public CachedImage SpeakCachedImage = new CachedImage();
        public CachedImage ListenCachedImage = new CachedImage();
        public CachedImage NextCachedImage = new CachedImage();
        public CachedImage TryagainCachedImage = new CachedImage();
        public CachedImage ResultNextCachedImage = new CachedImage();
        public CachedImage PrevCachedImage = new CachedImage();
        public CachedImage PlaybackCachedImage = new CachedImage();
        public CachedImage ResultImage = new CachedImage();

        public ReactiveProperty<string> Phrase { get; } = new ReactiveProperty<string>();
        public ReactiveProperty<string> Phonetic { get; } = new ReactiveProperty<string>();
        public ReactiveProperty<string> Translation { get; } = new ReactiveProperty<string>();
        public ReactiveProperty<bool> IsTranslationVisible { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsNextWordAvailable { get; } = new ReactiveProperty<bool>();
        /// <summary>
        /// Starts as the hex color "#ffd660" until something sets a new value.
        /// </summary>
        public ReactiveProperty<string> HighlightColorValue { get; } = new ReactiveProperty<string>($"#ffd660");
        public ReactiveProperty<Tuple<TimeSpan, float[]>> RawSamples { get => _rawSamples; }

        public ReactiveProperty<WaveRectangle[]> GuidingRectangles { get => _guidingRectangles; }
        public ReactiveProperty<string> ResultImages { get; } = new ReactiveProperty<string>();
        public ReactiveProperty<bool> ShowResultPopup { get; } = new ReactiveProperty<bool>();

        public ReactiveProperty<bool> ShowVisualizer { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> ShowPhrasesSection { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsLottieRecordingVisible { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsLottieListenTutorialVisible { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsLottieSpeakTutorialVisible { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsLottieResult0StarVisible { get; } = new ReactiveProperty<bool>();
    }


}
