// Level card -> packages from the server -> download, and package details, through the real start.
using System.IO;
using System.Linq;
using EvroTro.Core;
using EvroTro.Helpers;
using EvroTro.Pages.CreatorPackagesPage;
using EvroTro.Pages.GamePage;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.PackageDetailsPages;
using EvroTro.Pages.PopUpPage;
using EvroTro.Pages.PurchasePage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTroServer;
using Xunit;

namespace EvroTro.Tests
{
    /// <summary>
    /// Joining the server collection gives these tests the shared ServerFixture server, and xUnit
    /// does not run them in parallel with the other tests in that collection.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class LearningContentTests
    {
        /// <summary>
        /// The fixture is taken only so that xUnit creates it; nothing is stored.
        /// </summary>
        public LearningContentTests(ServerFixture server)
        {
        }

        [Fact]
        public void LevelCardListsTheLevelsPackagesFromTheServer()
        {
            var home = StartHome();

            var list = TapLevel(home, 1);

            // In the seeded catalogue, level 1 lists packages 100101 and 100102 in that order, and
            // on a new device neither of them is downloaded.
            Assert.Equal(new[] { 100101, 100102 }, list.SamanthaPackageItemV2.Value.Select(e => e.Package.Id));
            Assert.All(list.SamanthaPackageItemV2.Value, e => Assert.False(e.Downloaded.Value));
            // Translation is enabled exactly when a package has a translation title.
            Assert.All(list.SamanthaPackageItemV2.Value, e => Assert.Equal(e.TranslationTitle != null, e.IsEnableTranslation.Value));

            // The phonics level opens the IPA level list, whose level opens the IPA packages.
            AppHost.Tap(home.NavigateToLanguagePackagesCommand, home.LanguageLevelPackageItem.Value.Single(e => e.IsIPA.Value));
            var ipaMain = AppHost.ShownModel<IPAMainPageModel>();
            AppHost.WaitUntil(() => ipaMain.LanguageLevelPackageItem.Value != null);
            // Level 100 is the IPA level used here, and its list holds only package 100104.
            AppHost.Tap(ipaMain.NavigateToLanguagePackagesCommand, ipaMain.LanguageLevelPackageItem.Value.First(e => e.Level.Value == 100));
            var ipa = AppHost.ShownModel<IPAPackagePageModel>();
            AppHost.WaitUntil(() => ipa.IPAPackageItem.Value != null);
            Assert.Equal(new[] { 100104 }, ipa.IPAPackageItem.Value.Select(e => e.Package.Id));
        }

        [Fact]
        public void LevelWithoutPackagesOnTheServerShowsTheNoPackagesMessage()
        {
            var home = StartHome();

            // Level 3 has no packages on the server, so a message box comes up before the list.
            AppHost.Tap(home.NavigateToLanguagePackagesCommand, home.LanguageLevelPackageItem.Value.First(e => e.Level.Value == 3));

            var box = AppHost.ShownModel<MessageBoxPageModel>();
            Assert.Equal(AppResources.packagenotfound, box.Message.Value);
            // The list model is checked only after OK, when it must be empty and flagged IsEmpty.
            AppHost.Tap(box.OKCommand);
            var list = AppHost.ShownModel<CreatorPackagesPageModel3>();
            AppHost.WaitUntil(() => list.IsEmpty.Value);
            Assert.Empty(list.SamanthaPackageItemV2.Value);
        }

        [Fact]
        public void TappingAPackageDownloadsItsWordsAudioAndImages()
        {
            var list = TapLevel(StartHome(), 1);
            var package = list.SamanthaPackageItemV2.Value.First(e => e.Package.Id == 100101).Package;

            Download(list, package);

            var data = new PackagesData();
            var stored = data.LoadPackage(100101);
            Assert.True(stored.Downloaded);
            // The expected words come from the server's seed catalogue and are sorted by
            // DialogSequence like the stored words, so index i pairs the same word in both lists.
            var seed = ServerState.Catalogue.Words.Where(w => w.PackageId == 100101).OrderBy(w => w.DialogSequence).ToList();
            var words = stored.Words.OrderBy(w => w.DialogSequence).ToList();
            Assert.Equal(seed.Select(w => w.Title), words.Select(w => w.Title));
            for (var i = 0; i < seed.Count; i++)
            {
                // The audio and image bytes must match the seed media files exactly, read back
                // through the data layer's loaders with the ogg and png extensions.
                Assert.Equal(File.ReadAllBytes(Path.Combine(Catalogue.SeedFolder, "media", "audio", seed[i].Audio)), Bytes(data.LoadFile(words[i].OggAudioPath, "ogg")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(Catalogue.SeedFolder, "media", "images", seed[i].Image)), Bytes(data.LoadImageFile(words[i].DefaultImagePath, "png")));
                // Only the counts of patterns and subtitles are compared, not their contents.
                Assert.Equal(seed[i].Pattern.Count, words[i].WordPatterns.Length);
                Assert.Equal(seed[i].Subtitle.Count, words[i].WordSubtitle.Length);
            }
            Assert.NotNull(new MyPackagesData().LoadPackage(100101));

            // Tapped again once listed as downloaded, the package opens Learn (the practice tab) on the home stack.
            AppHost.WaitUntil(() => list.SamanthaPackageItemV2.Value.Single(e => e.Package.Id == 100101).Downloaded.Value);
            AppHost.Tap(list.NavigateToGamePageWithPackageCommand, list.SamanthaPackageItemV2.Value.Single(e => e.Package.Id == 100101).Package);
            // Learn is looked for as the current page of the navigation stack in the master-detail
            // page's Detail, and its isInit turns false once it has set itself up; this step uses
            // the longer wait of 30.
            AppHost.WaitUntil(() => ((Xamarin.Forms.MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail is Xamarin.Forms.NavigationPage stack && stack.CurrentPage.BindingContext is LearnPageModel learn && !learn.isInit, 30);
        }

        [Fact]
        public void VipLevelSendsAProfileWithoutTheProductToThePurchasePage()
        {
            // This changes the shared static level list so that level 2 needs the VIP product, and
            // the finally block undoes it even when an assertion fails.
            var level = LiteDBStaticData.LanguageLevelsList.First(e => e.LanguageId == 1 && e.Level == 2);
            level.PackageVip = true;
            level.ProductId = AppConstants.VIPAccountProductId;
            try
            {
                var home = StartHome();

                AppHost.Tap(home.NavigateToLanguagePackagesCommand, home.LanguageLevelPackageItem.Value.First(e => e.Level.Value == 2));

                // Without the product, the level opens the purchase page instead of the package
                // list.
                Assert.IsType<PurchasePage>(AppHost.ShownPage);

                // The same level opens for a profile that owns the product.
                var userData = FreshMvvm.FreshIOC.Container.Resolve<IUserData>();
                var profile = userData.LoadProfile();
                profile.ProductId = new[] { AppConstants.VIPAccountProductId };
                userData.SaveProfile(profile);
                // The purchase page is closed by popping all popups, which must bring the home
                // page back.
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false).Wait();
                Assert.IsType<HomePage3>(AppHost.ShownPage);
                AppHost.Tap(home.NavigateToLanguagePackagesCommand, home.LanguageLevelPackageItem.Value.First(e => e.Level.Value == 2));
                var list = AppHost.ShownModel<CreatorPackagesPageModel3>();
                AppHost.WaitUntil(() => list.SamanthaPackageItemV2.Value != null);
                // Level 2 holds only package 100103.
                Assert.Equal(new[] { 100103 }, list.SamanthaPackageItemV2.Value.Select(e => e.Package.Id));
            }
            finally
            {
                level.PackageVip = false;
                level.ProductId = string.Empty;
            }
        }

        [Fact]
        public void PackageDetailsListTheStoredWordsWithTheirStars()
        {
            var list = TapLevel(StartHome(), 1);
            var package = list.SamanthaPackageItemV2.Value.First(e => e.Package.Id == 100102).Package;
            Download(list, package);
            var words = new PackagesData().LoadPackage(100102).Words.OrderBy(w => w.DialogSequence).ToList();
            // Only the second word gets a star record (three stars), so the details are expected
            // to show None, Star3, None.
            FreshMvvm.FreshIOC.Container.Resolve<IPackagesData>().SaveWordStarCount(new WordStarCount { PackageId = 100102, Level = 1, WordsId = words[1].Id, StarCount = StarCount.Star3 });

            AppHost.Tap(list.NavigateToPackageDetailsCommand, package);

            var details = AppHost.ShownModel<MyPackageDetailsPageModel2>();
            AppHost.WaitUntil(() => details.MyPackageWords.Value != null);
            Assert.Equal(words.Select(w => w.Id), details.MyPackageWords.Value.Select(w => w.Id));
            Assert.Equal(new[] { StarCount.None, StarCount.Star3, StarCount.None }, details.MyPackageWords.Value.Select(w => w.StarCount));
            Assert.All(details.MyPackageWords.Value, w => Assert.NotNull(w.PackageDetailWordImage));

            // A word opens Learn on the practice tab.
            AppHost.Tap(details.NavigateToGameWithIdCommand, words[2].Id);
            var learn = AppHost.ShownModel<LearnPageModel>();
            AppHost.WaitUntil(() => !learn.isInit, 30);
        }

        static HomePageModel3 StartHome()
        {
            // Each test starts a new signed-in device and waits for the level cards, because every
            // tap below picks a card from that list.
            AppHost.NewSignedInDevice(1);
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            AppHost.WaitUntil(() => home.LanguageLevelPackageItem.Value != null);
            return home;
        }

        static CreatorPackagesPageModel3 TapLevel(HomePageModel3 home, int level)
        {
            // The first card with the given level is tapped, and the method waits until the
            // package list has arrived from the server.
            AppHost.Tap(home.NavigateToLanguagePackagesCommand, home.LanguageLevelPackageItem.Value.First(e => e.Level.Value == level));
            var list = AppHost.ShownModel<CreatorPackagesPageModel3>();
            AppHost.WaitUntil(() => list.SamanthaPackageItemV2.Value != null);
            return list;
        }

        static void Download(CreatorPackagesPageModel3 list, Package package)
        {
            // Tapping a package that is not downloaded starts its download; the completion message
            // box may take up to the wait of 30 and must carry the download-complete text.
            AppHost.Tap(list.NavigateToGamePageWithPackageCommand, package);
            var box = AppHost.ShownModel<MessageBoxPageModel>(30);
            Assert.Equal(AppResources.msgDownloadComplete, box.Message.Value);
            AppHost.Tap(box.OKCommand);
            // The method waits until the box has gone, so the caller's next step finds the package
            // list shown again.
            AppHost.WaitUntil(() => !(AppHost.ShownPage.BindingContext is MessageBoxPageModel));
        }

        static byte[] Bytes(Stream stream)
        {
            // The stream is copied into memory so that its whole contents can be compared with the
            // seed file bytes.
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
