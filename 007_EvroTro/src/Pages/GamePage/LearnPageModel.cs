/*
 * Drives the word-learning screen for one package. Init loads the package, sorts its words by
 * dialog sequence and picks the starting word, then InitGamePage shows that word and plays its
 * audio. DisplayWord fills the reactive text, image and navigation properties from a word.
 * PlayWordAudio plays the ogg samples through the voice speaker, records the word as learned
 * locally and online, and, unless autoplay is on, releases the buttons. The command handlers share
 * the isListening, isNext, isPrevious and isInit flags, which ChangeButtonState sets and
 * RevertButtonState clears, so taps are ignored while a word loads or plays. Leaving the page runs
 * the completion, music and rating checks in OnPagePopped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Interfaces;
using EvroTro.Pages.PopUpPage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using EvroTro.ViewModels;
using EvroTro.Views;
using FFImageLoading.Forms;
using FreshMvvm;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Media;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using PackageWord = EvroTro.Services.Data.Models.PackageWord;

namespace EvroTro.Pages.GamePage
{
    /// <summary>
    /// Holds the state of the shown word: currentSelectedPackage, currentIndex and the busy flags
    /// are read by every command handler and by the playback methods.
    /// </summary>
    public class LearnPageModel : PageModelBase
    {
        #region Constructor
        /// <summary>
        /// Keeps the services and subscribes one handler to each command, each added to
        /// Disposables. The speaker is set up at 44100, the same rate PlayWordAudio passes to
        /// ReadSamples.
        /// </summary>
        public LearnPageModel(IPackagesData packagesData,
            IMockDataService mockDataService,
            IVoiceSpeaker voiceSpeaker, IImageCompress imageCompress)
        {
            this.packagesData = packagesData;
            this.mockDataService = mockDataService;
            this.voiceSpeaker = voiceSpeaker;
            this.voiceSpeaker.Init(44100);
            this.imageCompress = imageCompress;
            WordImageAddCommand.Subscribe(async e =>
            {
                // Ignored while a word is being changed or played. The tapped image is dimmed to
                // 0.5 and restored to 1 as press feedback on every exit path.
                if (!isPrevious && !isNext && !isListening)
                {
                    await Task.WhenAll(e.FadeTo(0.5, 100));

                    NotifyServer(NotifyServerType.AddImage, string.Empty);

                    // On Android ImageUploaded is cleared while the gallery is open and set again
                    // after a pick. A cancelled pick leaves it false until the next playback sets
                    // it, and OnPagePopped restarts background music only when it is true.
                    if (Device.RuntimePlatform == Device.Android)
                        ImageUploaded = false;

                    await CrossMedia.Current.Initialize();

                    // The word shown now. The stored image path goes on this word, and then the
                    // whole package is saved.
                    var typeOfCurrentPage = currentSelectedPackage?.Words[currentIndex];

                    if (await StorageRuntimePermission())
                    {
                        var file = await CrossMedia.Current.PickPhotoAsync();
                        if (file == null)
                        {
                            await Task.WhenAll(e.FadeTo(1, 100));
                            return;
                        }

                        // The picked stream is copied into memory and compressed. A null result
                        // leads to the size warning below instead of saving anything.
                        imageByteData = imageCompress.ImageCompressor(ReadFull(file.GetStream()));

                        if (imageByteData != null)
                        {
                            using (var stream = new MemoryStream(imageByteData))
                            {
                                // The compressed bytes are written as a new jpg file, and its
                                // returned path becomes the word's UploadImagePath. DisplayWord
                                // uses this path instead of the default png whenever a default
                                // path exists.
                                typeOfCurrentPage.UploadImagePath = packagesData.SaveImageFile(stream,
                                                        StoredFileTypesExtention.jpg.ToString());
                                packagesData.SavePackage(currentSelectedPackage);
                            }
                            // The image is shown from the in-memory bytes, so the saved file is
                            // not read back.
                            WordImageSource.Value = ByteToImageSource(imageByteData);
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert(AppResources.Garvovia, AppResources.ImageSizeWarning, AppResources.ok);
                        }

                        ImageUploaded = true;
                    }
                    else
                    {
                        // Without album permission nothing is picked or saved, and ImageUploaded
                        // keeps its current value.
                        await CoreMethods.DisplayAlert(AppResources.Garvovia, AppResources.PermissionForAccessAlbum, AppResources.okay);
                        await Task.WhenAll(e.FadeTo(1, 100));
                        return;
                    }

                    await Task.WhenAll(e.FadeTo(1, 100));
                }

            }).AddTo(Disposables);

            PlayAudioCommand.Subscribe(async e =>
            {
                // Manual replay is refused while navigating, before the first playback has
                // finished (isInit) and during autoplay. isAllowToPlaySound is false for the
                // duration, so the autoplay toggle is ignored meanwhile.
                if (!isPrevious && !isNext && !isInit && !IsAutoplayOn.Value)
                {
                    isAllowToPlaySound = false;

                    await Task.WhenAll(e.FadeTo(0.5, 100));

                    await PlayWordAudio();

                    isAllowToPlaySound = true;
                }

            }).AddTo(Disposables);

            NextWordCommand.Subscribe(async e =>
            {
                if (!isListening && !isPrevious)
                {
                    await Task.WhenAll(e.FadeTo(0.5, 100));

                    //Sfx
                    voiceSpeaker.PlaySoundEffect("bubble_gen.ogg");

                    // allowNext is false on the last word, so Next there leaves the page instead.
                    // IsCurrentPagePop makes ViewIsDisappearing run OnPagePopped.
                    if (allowNext)
                    {
                        // isNext stays set until PlayWordAudio for the new word reverts it.
                        ChangeButtonState(GamePageAction.Next);

                        CurrentSelectedPackageWord = currentSelectedPackage?
                            .Words[currentIndex + 1];

                        await InitGamePage(currentSelectedPackage, CurrentSelectedPackageWord);
                    }
                    else
                    {
                        IsCurrentPagePop = true;
                        await CoreMethods.PopPageModel(false, true);
                    }

                    await Task.WhenAll(e.FadeTo(1, 100));
                }

            }).AddTo(Disposables);

            PreviousWordCommand.Subscribe(async e =>
            {
                if (!isListening && !isNext && allowPrevious)
                {
                    await Task.WhenAll(e.FadeTo(0.5, 100));

                    //Sfx
                    voiceSpeaker.PlaySoundEffect("bubble_gen.ogg");

                    ChangeButtonState(GamePageAction.Previous);

                    //Word that we actually need
                    CurrentSelectedPackageWord = currentSelectedPackage?.Words[currentIndex - 1];

                    await InitGamePage(currentSelectedPackage, CurrentSelectedPackageWord);

                    // allowPrevious now reflects the new word. On reaching index 0 the button
                    // stays at the 0.5 that DisplayWord set.
                    if (allowPrevious)
                    {
                        await Task.WhenAll(e.FadeTo(1, 100));
                    }
                }

            }).AddTo(Disposables);

            WordImageRevertCommand.Subscribe(async e =>
            {
                if (!isPrevious && !isNext && !isListening)
                {
                    await Task.WhenAll(e.FadeTo(0.5, 100));

                    // The alert returns true for Confirm and false for cancel.
                    var result = await CoreMethods.DisplayAlert(AppResources.Garvovia, AppResources.RevertImageMessage, AppResources.Confirm, AppResources.cancel);

                    if (result)
                    {
                        //remove upload path from current DATA
                        var typeOfCurrentPage = currentSelectedPackage?.Words[currentIndex];

                        typeOfCurrentPage.UploadImagePath = null;

                        // The deleted file is the upload path that DisplayWord read when this word
                        // was shown.
                        packagesData.RemoveUploadImageFile(uploadImgPath);

                        packagesData.SavePackage(currentSelectedPackage);

                        // Falls back the same way DisplayWord does: the default png if there is
                        // one, otherwise the placeholder.
                        if (defaultImgPath != null)
                            SetWordImageSource(defaultImgPath, StoredFileTypesExtention.png.ToString());
                        else
                            WordImageSource.Value = AppResources.DrawerThankYou;

                        await Task.WhenAll(e.FadeTo(1, 100));
                    }
                    else
                    {
                        await Task.WhenAll(e.FadeTo(1, 100));
                    }
                }

            }).AddTo(Disposables);

            ParentCommand.Subscribe(async e =>
            {
                if (!isPrevious && !isNext && !isListening)
                {
                    await Task.WhenAll(e.FadeTo(0.5, 100));

                    PlayBubbleSoundEffect();

                    // The popup's TaskCompleted event sets IsParentPopUpVisible to true through
                    // ParentCloseDismissPopup, while ParentCloseCommand sets it back to false.
                    var page = (PopupPage)FreshPageModelResolver.ResolvePageModel<ParentVerificationPageModel>();

                    (page.GetModel() as ParentVerificationPageModel)
                        .TaskCompleted += ParentCloseDismissPopup;

                    await PopupNavigation.Instance.PushAsync(page);

                    await Task.WhenAll(e.FadeTo(1, 100));
                }
            }).AddTo(Disposables);

            ParentCloseCommand.Subscribe(async e =>
            {
                IsParentPopUpVisible.Value = false;

            }).AddTo(Disposables);

            ChangeAutoplayStateCommand.Subscribe(async () =>
            {
                // Toggling is refused while InitGamePage or a manual replay runs
                // (isAllowToPlaySound false) and while a next or previous move is under way.
                if (isAllowToPlaySound && !isNext && !isPrevious)
                {
                    IsAutoplayOn.Value = !IsAutoplayOn.Value;
                    //sen autoplay status to server;
                    var json = $"{ JsonConvert.SerializeObject(new { autoplay = IsAutoplayOn.Value })}";
                    NotifyServer(NotifyServerType.Autoplay, json);

                    if (IsAutoplayOn.Value)
                    {
                        // AutoPlay is started without awaiting, so the command completes at once.
                        // Its own isAutoplayRunning guard stops a second loop from starting.
                        AutoPlay();
                    }
                }

            }).AddTo(Disposables);
        }
        #endregion

        #region Fields
        #region Data
        /// <summary>
        /// Zero-based position of the shown word in currentSelectedPackage.Words, set by
        /// DisplayWord through FindIndex. It is -1 if the word is not in the array.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Package used by the command handlers, assigned in DisplayWord. CurrentSelectedPackage
        /// holds the package set in Init and is read by playback and autoplay.
        /// </summary>
        private Package currentSelectedPackage;
        /// <summary>
        /// allowNext is false on the last word and allowPrevious is false on the first. DisplayWord
        /// recomputes both for each word.
        /// </summary>
        public bool allowNext, allowPrevious;
        /// <summary>
        /// Restarted for each playback to measure its length into trackTime.
        /// </summary>
        private readonly Stopwatch stopWatch = new Stopwatch();
        /// <summary>
        /// Sample chunks of the current word's ogg file, queued on the speaker in list order.
        /// </summary>
        private List<float[]> GuidingSamples;
        /// <summary>
        /// Ogg path of the shown word, read by PlayWordAudio.
        /// </summary>
        private string filePath;
        private TimeSpan _trackTime;
        /// <summary>
        /// Last compressed image picked from the album.
        /// </summary>
        private byte[] imageByteData;
        /// <summary>
        /// Static, so it survives between instances of this page model. It decides whether
        /// OnPagePopped restarts background music.
        /// </summary>
        private static bool ImageUploaded = false;
        private readonly List<int> _accumulator = new List<int>();
        #endregion

        #region Public 
        /// <summary>
        /// True until the first playback on the page finishes, and manual replay is blocked until
        /// then.
        /// </summary>
        public bool isInit = true;
        /// <summary>
        /// Image paths of the shown word, refreshed in DisplayWord. uploadImgPath is the file that
        /// the revert command deletes.
        /// </summary>
        public string defaultImgPath;
        public string uploadImgPath;
        /// <summary>
        /// Set before this page model starts a pop, so that ViewIsDisappearing knows to run
        /// OnPagePopped.
        /// </summary>
        public bool IsCurrentPagePop = false;
        /// <summary>
        /// False while InitGamePage or a manual replay is running. The autoplay toggle checks it.
        /// </summary>
        bool isAllowToPlaySound = false;
        /// <summary>
        /// Set while AutoPlay's loop runs, so a second call returns at once.
        /// </summary>
        bool isAutoplayRunning = false;
        /// <summary>
        /// Busy flags set by ChangeButtonState and cleared by RevertButtonState. Each handler
        /// ignores taps while the flags it checks are set.
        /// </summary>
        public bool isListening = false, isNext = false, isPrevious = false;
        #endregion

        #region UI Components
        /// <summary>
        /// Placeholders until Init replaces them with the named images of CurrentPage, so fades
        /// before then act on detached images rather than on null.
        /// </summary>
        public CachedImage ListenCachedImage = new CachedImage();
        public CachedImage NextCachedImage = new CachedImage();
        public CachedImage PrevCachedImage = new CachedImage();
        #endregion

        #region Service components
        private readonly IPackagesData packagesData;
        private readonly IMockDataService mockDataService;
        private readonly IVoiceSpeaker voiceSpeaker;
        private readonly IImageCompress imageCompress;
        #endregion

        #region Commands
        /// <summary>
        /// Each of these commands receives the tapped image so its handler can fade it.
        /// </summary>
        private readonly AsyncReactiveCommand<CachedImage> wordImageAddCommand = new AsyncReactiveCommand<CachedImage>();
        private readonly AsyncReactiveCommand<CachedImage> playAudioCommand = new AsyncReactiveCommand<CachedImage>();
        private readonly AsyncReactiveCommand<CachedImage> nextWordCommand = new AsyncReactiveCommand<CachedImage>();
        private readonly AsyncReactiveCommand<CachedImage> previousWordCommand = new AsyncReactiveCommand<CachedImage>();
        private readonly AsyncReactiveCommand<CachedImage> wordImageRevertCommand = new AsyncReactiveCommand<CachedImage>();
        private readonly AsyncReactiveCommand<CachedImage> parentCommand = new AsyncReactiveCommand<CachedImage>();
        private readonly AsyncReactiveCommand<CachedImage> parentCloseCommand = new AsyncReactiveCommand<CachedImage>();
        private readonly AsyncReactiveCommand changeAutoplayStateCommand = new AsyncReactiveCommand();
        #endregion
        #endregion

        #region Properties
        #region Reactive Properties
        public ReactiveProperty<ImageSource> WordImageSource { get; }
            = new ReactiveProperty<ImageSource>();

        public ReactiveProperty<string> Phrase { get; }
            = new ReactiveProperty<string>();

        public ReactiveProperty<string> Phonetic { get; }
            = new ReactiveProperty<string>();

        public ReactiveProperty<string> Translation { get; }
            = new ReactiveProperty<string>();

        public ReactiveProperty<bool> IsTranslationVisible { get; }
            = new ReactiveProperty<bool>();

        public ReactiveProperty<bool> IsNextWordAvailable { get; }
            = new ReactiveProperty<bool>();

        /// <summary>
        /// Red while a word's audio plays and blue otherwise.
        /// </summary>
        public ReactiveProperty<string> HighlightColorValue { get; }
            = new ReactiveProperty<string>(ApplicationColors.MainBlueColor);

        /// <summary>
        /// Sampling parameters
        /// </summary>
        readonly ReactiveProperty<Tuple<TimeSpan, float[]>> _rawSamples;
        /// <summary>
        /// Sampling parameters
        /// </summary>
        readonly ReactiveProperty<WaveRectangle[]> _guidingRectangles;

        public ReactiveProperty<Tuple<TimeSpan, float[]>> RawSamples { get { return _rawSamples; } }
        public ReactiveProperty<WaveRectangle[]> GuidingRectangles { get { return _guidingRectangles; } }

        public ReactiveProperty<bool> ShowPhrasesSection { get; }
            = new ReactiveProperty<bool>();

        /// <summary>
        /// Header text built by DisplayWord. For example, the fourth of 10 words passes 4 and 10 to
        /// HEADER_WORD_COUNT.
        /// </summary>
        public ReactiveProperty<string> WordCountText { get; }
            = new ReactiveProperty<string>();

        public ReactiveProperty<bool> IsParentPopUpVisible { get; }
            = new ReactiveProperty<bool>();

        /// <summary>
        /// Reset to false by Init and OnPagePopped. It is read before each autoplay word and at the
        /// end of each playback.
        /// </summary>
        public ReactiveProperty<bool> IsAutoplayOn { get; }
            = new ReactiveProperty<bool>();
        #endregion

        #region Non Reactive Properties
        /// <summary>
        /// Set in Init to the loaded package with its words sorted.
        /// </summary>
        private Package CurrentSelectedPackage { get; set; }

        private PackageWord CurrentSelectedPackageWord { get; set; }

        /// <summary>
        /// Length of the last playback, including the extra second waited on Android.
        /// </summary>
        public TimeSpan trackTime
        {
            get { return _trackTime; }
            set { _trackTime = value; }
        }

        public List<int> Accumulator { get { return _accumulator; } }
        #endregion

        #region Reactive Commands
        public AsyncReactiveCommand<CachedImage> WordImageAddCommand => wordImageAddCommand;

        public AsyncReactiveCommand<CachedImage> PlayAudioCommand => playAudioCommand;

        public AsyncReactiveCommand<CachedImage> NextWordCommand => nextWordCommand;

        public AsyncReactiveCommand<CachedImage> PreviousWordCommand => previousWordCommand;

        public AsyncReactiveCommand<CachedImage> WordImageRevertCommand => wordImageRevertCommand;

        public AsyncReactiveCommand<CachedImage> ParentCommand => parentCommand;
        public AsyncReactiveCommand<CachedImage> ParentCloseCommand => parentCloseCommand;
        public AsyncReactiveCommand ChangeAutoplayStateCommand => changeAutoplayStateCommand;
        #endregion
        #endregion

        #region Page Life Cycle
        /// <summary>
        /// async void because it overrides the base Init. It returns without loading anything when
        /// initData is not a MainGamePageModel4NavigationParameters.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            MainGamePageModel4NavigationParameters gamePageModel4NavigationParams = null;

            if (initData is MainGamePageModel4NavigationParameters)
                gamePageModel4NavigationParams = initData as MainGamePageModel4NavigationParameters;

            if (gamePageModel4NavigationParams == null)
                return;

            var package = packagesData.LoadPackage(gamePageModel4NavigationParams.PackageId);

            CurrentSelectedPackage = package;
            // Sorting by DialogSequence makes the array order, and so next, previous, the count
            // header and autoplay, follow the dialog order.
            CurrentSelectedPackage.Words = CurrentSelectedPackage.Words?
                                                .OrderBy(e => e.DialogSequence).ToArray();

            // The start word is chosen by id from the sorted array. If none matches it is null,
            // and DisplayWord then shows nothing.
            CurrentSelectedPackageWord = CurrentSelectedPackage?.Words?
                .FirstOrDefault(e => e.Id == gamePageModel4NavigationParams.PackageWordId);

            //because they are static members so they retain their state across navigates;
            //which is detrimental so reset manually.
            ImageUploaded = false;
            IsCurrentPagePop = false;

            // Autoplay always starts off on a new visit.
            IsAutoplayOn.Value = false;
            isAllowToPlaySound = true;

            // The named images on CurrentPage are looked up only after this delay.
            await Task.Delay(200);

            // Set data.
            ListenCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.ListenCachedImageName);
            NextCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.NextCachedImageName);
            PrevCachedImage = CurrentPage.FindByName<CachedImage>(AppResources.PrevCachedImageName);

            // All sets every busy flag without animation, so every command except
            // ParentCloseCommand ignores taps until the first playback clears them.
            ChangeButtonState(GamePageAction.All);

            await InitGamePage(CurrentSelectedPackage, CurrentSelectedPackageWord);
        }

        /// <summary>
        /// Only pops flagged by IsCurrentPagePop run OnPagePopped, on a worker thread and without
        /// being awaited.
        /// </summary>
        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            if (IsCurrentPagePop)
            {
                _ = Task.Run(async () =>
                {
                    await OnPagePopped();
                });
            }
        }

        /// <summary>
        /// Each time the page appears, background music is marked as not allowed and stopped on a
        /// worker thread.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            Settings.IsAllowPlayBgMusic = false;

            _ = Task.Run(async () =>
            {
                await StopBackgroundMusic();
            });
        }

        /// <summary>
        /// Flags the pop so the disappearing handler runs OnPagePopped.
        /// </summary>
        protected override void NavigateBack(CachedImage image)
        {
            base.NavigateBack(image);

            IsCurrentPagePop = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Linear search by reference equality. It returns -1 when wanted is not in the array, for
        /// example when it is null.
        /// </summary>
        int FindIndex(PackageWord[] array, PackageWord wanted)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == wanted)
                    return i;
            }
            return -1;
        }

        public static MainGamePageModel4NavigationParameters CreateNavigationParameters(int packageId, int wordId)
        {
            return new MainGamePageModel4NavigationParameters(packageId, wordId);
        }

        /// <summary>
        /// Shows a word and plays it once. Sound toggling is blocked meanwhile, and a 600 ms pause
        /// separates display from audio. The parent tutorial message is offered while
        /// IsUserFirstLearn holds and is cleared only when the box returns true. If autoplay is on,
        /// it resumes afterwards.
        /// </summary>
        public async Task InitGamePage(Package pack, PackageWord packWord)
        {
            isAllowToPlaySound = false;

            await DisplayWord(pack, packWord);

            await Task.Delay(600);

            if (Settings.IsUserFirstLearn)
            {
                if (await ShowMessageBox2Page(AppResources.msgTutorialParentButton))
                    Settings.IsUserFirstLearn = false;
            }

            await PlayWordAudio();

            isAllowToPlaySound = true;

            if (IsAutoplayOn.Value)
            {
                await AutoPlay();
            }
        }

        /// <summary>
        /// Does nothing when packWord is null. Otherwise it updates currentSelectedPackage,
        /// currentIndex, the image, the navigation flags and the texts for the word without playing
        /// it.
        /// </summary>
        async Task DisplayWord(Package pack, PackageWord packWord)
        {
            if (packWord != null)
            {
                ShowPhrasesSection.Value = true;

                filePath = packWord.OggAudioPath;

                currentSelectedPackage = pack;

                //Current index is the current page index
                currentIndex = FindIndex(pack.Words, packWord);

                // currentIndex is zero-based, so the header shows it plus one.
                WordCountText.Value = string.Format(AppResources.HEADER_WORD_COUNT, currentIndex + 1, pack.Words.Length);
                //Word image should be the image of file

                defaultImgPath = packWord.DefaultImagePath;
                uploadImgPath = packWord.UploadImagePath;

                // Without a default image the placeholder is shown even if the word has an upload.
                // Uploads are loaded as jpg and defaults as png.
                if (defaultImgPath == null)
                {
                    //thank you but we need your help
                    WordImageSource.Value = AppResources.DrawerThankYou;
                }
                else if (uploadImgPath != null)
                {
                    SetWordImageSource(uploadImgPath, StoredFileTypesExtention.jpg.ToString());
                }
                else
                {
                    SetWordImageSource(defaultImgPath, StoredFileTypesExtention.png.ToString());
                }

                // For example, with 5 words indexes 0 to 3 allow Next and index 4 does not.
                IsNextWordAvailable.Value = currentIndex >= 0 && currentIndex < pack.Words.Length - 1;
                allowNext = IsNextWordAvailable.Value;
                allowPrevious = currentIndex != 0;

                // At the first word the previous button is dimmed. PlayWordAudio fades it back
                // only when allowPrevious is true.
                if (currentIndex == 0)
                    await PrevCachedImage.FadeTo(0.5, 155);

                //render text
                Phrase.Value = TranslateExtension.DeserializeObject(packWord.Title, "enUS");
                /*
                 * You only need to underline phonetic for english
                 * You do not need to translate the phonetic
                 */

                if (packWord.Phonetic.Contains("ipa"))
                {
                    // A phonetic containing ipa is shown as is, and others are wrapped in
                    // brackets. Only the two English learning languages set Phonetic, so for any
                    // other language it keeps its previous value.
                    if (currentSelectedLearningLanguage == EnumLanguage.EnglisAmerica)
                        Phonetic.Value = $"General American: {packWord.Phonetic}";
                    else if (currentSelectedLearningLanguage == EnumLanguage.EnglisGreatBritain)
                        Phonetic.Value = $"Received Pronunciation: {packWord.Phonetic}";
                }
                else
                {
                    if (currentSelectedLearningLanguage == EnumLanguage.EnglisAmerica)
                        Phonetic.Value = $"General American: [ {packWord.Phonetic} ]";
                    else if (currentSelectedLearningLanguage == EnumLanguage.EnglisGreatBritain)
                        Phonetic.Value = $"Received Pronunciation: [ {packWord.Phonetic} ]";
                }

                // A zhCN culture always shows the zhCN title. An English culture shows its own
                // title only when the package language matches it.
                if (Settings.ApplicationCulture == "zhCN")
                {
                    IsTranslationVisible.Value = true;
                    Translation.Value = TranslateExtension.DeserializeObject(packWord.Title, "zhCN");
                }

                if (Settings.ApplicationCulture == "enUS" && pack.LanguageId == (int)EnumLanguage.EnglisAmerica)
                {
                    IsTranslationVisible.Value = true;
                    Translation.Value = TranslateExtension.DeserializeObject(packWord.Title, "enUS");
                }
                else if (Settings.ApplicationCulture == "enGB" && pack.LanguageId == (int)EnumLanguage.EnglisGreatBritain)
                {
                    IsTranslationVisible.Value = true;
                    Translation.Value = TranslateExtension.DeserializeObject(packWord.Title, "enGB");
                }
            }
        }

        /// <summary>
        /// Plays the shown word and records it as learned. It marks the page as listening first and
        /// releases the buttons only after playback, unless autoplay is on, in which case they stay
        /// locked.
        /// </summary>
        async Task PlayWordAudio()
        {
            ImageUploaded = true;

            ShowPhrasesSection.Value = true;

            ChangeButtonState(GamePageAction.Listen);

            var currentWord = CurrentSelectedPackage.Words[currentIndex];

            // The file stream is read into sample chunks at 44100 and disposed before playback
            // starts.
            var audioStream = packagesData.LoadFile(filePath, StoredFileTypesExtention.ogg.ToString());
            GuidingSamples = mockDataService.ReadSamples(audioStream, 44100);
            audioStream.Dispose();

            // Playback, bookkeeping and the network call run on a worker thread, and the caller
            // awaits all of it.
            await Task.Run(async () =>
            {
                stopWatch.Stop();
                stopWatch.Reset();
                stopWatch.Start();
                HighlightColorValue.Value = ApplicationColors.MainRedColor;
                foreach (var guidingData in GuidingSamples)
                {
                    var samples = guidingData;

                    // The chunks are queued one after another, and WaitForCompeted then waits for
                    // the speaker to finish them.
                    voiceSpeaker.Play(samples);
                }

                await voiceSpeaker.WaitForCompeted();

                // On Android an extra second passes before timing stops, so trackTime there
                // includes it.
                if (Xamarin.Forms.Device.RuntimePlatform.Equals(Xamarin.Forms.Device.Android))
                {
                    await Task.Delay(1000);
                }

                trackTime = stopWatch.Elapsed;

                stopWatch.Stop();

                voiceSpeaker.Stop();

                HighlightColorValue.Value = ApplicationColors.MainBlueColor;

                IEnumerable<WordStarCount> cachewordstarcount = packagesData.LoadWordStarCount();

                // SingleOrDefault throws if more than one record exists for the word. It gives
                // null if there is none, and then a new completed record is created with the
                // package's level and id.
                WordStarCount wordstcount = cachewordstarcount.Where(e => e.WordsId == currentWord.Id)
                    .Select(e => e).SingleOrDefault();

                // An existing record is saved only when it changes from not completed to
                // completed.
                if (wordstcount != null)
                {
                    if (!wordstcount.IsWordLearnCompleted)
                    {
                        wordstcount.IsWordLearnCompleted = true;
                        packagesData.SaveWordStarCount(wordstcount);
                    }
                }
                else
                {
                    var WordStarCount = new WordStarCount()
                    {
                        WordsId = currentWord.Id,
                        IsWordLearnCompleted = true,
                        Level = CurrentSelectedPackage.Level,
                        PackageId = CurrentSelectedPackage.Id
                    };
                    packagesData.SaveWordStarCount(WordStarCount);
                }

                //disable all navigation buttons when autoplay is on.
                if (!IsAutoplayOn.Value)
                {
                    // IsAutoplayOn is read after playback, so turning autoplay off mid-word still
                    // releases the buttons when that word ends.
                    RevertButtonState(GamePageAction.Listen);
                    RevertButtonState(GamePageAction.Next);
                    RevertButtonState(GamePageAction.Previous);
                    // Reverting fades all three buttons to full opacity. The previous button is
                    // then dimmed again and brought back only if there is a previous word.
                    ButtonInActiveAnimation(false, false, true);

                    if (allowPrevious)
                    {
                        await PrevCachedImage.FadeTo(1, 155);
                    }
                }

                // The first playback ends isInit, which unlocks manual replay, and clears every
                // flag left by Init's All state.
                if (isInit)
                {
                    isInit = false;
                    RevertButtonState(GamePageAction.All);
                }

                // Only when online: the word is reported with a star count of -1, and the call is
                // not awaited.
                if (CrossConnectivity.Current.IsConnected)
                {
                    var item = new UserAchievementStarModel();

                    item.WordsId = currentWord.Id;
                    item.WordsStarCount = -1;

                    _evroTroApi.AddAchievementStar(item);
                }
            });
        }

        /// <summary>
        /// Runs after leaving the page. It stops autoplay, shows the package finish popup at most
        /// once per package, restarts background music when allowed, and asks for a rating once at
        /// least 100 words across all packages are learned.
        /// </summary>
        async Task OnPagePopped()
        {
            IsAutoplayOn.Value = false;

            if (!CurrentSelectedPackage.IsPackageLearnCompletePopUpShow && IsPackageLearnCompleted())
            {
                // The shown flag is saved with the package before the popup is pushed, so the
                // popup does not appear again for this package.
                CurrentSelectedPackage.IsPackageLearnCompletePopUpShow = true;
                packagesData.SavePackage(CurrentSelectedPackage);

                var page = (PopupPage)FreshPageModelResolver.ResolvePageModel<FinishPackagePageModel>();

                await PopupNavigation.Instance.PushAsync(page);
            }

            if (ImageUploaded && Settings.IsBgMusicOn)
            {
                Settings.IsAllowPlayBgMusic = true;
                await StartBackgroundMusic();
            }

            if (GetPackageWordsStarcount() >= 100 && !Settings.IsShowAchieveLearnRating)
            {
                await AskForRating();
                Settings.IsShowAchieveLearnRating = true;
            }
        }

        /// <summary>
        /// Copies a stream into a byte array in 16 KB chunks until Read returns 0. The input stream
        /// is not disposed here.
        /// </summary>
        byte[] ReadFull(Stream inStream)
        {
            int read;
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                while ((read = inStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }

                return ms.ToArray();
            }
        }

        private ImageSource ByteToImageSource(byte[] imageAsBytes)
        {
            // The factory builds a fresh MemoryStream each time the image is loaded, so the same
            // byte array can be read repeatedly.
            return ImageSource.FromStream(() => new MemoryStream(imageAsBytes));
        }

        void SetWordImageSource(string path, string extension)
        {
            // The file is copied into memory before its stream is disposed, so the image source no
            // longer depends on the file.
            var imageStream = packagesData.LoadImageFile(path, extension);
            WordImageSource.Value = ByteToImageSource(ReadFull(imageStream));
            imageStream.Dispose();
        }

        /// <summary>
        /// true dims a button to 0.5 and false restores it to 1 over 155 ms. The fades are not
        /// awaited.
        /// </summary>
        void ButtonInActiveAnimation(bool isListenButtonDisable,
            bool isNextButtonDisable, bool isPrevButtonDisable)
        {
            const uint Length = 155;
            var listenOpacity = !isListenButtonDisable ? 1 : 0.5;
            var nextOpacity = !isNextButtonDisable ? 1 : 0.5;
            var prevOpacity = !isPrevButtonDisable ? 1 : 0.5;

            ListenCachedImage.FadeTo(listenOpacity, Length, null);
            NextCachedImage.FadeTo(nextOpacity, Length, null);
            PrevCachedImage.FadeTo(prevOpacity, Length, null);
        }

        /// <summary>
        /// Marks one action busy and dims all three buttons. All sets every flag without touching
        /// opacity.
        /// </summary>
        void ChangeButtonState(GamePageAction action)
        {
            if (action == GamePageAction.Listen)
            {
                isListening = true;

                ButtonInActiveAnimation(true, true, true);
                return;
            }
            else if (action == GamePageAction.Next)
            {
                isNext = true;

                ButtonInActiveAnimation(true, true, true);

                return;
            }
            else if (action == GamePageAction.Previous)
            {
                isPrevious = true;

                ButtonInActiveAnimation(true, true, true);
                return;
            }
            else if (action == GamePageAction.All)
            {
                isListening = true;
                isNext = true;
                isPrevious = true;

                return;
            }
        }

        /// <summary>
        /// Clears the flag of one action and restores all three buttons. After Listen or Next, the
        /// previous button is faded to 1 again when allowPrevious is true. All only clears the
        /// flags.
        /// </summary>
        void RevertButtonState(GamePageAction action)
        {
            if (action == GamePageAction.Listen)
            {
                isListening = false;

                ButtonInActiveAnimation(false, false, false);

                if (allowPrevious)
                {
                    PrevCachedImage.FadeTo(1, 155);
                }
            }
            else if (action == GamePageAction.Next)
            {
                isNext = false;

                ButtonInActiveAnimation(false, false, false);
                if (allowPrevious)
                {
                    PrevCachedImage.FadeTo(1, 155);
                }
            }
            else if (action == GamePageAction.Previous)
            {
                isPrevious = false;

                ButtonInActiveAnimation(false, false, false);
                return;
            }
            else if (action == GamePageAction.All)
            {
                isListening = false;
                isNext = false;
                isPrevious = false;

                return;
            }
        }

        /// <summary>
        /// TaskCompleted handler of the parent verification popup.
        /// </summary>
        void ParentCloseDismissPopup(object sender, EventArgs e)
        {
            IsParentPopUpVisible.Value = true;
        }

        /// <summary>
        /// Counts completed word records over all packages, not just the current one.
        /// </summary>
        int GetPackageWordsStarcount()
        {
            IEnumerable<WordStarCount> cachewordstarcount = packagesData.LoadWordStarCount();

            return cachewordstarcount.Where(e => e.IsWordLearnCompleted)
                .Count();
        }

        /// <summary>
        /// For example, a package of 12 words is complete when 12 of its records are marked
        /// completed.
        /// </summary>
        bool IsPackageLearnCompleted()
        {
            var LocalCount = packagesData.LoadWordStarCount()
                .Where(e => e.PackageId == CurrentSelectedPackage.Id)
                .Where(e => e.IsWordLearnCompleted).Count();

            var totalCount = CurrentSelectedPackage.Words.Length;

            return (LocalCount == totalCount) ? true : false;
        }

        /// <summary>
        /// Runs until autoplay is switched off and cycles forward without stopping. With 5 words
        /// and currentIndex 3, the first pass plays indexes 4 and 0, and the next pass goes on at 1.
        /// A package of one word plays that word on every pass.
        /// </summary>
        async Task AutoPlay()
        {
            // Guards against a second loop, since both the toggle command and InitGamePage can
            // call AutoPlay.
            if (isAutoplayRunning)
                return;
            isAutoplayRunning = true;
            while (IsAutoplayOn.Value)
            {
                // DisplayWord moves currentIndex, so the bound is checked against the new index
                // each time. That is why a pass ends right after wrapping to index 0.
                for (var index = currentIndex + 1;
                    index <= CurrentSelectedPackage.Words.Length + currentIndex; index++)
                {
                    if (IsAutoplayOn.Value)
                    {
                        // For example, with 5 words index 5 gives (5 + 5) % 5 = 0, the first word.
                        var wordIndex = (index + CurrentSelectedPackage.Words.Length) % CurrentSelectedPackage.Words.Length;

                        await DisplayWord(CurrentSelectedPackage,
                                CurrentSelectedPackage.Words[wordIndex]);
                        await PlayWordAudio();
                        await Task.Delay(1000);
                    }
                    else
                        break;
                }
            }
            // Cleared only after IsAutoplayOn is seen false, so a new loop can start on the next
            // switch-on.
            isAutoplayRunning = false;
        }
        #endregion
    }
}
