/*
 * Drives the Speak game through the running app. A helper signs in, opens level 1's first package
 * and waits for its first word. One test plays the word, then speaks twice, first into silence and
 * then from the WAV, and checks the stars stored locally, in the English achievement total and on
 * the server. The other test calls the private scoring method on hand-made blocks to pin down how
 * the share of hit blocks maps to stars. The microphone input is chosen by setting EVROTRO_MIC_WAV
 * just before a speak tap and clearing it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using EvroTro.Helpers;
using EvroTro.Pages.CreatorPackagesPage;
using EvroTro.Pages.GamePage;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.PopUpPage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.LoessInterpolator;
using EvroTro.Views;
using EvroTroServer;
using Xunit;

namespace EvroTro.Tests
{
    /// <summary>
    /// The Speak game (MainGamePageModel4 on MainGamePage4): the microphone stand-in reads the WAV named by
    /// EVROTRO_MIC_WAV in real time, else silence. SpeakGame/cat.wav is "cat" said by espeak-ng (en-us,
    /// 140 words a minute), 16 kHz mono 16-bit, another take than the seed's recording of the word.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class SpeakGameTests
    {
        /// <summary>
        /// Takes the fixture only so that xunit starts the server first; nothing is kept.
        /// </summary>
        public SpeakGameTests(ServerFixture server)
        {
        }

        [Fact]
        public void SpokenWordEarnsStarsAndAchievementWhereSilenceEarnsNone()
        {
            var game = OpenSpeakGame(out var word);
            var profile = new UserData().LoadProfile();

            // The static sample counter is read before playing, so the comparison afterwards sees
            // only this playback.
            var written = Android.Media.AudioTrack.TotalSamplesWritten;
            AppHost.Tap(game.PlayAudioCommand, game.ListenCachedImage);
            // Waits for listening to start (up to 5 s) and then to end (up to 20 s), so the word
            // has played through before the child speaks.
            AppHost.WaitUntil(() => game.isListening, 5);
            AppHost.WaitUntil(() => !game.isListening, 20);
            Assert.True(Android.Media.AudioTrack.TotalSamplesWritten > written);

            // With the variable cleared, the microphone gives silence.
            Environment.SetEnvironmentVariable("EVROTRO_MIC_WAV", null);
            AppHost.Tap(game.UserSpeakCommand, game.SpeakCachedImage);
            AppHost.WaitUntil(() => game.ShowResultPopup.Value, 30);
            Assert.Equal(AppResources.img_result_0star, game.ResultImages.Value);
            // Silence scores no stars: no star entry is stored for the word, and the English total
            // stays 0.
            Assert.DoesNotContain(new PackagesData().LoadWordStarCount(), s => s.WordsId == word.Id);
            Assert.Equal(0, TotalStars());

            // The variable is set only around the second try, and the finally block clears it so
            // no later speak hears the file.
            Environment.SetEnvironmentVariable("EVROTRO_MIC_WAV", Wav());
            try
            {
                AppHost.Tap(game.UserSpeakCommand, game.TryagainCachedImage);
                // Waits first for the old result popup to close, so the next wait sees the new
                // result rather than the zero-star one.
                AppHost.WaitUntil(() => !game.ShowResultPopup.Value, 5);
                AppHost.WaitUntil(() => game.ShowResultPopup.Value, 30);
            }
            finally
            {
                Environment.SetEnvironmentVariable("EVROTRO_MIC_WAV", null);
            }
            Assert.Equal(AppResources.img_result_3star, game.ResultImages.Value);
            // The star count is saved locally, added to the total and sent to the server by
            // background work, hence a WaitUntil for each.
            AppHost.WaitUntil(() => new PackagesData().LoadWordStarCount().SingleOrDefault(s => s.WordsId == word.Id)?.StarCount == StarCount.Star3);
            AppHost.WaitUntil(() => TotalStars() == 3);
            AppHost.WaitUntil(() => ServerState.FindByToken(profile.AccessToken).Stars.TryGetValue(word.Id, out var stars) && stars == 3);

            AppHost.Tap(game.NavigateBackCommand, new FFImageLoading.Forms.CachedImage());
            // Leaving the game opens the achievement progress page, which must show the new total
            // of 3.
            var progress = AppHost.ShownModel<AchievementProgressPageModel>(10);
            Assert.Equal("3", progress.CurrentStarCount.Value);
        }

        [Fact]
        public void StarRuleCountsShareOfHitBlocksAndStoresOnlyImprovements()
        {
            var game = OpenSpeakGame(out var word);
            // PlayResultVisualizerBubbleGame is private, so it is reached by reflection, called on
            // the open game, and its Task<StarCount> is read.
            var score = typeof(MainGamePageModel4).GetMethod("PlayResultVisualizerBubbleGame", BindingFlags.Instance | BindingFlags.NonPublic);
            var visualizer = game.Visualizer4;
            visualizer.InvalidateSurface();

            // Visualizer4 draws one block per word from the creator's recording, so shares between 0 and 100 %
            // need blocks given to it: ten one-second blocks at 59..69; the child's line touches the first `hits`.
            const int blocks = 10;
            // Overwrites the private rects field; block i spans i s to i + 0.2 s.
            typeof(Visualizer4).GetField("rects", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(visualizer, Enumerable.Range(0, blocks).Select(i => new WaveRectangle
            {
                Time = new Range<TimeSpan>(TimeSpan.FromSeconds(i), TimeSpan.FromSeconds(i + 0.2)),
                Frequence = new Range<int>(59, 69),
            }).ToArray());
            // existedBlock is set to the same 10 blocks, and a Position of 11 s lies past the end
            // of every block.
            visualizer.existedBlock = blocks;
            visualizer.Position = TimeSpan.FromSeconds(blocks + 1);

            // Per the table, 2 of 10 hits give no star, 3 to 5 give one, 6 to 8 give two and 9
            // gives three. The last case, 1 hit, scores none after a three-star result.
            foreach (var (hits, stars) in new[] { (2, StarCount.None), (3, StarCount.Star1), (5, StarCount.Star1), (6, StarCount.Star2), (8, StarCount.Star2), (9, StarCount.Star3), (1, StarCount.None) })
            {
                // Point i, at i + 0.1 s and 64 Hz, lies inside block i, so exactly the first hits
                // blocks are touched.
                visualizer.UserPointsSource = Enumerable.Range(0, hits).Select(i => new WavePoint { Time = TimeSpan.FromSeconds(i + 0.1), Frequency = 64 }).ToArray();
                // .Result blocks the test thread until the scoring task ends.
                Assert.Equal(stars, ((Task<StarCount>)score.Invoke(game, null)).Result);
            }

            // Star3 survives the later, lower scores, and the total is 3 rather than a sum over
            // all seven runs, so only an improvement is stored.
            Assert.Equal(StarCount.Star3, new PackagesData().LoadWordStarCount().Single(s => s.WordsId == word.Id).StarCount);
            Assert.Equal(3, TotalStars());
        }

        /// <summary>
        /// Signed-in device learning English: Game tab, level 1, the first package (downloaded by the app
        /// on the first tap, when the level has not done it), its first word.
        /// </summary>
        static MainGamePageModel4 OpenSpeakGame(out PackageWord word)
        {
            AppHost.NewSignedInDevice(1);
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            AppHost.Tap(home.GameCommand);
            // The level list is filled asynchronously after the Game tab opens.
            AppHost.WaitUntil(() => home.LanguageLevelPackageItem.Value?.Any() == true);
            AppHost.Tap(home.NavigateToLanguagePackagesCommand, home.LanguageLevelPackageItem.Value.First(l => l.Level.Value == 1));
            var creators = AppHost.ShownModel<CreatorPackagesPageModel3>(60);
            AppHost.WaitUntil(() => creators.SamanthaPackageItemV2.Value?.Any() == true && creators.NavigateToGamePageWithPackageCommand.CanExecute());
            // The id is kept because the item list is read again after a download, and the package
            // is then found by that id.
            var id = creators.SamanthaPackageItemV2.Value.First().Package.Id;
            AppHost.Tap(creators.NavigateToGamePageWithPackageCommand, creators.SamanthaPackageItemV2.Value.First().Package);
            // A package that is not yet downloaded gets downloaded on this tap and ends in a
            // message box instead of the game, so either page model is accepted.
            AppHost.WaitUntil(() => AppHost.ShownPage.BindingContext is MainGamePageModel4 || AppHost.ShownPage.BindingContext is MessageBoxPageModel, 60);
            if (AppHost.ShownPage.BindingContext is MessageBoxPageModel downloaded)
            {
                AppHost.Tap(downloaded.OKCommand);
                // Waits until the command is ready and the item with that id reports Downloaded,
                // then taps it again.
                AppHost.WaitUntil(() => creators.NavigateToGamePageWithPackageCommand.CanExecute() && creators.SamanthaPackageItemV2.Value.Single(i => i.Package.Id == id).Package.Downloaded);
                AppHost.Tap(creators.NavigateToGamePageWithPackageCommand, creators.SamanthaPackageItemV2.Value.Single(i => i.Package.Id == id).Package);
            }
            var game = AppHost.ShownModel<MainGamePageModel4>(30);
            // The first word is the one with the lowest DialogSequence in the stored package.
            word = new PackagesData().LoadPackage(id).Words.OrderBy(w => w.DialogSequence).First();
            // An out parameter cannot be used inside a lambda, so the lambda captures a local copy
            // instead.
            var first = word;
            // Title holds serialized text per locale; the game is ready once its phrase shows the
            // enUS entry.
            AppHost.WaitUntil(() => game.Phrase.Value == TranslateExtension.DeserializeObject(first.Title, "enUS"));
            return game;
        }

        static int TotalStars()
        {
            var data = new UserData();
            // Reads the English achievement record and returns its total star count.
            return data.UserAchievementEnglishDeserialize(data.LoadUserAchievement(EnumLanguage.english).UserAchievementData).UserTotalStarCount;
        }

        /// <summary>
        /// CallerFilePath fills in this source file's path at compile time, so the WAV is found
        /// next to the source rather than in the build output.
        /// </summary>
        static string Wav([CallerFilePath] string source = "") => Path.Combine(Path.GetDirectoryName(source), "SpeakGame", "cat.wav");
    }
}
