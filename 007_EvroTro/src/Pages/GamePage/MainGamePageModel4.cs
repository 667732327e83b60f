/*
 * Page model for a word-practice game screen that holds the current package and word, the bindable
 * properties the view reads, and a set of image-button commands. The constructor sets up the
 * recorder and speaker and subscribes every command, each registered in Disposables so they end
 * together. Most command handlers first play a short press animation, then change the shared
 * public flags (isListening, isSpeaking, isNext, isPrevious, tutorial triggers) and finish with
 * IdlePage. When a word has no stored audio, playing it starts a background download that saves
 * the file and the package. Blocks of raw samples set on RawSamples are turned into waveform
 * points collected in WaveRawData.
 */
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
using EvroTro.Services.Auth;
using Plugin.SimpleAudioPlayer.Abstractions;
using EvroTro.Services.VoiceRecorder.Abstractions;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using Rg.Plugins.Popup.Contracts;
using Plugin.Share.Abstractions;
using System.Web;
using Rg.Plugins.Popup.Extensions;


using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Acr.UserDialogs;
using EvroTro.Views;
using FFImageLoading.Forms;
using EvroTro.ViewModels;
using EvroTro.Interfaces;
using FreshTinyIoC;
using EvroTro.Pages.PopUpPage;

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
        /// <summary>
        /// Two separate package fields: CurrentPackage reads and writes _Package, while package is
        /// a different field that CurrentPackage never touches.
        /// </summary>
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
        /// Both flags are static, so their values are shared by every instance of this page model,
        /// not kept per page.
        /// </summary>
        private static bool fromLoadedStage;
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

        /// <summary>
        /// Backing fields for the read-only RawSamples and GuidingRectangles properties; they are
        /// created in the constructor rather than inline.
        /// </summary>
        private readonly ReactiveProperty<Tuple<TimeSpan, float[]>> _rawSamples;
        private readonly ReactiveProperty<WaveRectangle[]> _guidingRectangles;

        public bool isTriggerTutorialListen = false;
        public bool isTriggerTutorialSpeak = false;

        /// <summary>
        /// Property initializers run before this body, so every command already exists when it is
        /// subscribed below.
        /// </summary>
        public MainGamePageModel4(IPackagesData packagesData,
            IVoiceRecorder voiceRecorder,
            IMockDataService mockDataService,
            IVoiceSpeaker voiceSpeaker,
            IImageCompress imageCompress)
        {
            this.packagesData = packagesData;

            this.voiceRecorder = voiceRecorder;
            // The recorder and speaker are set up here, before any command can be executed, and
            // both get 44100 as their first argument.
            voiceRecorder.Init(44100, 2048);

            this.mockDataService = mockDataService;

            this.voiceSpeaker = voiceSpeaker;
            voiceSpeaker.Init(44100);

            this.imageCompress = imageCompress;

            // With AsyncReactiveCommand, CanExecute stays false while an async handler runs, so
            // repeated taps on the same button are ignored until it finishes.
            WordImageAddCommand.Subscribe(async e =>
            {
                // The path is the documents folder, then a freshly generated GUID as folder name,
                // then that GUID plus "1.jpg"; the upload runs only when no file exists at that
                // path.
                string fileName = Guid.NewGuid().ToString();
                string filename = $"{fileName}1.jpg";
                string pFile = EvroTro.Core.AppConstants.MyDocumentsPath + "/" + fileName + "/" + filename;
                if (!File.Exists(pFile))
                {
                    await UploadImage(e);
                }
            }).AddTo(Disposables);

            // Awaits the click effect before playing. If the word has no sound path, the sample
            // comes from the mock service and the picture switches to the placeholder. Both branches enter
            // the listening state unless the page has been popped.
            PlayAudioCommand.Subscribe(async e =>
            {
                // The press animation is awaited, so nothing below starts until about 100 ms after
                // the tap.
                await performImageClick(e);
                // Connectivity is read once, before the branch, and only decides whether a
                // download is started.
                bool isConnected = CrossConnectivity.Current.IsConnected;
                if (CurrentWord?.OggAudioPath == null)
                {
                    mockDataService.GetWord(CurrentWord.Id);
                    WordImageSource.Value = AppResources.DrawerThankYou;
                    if (isConnected)
                    {
                        // The download is discarded rather than awaited, so the listening state is
                        // entered right away; the path it saves only affects later presses.
                        _ = DownloadSoundFileFromWeb(CurrentWord, CurrentPackage);
                    }
                    // When the page has been popped, the flags and visualizer are left untouched.
                    if (IsCurrentPagePop == false)
                    {
                        isListening = true;
                        isSpeaking = false;
                        ShowVisualizerViews();
                    }
                }
                else
                {
                    if (IsCurrentPagePop == false)
                    {
                        isListening = true;
                        isSpeaking = false;
                        ShowVisualizerViews();
                    }
                }
            }).AddTo(Disposables);

            // Tutorial triggers are cleared before moving, so they do not carry over to the next
            // word.
            NextWordCommand.Subscribe(async e =>
            {
                isTriggerTutorialListen = false;
                isTriggerTutorialSpeak = false;
                await performImageClick(e);
                // isNext and isPrevious are set as an exclusive pair before the animation starts.
                isNext = true;
                isPrevious = false;
                await PlayNextImageFaded(e);
                IdlePage();
            }).AddTo(Disposables);

            // Unlike NextWordCommand, this handler leaves the tutorial triggers as they are.
            PreviousWordCommand.Subscribe(async e =>
            {
                await performImageClick(e);
                isNext = false;
                isPrevious = true;
                await PlayBackwardImageFaded(e);
                IdlePage();
            }).AddTo(Disposables);

            PlayBackCommand.Subscribe(async e =>
            {
                await PlayPlaybackImage();
            }).AddTo(Disposables);

            WordImageRevertCommand.Subscribe(async e =>
            {
                // The press animation is not awaited, so it runs at the same time as the revert.
                _ = performImageClick(e);
                await RevertToOldUploadedImage(e);
            }).AddTo(Disposables);

            // The tutorial flags are reset before the animation, and IdlePage() runs only after the
            // animation completes.
            TutorialCommand.Subscribe(async e =>
            {
                _ = performImageClick(e);
                isTriggerTutorialListen = false;
                isTriggerTutorialSpeak = false;
                await AlertGameRule();
                IdlePage();
            }).AddTo(Disposables);

            ParentCommand.Subscribe(async e =>
            {
                _ = performImageClick(e);
                // Both calls are discarded, so IdlePage() runs before the popup has opened.
                _ = RedCachedImageIgnore(e);
                IdlePage();
            }).AddTo(Disposables);

            ParentCloseCommand.Subscribe(async e =>
            {
                _ = performImageClick(e);
                // Closing is not awaited, so IdlePage() runs while the popup may still be on screen.
                _ = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                IdlePage();
            }).AddTo(Disposables);



            // With only RaiseLatestValueOnSubscribe set, DistinctUntilChanged is off: a subscriber
            // gets the current value at once, and assigning a value equal to the current one still
            // publishes it.
            _guidingRectangles = new ReactiveProperty<WaveRectangle[]>(mode: ReactivePropertyMode.RaiseLatestValueOnSubscribe);
            _rawSamples = new ReactiveProperty<Tuple<TimeSpan, float[]>>(mode: ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            // Converts each raw sample block into one waveform point: the block's level (ToLevel),
            // smoothed against the recent levels (ToWavePoint), stamped with its elapsed time. Null
            // is skipped because the property starts out null.
            _rawSamples
                .Where(e => e != null)
                .Select(ToLevel)
                .Select(ToWavePoint)
                .Subscribe(e => WaveRawData.Add(e))
                .AddTo(Disposables);
        }

        /// <summary>
        /// Every command takes the tapped CachedImage, which the handlers pass to performImageClick
        /// for the press effect.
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



        /// <summary>
        /// Plain pass-through to _Package with no change notification, so the view is not told when
        /// it changes.
        /// </summary>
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

        /// <summary>
        /// Exposes recordingTime under another name; reads and writes go straight to the field.
        /// </summary>
        public TimeSpan trackTime
        {
            get => recordingTime;
            set => recordingTime = value;
        }

        /// <summary>
        /// The list reference is fixed and the property has no setter, but callers can still add to
        /// and remove from the list itself.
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

        /// <summary>
        /// Set directly by PlayAudioCommand when a word has no stored audio.
        /// </summary>
        public ReactiveProperty<ImageSource> WordImageSource { get; } = new ReactiveProperty<ImageSource>();

        /// <summary>
        /// Created eagerly, so each field holds a usable CachedImage even before the view assigns
        /// its own.
        /// </summary>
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
        /// Starts with the hex color #ffd660 rather than null.
        /// </summary>
        public ReactiveProperty<string> HighlightColorValue { get; } = new ReactiveProperty<string>($"#ffd660");
        /// <summary>
        /// Read-only wrappers; assigning .Value on RawSamples feeds the waveform pipeline set up in
        /// the constructor.
        /// </summary>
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

        /// <summary>
        /// The tap effect of the page's image buttons: a short press-in and release.
        /// </summary>
        private async System.Threading.Tasks.Task performImageClick(CachedImage image)
        {
            // Two 50 ms steps, down to 90% size and back to 100%, so the whole effect takes about
            // 100 ms.
            await image.ScaleTo(0.9, 50);
            await image.ScaleTo(1, 50);
        }

        /// <summary>
        /// Fetches the word's audio from the server and stores it with the package, so later
        /// listens play the word's own recording.
        /// </summary>
        private async System.Threading.Tasks.Task DownloadSoundFileFromWeb(PackageWord word, Package package)
        {
            // Details are requested for the whole package by id, and the entry for this word is
            // picked out of the result.
            var details = await _evroTroApi.GetDownloadWordsDetails(new EvroTro.Services.Network.Models.PackageIdModel { Id = package.Id });
            // Any missing level in the chain (Data, WordsDetails, a matching WordsId, WordsAudio)
            // yields null, and the method then returns with the word and package unchanged.
            var audioLink = details.Data?.WordsDetails?.FirstOrDefault(e => e.WordsId == word.Id)?.WordsAudio?.AudioFile;
            if (audioLink == null)
            {
                return;
            }

            // The ogg enum member's name, "ogg", is passed as the extension; the word object is
            // changed in place before the package is saved.
            word.OggAudioPath = await packagesData.SaveAudioFileAsync(EvroTro.Helpers.GetOSSData.GetAudioFromAPI(audioLink), EvroTro.Enums.StoredFileTypesExtention.ogg.ToString());
            packagesData.SavePackage(package);
        }
    }


}
