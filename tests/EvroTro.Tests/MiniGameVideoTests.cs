// Web mini-games and the video library, run from the home shell. No renderer is created
// headlessly (nothing asks the platform to render a page), so NativeWebViewRenderer never runs: the tests
// read the URL the page model hands to the page's NativeWebView and raise the web view's navigation
// events the way the renderer would.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Helpers;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.MiniGamePage;
using EvroTro.Pages.PopUpPage;
using EvroTro.Pages.VideoLibraryPage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using EvroTro.Views;
using EvroTroServer;
using FreshMvvm;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;
using Xunit;

namespace EvroTro.Tests
{
    [Collection(ServerCollection.Name)]
    public class MiniGameVideoTests
    {
        public MiniGameVideoTests(ServerFixture server)
        {
        }

        [Fact]
        public void MiniGameLoadsItsUrlFollowsNavigationAndCloseLeavesWithMusicAndRating()
        {
            AppHost.NewSignedInDevice(1);
            Settings.ApplicationCulture = AppCulture.English;
            Settings.UserOpenMiniGameCount = 9;
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            var confirms = ((UserDialogs)UserDialogs.Instance).Confirms.Count;

            var game = OpenMiniGame(home, "guess_the_word_");
            var page = AppHost.ShownPage;
            var webView = page.FindByName<NativeWebView>("webView");
            var url = game.MinigameUri.Value;
            Assert.StartsWith($"{AppConstants.MinigameBaseUrl}?game_type=guess_the_word&learning_language_id=english&native_language_code=pt&auth_api_token={AppConstants.EvroTroApiToken}&landscape=true&sku=", url);
            Assert.NotEqual(Sku(AppConstants.VIPAccountProductId), url.Substring(url.LastIndexOf("&sku=") + 5));
            Assert.Equal(url, webView.Uri);
            AppHost.WaitUntil(() => CrossSimpleAudioPlayer.Current.Volume == 0);

            // A page inside the game: the spinner runs while it loads, and close steps back in the game.
            var source = new UrlWebViewSource { Url = url + "#level2" };
            webView.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, source.Url));
            Assert.True(game.IsActivityIndicatorRunning.Value);
            ((IWebViewController)webView).CanGoBack = true;
            webView.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, source.Url, WebNavigationResult.Success));
            AppHost.WaitUntil(() => !game.IsActivityIndicatorRunning.Value);
            var backs = 0;
            webView.GoBackRequested += (sender, e) => backs++;
            AppHost.Tap(game.CloseWebViewCommand);
            AppHost.WaitUntil(() => backs == 1);
            Assert.Same(page, AppHost.ShownPage);

            ((IWebViewController)webView).CanGoBack = false;
            AppHost.Tap(game.CloseWebViewCommand);
            AppHost.WaitUntil(() => AppHost.ShownPage is HomePage3);
            AppHost.WaitUntil(() => AppHost.Notified(NotifyServerType.CloseWebView).Any(n => n.Contains("guess_the_word_")));
            Assert.Contains(AppHost.Notified(NotifyServerType.Minigame), n => n.Contains("guess_the_word_"));
            AppHost.WaitUntil(() => CrossSimpleAudioPlayer.Current.Volume == 1);
            Assert.Equal(10, Settings.UserOpenMiniGameCount);
            AppHost.WaitUntil(() => ((UserDialogs)UserDialogs.Instance).Confirms.Skip(confirms).Contains(AppResources.EnjoytheApp));
        }

        [Fact]
        public void VipGameCarriesTheVipTokenOnceTheServerListsTheVipProductAndRestoreRan()
        {
            AppHost.NewSignedInDevice(1);
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            RestoreVipFromServer(home);

            var game = OpenMiniGame(home, "guess_the_word_");

            Assert.EndsWith("&sku=" + Sku(AppConstants.VIPAccountProductId), game.MinigameUri.Value);
        }

        [Fact]
        public void CategoryListsItsVideosAndPlayerShowsOneAndNotifiesOnClose()
        {
            AppHost.NewSignedInDevice(3);
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();

            AppHost.Tap(home.VideoLibraryCommand);
            AppHost.Tap(home.GoToVideoCategoryViewCommand, ((int)EnumVideoLibraryCategory.Song).ToString());
            var category = AppHost.ShownModel<VideoLibraryCategoryViewPageModel>();
            AppHost.WaitUntil(() => category.VideoLibraryCategoryDataItem.Value != null);
            var videos = category.VideoLibraryCategoryDataItem.Value.ToList();
            Assert.Equal(10, videos.Count);
            Assert.All(videos, v => Assert.True(v.CategoryId == EnumVideoLibraryCategory.Song && v.LanguageId == EnumLanguage.chinese));
            Assert.Equal(videos.OrderBy(v => v.Sequence), videos);
            Assert.Equal("OT43Dh6U6T4", videos[0].VideoID);

            AppHost.Tap(category.OpenVideoUrlCommand, videos[0]);
            var player = AppHost.ShownModel<VideoLibraryWebPlayerPageModel>();
            Assert.Equal("https://www.youtube.com/embed/OT43Dh6U6T4", player.videoUrl.Value);
            var webView = AppHost.ShownPage.FindByName<NativeWebView>("webView");
            Assert.Equal(player.videoUrl.Value, webView.Uri);

            // After browsing inside the player, close steps back in it.
            var backs = 0;
            webView.GoBackRequested += (sender, e) => backs++;
            ((IWebViewController)webView).CanGoBack = true;
            AppHost.Tap(player.CloseWebViewCommand);
            AppHost.WaitUntil(() => backs == 1);
            Assert.IsType<VideoLibraryWebPlayerPage>(AppHost.ShownPage);

            ((IWebViewController)webView).CanGoBack = false;
            AppHost.Tap(player.CloseWebViewCommand);
            AppHost.WaitUntil(() => AppHost.ShownPage is VideoLibraryCategoryViewPage);
            AppHost.WaitUntil(() => AppHost.Notified(NotifyServerType.Video).Any(n => n.Contains("\"videoid\":\"OT43Dh6U6T4\"")));
        }

        // Mini-game tab, then the game with this log name, as a tap on its card does.
        static MiniGamePageModel OpenMiniGame(HomePageModel3 home, string logName)
        {
            AppHost.Tap(home.MiniGameCommand);
            AppHost.WaitUntil(() => home.MinigameList.Value != null);
            AppHost.Tap(home.NavigateToMiniGameCommand, home.MinigameList.Value.First(g => g.Log_name == logName));
            return AppHost.ShownModel<MiniGamePageModel>();
        }

        // The player is bound on the server (its profile keeps the bound id, as a bind does) and has paid
        // for the VIP product; the Me area's restore asks the server (the branch of the Chinese market).
        static void RestoreVipFromServer(HomePageModel3 home)
        {
            AppHost.BindOnServer();
            var userData = FreshIOC.Container.Resolve<IUserData>();
            Assert.True(ServerState.RecordPurchase(AppConstants.EvroTroApiToken, AppConstants.VIPAccountProductId, null));
            Settings.IsChineseMarket = true;
            try
            {
                AppHost.Tap(home.RestorePurchase, null);
                AppHost.WaitUntil(() => userData.LoadProfile().IsUserVip);
                AppHost.Tap(AppHost.ShownModel<MessageBoxPageModel>().OKCommand);
                AppHost.WaitUntil(() => AppHost.ShownPage is HomePage3);
            }
            finally
            {
                Settings.IsChineseMarket = false;
            }
        }

        // The web side's entitlement token: the SHA-384 of the text, as lowercase hex.
        static string Sku(string text)
        {
            return Convert.ToHexString(SHA384.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }
}
