// The Learn screen (LearnPageModel on LearnPage), opened from a package downloaded through the app
// (level 1 -> CreatorPackagesPage3 -> tap: download, tap again: Learn), driven by the page model's commands.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using EvroTro.Pages.CreatorPackagesPage;
using EvroTro.Pages.GamePage;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.PopUpPage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTroServer;
using FFImageLoading.Forms;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace EvroTro.Tests
{
    /// <summary>
    /// The Collection attribute puts these tests in ServerCollection, so xUnit hands them the
    /// shared ServerFixture and does not run them in parallel with other tests in that collection.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class LearnTests
    {
        /// <summary>
        /// These are word ids inside package 100101. The tests match them against PackageWord.Id
        /// and WordStarCount.WordsId and never read them for any other meaning.
        /// </summary>
        const int Cat = 10010101, Dog = 10010102;

        /// <summary>
        /// The constructor only takes the fixture so that xUnit starts the shared server first. The
        /// tests reach the server through the static ServerState, not through this parameter.
        /// </summary>
        public LearnTests(ServerFixture server)
        {
        }

        [Fact]
        public void PlayingAWordMarksItLearnedAndSendsItsStar()
        {
            var learn = OpenLearn(out _, out _);
            var data = FreshIOC.Container.Resolve<IPackagesData>();
            // The stored record for the cat word supplies the default image path and the ogg path
            // that the assertions below compare with what Learn shows and plays.
            var cat = data.LoadPackage(100101).Words.Single(e => e.Id == Cat);

            // Opening shows the first word and plays it.
            Assert.Equal("cat", learn.Phrase.Value);
            // The count reads position/total, so "1/3" is the first of the package's three words.
            Assert.Equal("1/3", learn.WordCountText.Value);
            // No photo has been uploaded yet, so the bytes streamed by the page's image source
            // must equal the package's stored png for this word.
            Assert.Equal(ReadAll(data.LoadImageFile(cat.DefaultImagePath, "png")), Shown(learn));
            // Opening alone must already have stored exactly one learned star record for Cat.
            Assert.Single(data.LoadWordStarCount(), e => e.WordsId == Cat && e.IsWordLearnCompleted);
            var player = ServerState.FindByToken(new UserData().LoadProfile().AccessToken);
            // The star reaches the server asynchronously, so this polls rather than asserting
            // once. Each poll reads Stars while holding ServerState.Gate.
            AppHost.WaitUntil(() => { lock (ServerState.Gate) return player.Stars.ContainsKey(Cat); });

            // The audio counter only grows, so the difference taken after the tap measures what
            // this single play wrote.
            var before = Android.Media.AudioTrack.TotalSamplesWritten;
            AppHost.Tap(learn.PlayAudioCommand, learn.ListenCachedImage);
            WaitIdle(learn);

            // A replay writes exactly one full decode of the word's audio, and it adds no second
            // star record. Dog has not been shown, so it has no record yet.
            Assert.Equal(Samples(cat), Android.Media.AudioTrack.TotalSamplesWritten - before);
            Assert.Single(data.LoadWordStarCount(), e => e.WordsId == Cat);
            Assert.DoesNotContain(data.LoadWordStarCount(), e => e.WordsId == Dog);
        }

        [Fact]
        public void NextAndPreviousStayInsideThePackage()
        {
            var learn = OpenLearn(out _, out _);

            // Previous on the first word does not wrap around; the count stays at 1/3.
            AppHost.Tap(learn.PreviousWordCommand, learn.PrevCachedImage);
            WaitIdle(learn);
            Assert.Equal("1/3", learn.WordCountText.Value);

            AppHost.Tap(learn.NextWordCommand, learn.NextCachedImage);
            WaitIdle(learn);
            Assert.Equal("dog", learn.Phrase.Value);
            AppHost.Tap(learn.NextWordCommand, learn.NextCachedImage);
            WaitIdle(learn);
            Assert.Equal("fish", learn.Phrase.Value);
            // On the last word Next is reported unavailable, yet the Next command still runs and
            // is used below to leave.
            Assert.False(learn.IsNextWordAvailable.Value);
            AppHost.Tap(learn.PreviousWordCommand, learn.PrevCachedImage);
            WaitIdle(learn);
            // The test steps back to 2/3 and forward again so that the final Next is tapped from
            // "fish", the third word.
            Assert.Equal("2/3", learn.WordCountText.Value);
            AppHost.Tap(learn.NextWordCommand, learn.NextCachedImage);
            WaitIdle(learn);

            // Next on the last word leaves Learn; every word is learned, so the package is marked for its
            // finish popup (FinishPackagePage's hidden values keep the popup itself from loading).
            AppHost.Tap(learn.NextWordCommand, learn.NextCachedImage);
            AppHost.WaitUntil(() => AppHost.ShownPage is CreatorPackagesPage3);
            var data = FreshIOC.Container.Resolve<IPackagesData>();
            // All three words were shown, and each shown word gets a learned record in package
            // 100101.
            Assert.Equal(3, data.LoadWordStarCount().Count(e => e.PackageId == 100101 && e.IsWordLearnCompleted));
            // This is polled because the popup flag is saved after the page has already been left.
            AppHost.WaitUntil(() => data.LoadPackage(100101).IsPackageLearnCompletePopUpShow);
        }

        [Fact]
        public void AutoplayPlaysTheWordsInTurnUntilSwitchedOff()
        {
            var learn = OpenLearn(out _, out _);

            // One tap switches autoplay on. The counts expected in turn show that the loop wraps
            // from 3/3 back to 1/3, unlike Next.
            AppHost.Tap(learn.ChangeAutoplayStateCommand);
            foreach (var count in new[] { "2/3", "3/3", "1/3" })
            {
                AppHost.WaitUntil(() => learn.WordCountText.Value == count);
            }
            // The second tap turns autoplay off, and IsAutoplayOn is already false when the tap
            // returns. WaitIdle then lets any play in progress end.
            AppHost.Tap(learn.ChangeAutoplayStateCommand);
            Assert.False(learn.IsAutoplayOn.Value);
            WaitIdle(learn);

            // Stopped: the shown word, played by hand (a second and more), plays once and stays shown.
            var shown = learn.WordCountText.Value;
            // Where autoplay stopped is not fixed, so the shown position is read and the audio
            // counter snapshot is taken after the loop has gone idle.
            var samples = Android.Media.AudioTrack.TotalSamplesWritten;
            AppHost.Tap(learn.PlayAudioCommand, learn.ListenCachedImage);
            WaitIdle(learn);
            var data = FreshIOC.Container.Resolve<IPackagesData>();
            // The count is mapped back to a word by sorting on DialogSequence and taking index
            // k-1. For example, "2/3" gives ElementAt(1), the second word.
            var word = data.LoadPackage(100101).Words.OrderBy(w => w.DialogSequence).ElementAt(int.Parse(shown.Split('/')[0]) - 1);
            Assert.Equal(shown, learn.WordCountText.Value);
            Assert.Equal(Samples(word), Android.Media.AudioTrack.TotalSamplesWritten - samples);
            // Autoplay visited every word, so the package holds three star records and replays add
            // none.
            Assert.Equal(3, data.LoadWordStarCount().Count(e => e.PackageId == 100101));
        }

        [Fact]
        public void AutoplayOnAOneWordPackagePlaysItsWordAgain()
        {
            // The stored package is cut down to its first word before Learn opens, so the counter
            // reads 1/1.
            var learn = OpenLearn(out _, out _, 1);
            var word = FreshIOC.Container.Resolve<IPackagesData>().LoadPackage(100101).Words.Single();
            var before = Android.Media.AudioTrack.TotalSamplesWritten;

            // The tap returns once the loop waits on the word's audio; the page keeps answering.
            var tap = System.Threading.Tasks.Task.Run(() => AppHost.Tap(learn.ChangeAutoplayStateCommand));
            // Both conditions are needed: the tap must have returned and at least one full play
            // must have been written. The check uses >= because the loop may already be replaying
            // the word.
            AppHost.WaitUntil(() => tap.IsCompleted && Android.Media.AudioTrack.TotalSamplesWritten - before >= Samples(word));
            Assert.Equal("1/1", learn.WordCountText.Value);
            // The second tap, made on the test thread, switches the loop off.
            AppHost.Tap(learn.ChangeAutoplayStateCommand);
            Assert.False(learn.IsAutoplayOn.Value);
        }

        [Fact]
        public void ParentReplacesTheImageWithAPhotoThenRevertsIt()
        {
            // The main activity is needed later to remove its alert handler, and the page is
            // needed to find the named buttons.
            var learn = OpenLearn(out var main, out var page);
            var data = FreshIOC.Container.Resolve<IPackagesData>();
            var original = Shown(learn);
            var photo = Path.Combine(Catalogue.SeedFolder, "media", "images", "avatar.png");

            // The parent button leads to the parent gate, which must be answered before the parent
            // popup with the image buttons appears.
            AppHost.Tap(learn.ParentCommand, (CachedImage)page.FindByName("ParentButton"));
            AppHost.AnswerParentGate(AppHost.ShownModel<ParentVerificationPageModel>());
            AppHost.WaitUntil(() => learn.IsParentPopUpVisible.Value);
            var add = (CachedImage)page.FindByName("WordImageAddButton");
            var revert = (CachedImage)page.FindByName("WordImageRevertButton");

            // A cancelled pick keeps the image.
            Environment.SetEnvironmentVariable("EVROTRO_PICK_PHOTO", null);
            // With EVROTRO_PICK_PHOTO unset, the add command stores no upload path. The test waits
            // for the command to be executable again before checking.
            AppHost.Tap(learn.WordImageAddCommand, add);
            AppHost.WaitUntil(() => learn.WordImageAddCommand.CanExecute());
            Assert.Null(data.LoadPackage(100101).Words.Single(e => e.Id == Cat).UploadImagePath);
            Assert.Equal(original, Shown(learn));

            // The try/finally clears the process-wide variable so that later picks in this run do
            // not receive the photo.
            try
            {
                Environment.SetEnvironmentVariable("EVROTRO_PICK_PHOTO", photo);
                AppHost.Tap(learn.WordImageAddCommand, add);
                AppHost.WaitUntil(() => learn.WordImageAddCommand.CanExecute());
            }
            finally
            {
                Environment.SetEnvironmentVariable("EVROTRO_PICK_PHOTO", null);
            }
            var stored = data.LoadPackage(100101).Words.Single(e => e.Id == Cat).UploadImagePath;
            // The upload is stored and read back under the "jpg" extension, but its bytes must
            // equal the picked png unchanged, both in storage and in the shown image.
            Assert.Equal(File.ReadAllBytes(photo), ReadAll(data.LoadImageFile(stored, "jpg")));
            Assert.Equal(File.ReadAllBytes(photo), Shown(learn));

            // The revert question dismissed keeps the photo; confirmed brings the original back.
            AppHost.Tap(learn.WordImageRevertCommand, revert);
            AppHost.WaitUntil(() => learn.WordImageRevertCommand.CanExecute());
            Assert.Equal(stored, data.LoadPackage(100101).Words.Single(e => e.Id == Cat).UploadImagePath);
            Assert.Equal(File.ReadAllBytes(photo), Shown(learn));
            var person = new object();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Removing the main activity's handler leaves the new object's handler as the
            // subscriber that answers the revert alert. That handler confirms it with
            // SetResult(true).
            MessagingCenter.Unsubscribe<Page, AlertArguments>(main, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(person, Page.AlertSignalName, (sender, alert) => alert.SetResult(true));
            try
            {
                AppHost.Tap(learn.WordImageRevertCommand, revert);
                AppHost.WaitUntil(() => learn.WordImageRevertCommand.CanExecute());
            }
            finally
            {
                // The confirming handler is removed so that it cannot answer alerts in later
                // steps. The main activity's handler is not subscribed again.
                MessagingCenter.Unsubscribe<Page, AlertArguments>(person, Page.AlertSignalName);
            }
            // The confirmed revert clears the upload path and brings back the package's original
            // image bytes.
            Assert.Null(data.LoadPackage(100101).Words.Single(e => e.Id == Cat).UploadImagePath);
            Assert.Equal(original, Shown(learn));
        }

        [Fact]
        public void LeavingAsksForARatingOnceHundredWordsAreLearned()
        {
            var learn = OpenLearn(out _, out var page);
            var data = FreshIOC.Container.Resolve<IPackagesData>();
            // The cast to the concrete UserDialogs gives access to Confirms, the record of confirm
            // messages shown, which is used to count the rating prompts.
            var dialogs = (Acr.UserDialogs.UserDialogs)Acr.UserDialogs.UserDialogs.Instance;
            // The loop adds 98 learned records for package 999, with ids 900000 to 900097. With
            // Cat, which was learned on opening, that makes 99 learned words.
            for (var i = 0; i < 98; i++)
            {
                data.SaveWordStarCount(new WordStarCount { WordsId = 900000 + i, PackageId = 999, IsWordLearnCompleted = true });
            }
            var asked = dialogs.Confirms.Count;

            // 99 learned words: leaving asks nothing, as seen once Learn is open again (still 99).
            AppHost.Tap(learn.NavigateBackCommand, (CachedImage)page.FindByName("BackButton"));
            AppHost.WaitUntil(() => AppHost.ShownPage is CreatorPackagesPage3);
            var list = (CreatorPackagesPageModel3)AppHost.ShownPage.BindingContext;
            // The package is already downloaded, so this tap goes straight back to Learn.
            // Reopening plays Cat again, which is already learned, so the total stays at 99.
            AppHost.Tap(list.NavigateToGamePageWithPackageCommand, list.SamanthaPackageItemV2.Value.First().Package);
            learn = AppHost.ShownModel<LearnPageModel>();
            AppHost.WaitUntil(() => !learn.isInit, 30);
            Assert.Equal(asked, dialogs.Confirms.Count);

            // The next word is the 100th learned: leaving asks once.
            AppHost.Tap(learn.NextWordCommand, learn.NextCachedImage);
            WaitIdle(learn);
            AppHost.Tap(learn.NavigateBackCommand, (CachedImage)AppHost.ShownPage.FindByName("BackButton"));

            AppHost.WaitUntil(() => dialogs.Confirms.Count == asked + 1);
            // The one new confirm must be the EnjoytheApp prompt, and the rating flag is then set
            // in Settings.
            Assert.Equal(AppResources.EnjoytheApp, dialogs.Confirms.Last());
            AppHost.WaitUntil(() => Helpers.Settings.IsShowAchieveLearnRating);
        }

        // A signed-in device learning English: level 1 -> Animals downloaded -> Learn, after its first word played.
        static LearnPageModel OpenLearn(out Android.App.Activity main, out Page page, int words = 0)
        {
            AppHost.NewSignedInDevice(1);
            // Start returns the main activity, which is handed out through main.
            main = AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            AppHost.WaitUntil(() => home.LanguageLevelPackageItem.Value != null);
            // Only the level-1 entry is opened, and the first package in its list is the one used
            // as 100101 throughout these tests.
            AppHost.Tap(home.NavigateToLanguagePackagesCommand, home.LanguageLevelPackageItem.Value.First(e => e.Level.Value == 1));
            var list = AppHost.ShownModel<CreatorPackagesPageModel3>(30);
            AppHost.WaitUntil(() => list.SamanthaPackageItemV2.Value?.Any() == true);
            // The first tap on a package that is not downloaded shows a message box. Its OK starts
            // the download, and the test waits until the package is Downloaded and the command is
            // executable again.
            AppHost.Tap(list.NavigateToGamePageWithPackageCommand, list.SamanthaPackageItemV2.Value.First().Package);
            AppHost.Tap(AppHost.ShownModel<MessageBoxPageModel>(30).OKCommand);
            AppHost.WaitUntil(() => list.NavigateToGamePageWithPackageCommand.CanExecute() && list.SamanthaPackageItemV2.Value.First().Package.Downloaded);
            if (words > 0)
            {
                // The stored package keeps only its first words.
                var data = FreshIOC.Container.Resolve<IPackagesData>();
                // The package is trimmed after the download and before Learn opens, so Learn loads
                // only the kept words.
                var package = data.LoadPackage(100101);
                package.Words = package.Words.Take(words).ToArray();
                data.SavePackage(package);
            }
            // A second tap on the now downloaded package opens Learn. The helper returns only once
            // isInit is false, after the first word has played.
            AppHost.Tap(list.NavigateToGamePageWithPackageCommand, list.SamanthaPackageItemV2.Value.First().Package);
            var learn = AppHost.ShownModel<LearnPageModel>();
            page = AppHost.ShownPage;
            AppHost.WaitUntil(() => !learn.isInit, 30);
            return learn;
        }

        static void WaitIdle(LearnPageModel learn)
        {
            // The page counts as idle when play, next and previous are all executable and none of
            // the listening, next or previous flags are set.
            AppHost.WaitUntil(() => learn.PlayAudioCommand.CanExecute() && learn.NextWordCommand.CanExecute()
                && learn.PreviousWordCommand.CanExecute() && !learn.isListening && !learn.isNext && !learn.isPrevious, 30);
        }

        // The samples a word's audio decodes to, as the speaker is given them.
        static int Samples(PackageWord word)
        {
            // The second argument makes the reader close the loaded ogg stream when it is
            // disposed.
            using (var reader = new NVorbis.VorbisReader(FreshIOC.Container.Resolve<IPackagesData>().LoadFile(word.OggAudioPath, "ogg"), true))
            {
                // TotalSamples counts per channel, so it is multiplied by the channel count to get
                // the interleaved total. For example, 22050 stereo frames give 44100.
                return (int)reader.TotalSamples * reader.Channels;
            }
        }

        /// <summary>
        /// The image source is cast to a StreamImageSource, and the test blocks on its stream task
        /// to read the shown bytes.
        /// </summary>
        static byte[] Shown(LearnPageModel learn) =>
            ReadAll(((StreamImageSource)learn.WordImageSource.Value).Stream(CancellationToken.None).Result);

        static byte[] ReadAll(Stream stream)
        {
            // The stream is copied into memory so that the bytes can be compared with xUnit's
            // Assert.Equal.
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
