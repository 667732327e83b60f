/*
 * Handlers for taps on the home page: opening a video category, rating the app, opening a word's
 * package, launching mini games, reloading, and showing the reset-star popup. Most handlers play
 * the bubble sound first and end by pushing a page model through CoreMethods. Both mini game
 * handlers first check connectivity and return without navigating when it fails. For VIP mini
 * games, an sku query parameter is added to the game's URL before its page is pushed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using EvroTro.InAppPurchase;
using EvroTro.Pages.GamePage;
using EvroTro.Services.Data.Models;
using static EvroTro.Helpers.LiteDBStaticData;
using EvroTro.Pages.PopUpPage;
using EvroTro.Services.Network.Models;
using Newtonsoft.Json;
using EvroTro.ViewModels;
using EvroTro.Core;
using EvroTro.Pages.MiniGamePage;
using EvroTro.Pages.VideoLibraryPage;
using FreshMvvm;
using EvroTro.Helpers;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Security.Cryptography;
using System.Text;

namespace EvroTro.Pages.HomePage
{
    public partial class HomePageModel3 : PageModelBase
    {
        private async Task OpenVideoWithCategoryId(string selectedcategory)
        {

            PlayBubbleSoundEffect();

            await CoreMethods.PushPageModel<VideoLibraryCategoryViewPageModel>(selectedcategory, false, true);


        }

        private async void ActionRateUs()
        {
            // The server is notified of the rating action before the store review is requested.
            NotifyServer(NotifyServerType.Rating, string.Empty);

            Helpers.Common.StoreReview();
        }





        private async Task ActionPackageClick(string item)
        {
            // The item is a word id in text form; Convert.ToInt32 throws on non-numeric text.
            int WordID = Convert.ToInt32(item);

            PlayBubbleSoundEffect();
            // Picks the first selected package whose word list contains this word id.
            var selectedpackage = selectedLearningLanguagePackagesList.Where(e => e.Words.Where(k => k.Id == WordID).Any()).FirstOrDefault();

            var packageID = selectedpackage.Words;


            // The start position is the smallest DialogSequence in the package; for sequences 3,
            // 1, 2 it is 1, and for an empty list it is 0.
            int startposition = packageID.OrderBy(e => e.DialogSequence).Select(e => e.DialogSequence).FirstOrDefault();


            // An undownloaded package sends the user to the package screen first, and the learn
            // page is still pushed after that call returns.
            if ((!selectedpackage.Downloaded || selectedpackage.Words == null))
            {
                await NavigateToLanguagePackagesForMainCompact();
            }
            await CoreMethods.PushPageModel<LearnPageModel>(LearnPageModel.CreateNavigationParameters(WordID, startposition), false, true);

        }

        private async Task PlayMiniGame2(Minigame minigame)
        {

            PlayBubbleSoundEffect();

            var connectStatus = await Helpers.Common.ConnectivityHandler();
            if (!connectStatus)
            {
                return;
            }

            // The open count is raised only after the connectivity check passes.
            Helpers.Settings.UserOpenMiniGameCount++;


            var userProfile = _userData.LoadProfile();

            string secretSlice = string.Empty;

            if (minigame.isVip)
            {
                // Launch Case : we don't change the minigamePath
                if (userProfile.IsUserVip)
                {
                    secretSlice = GenerateRandomTextFromSha384(AppConstants.VIPAccountProductId);
                }
                // IAP purchase case : we generate a secretNumber
                else
                {
                    secretSlice = GenerateRandomTextFromSha384(Helpers.Common.GenerateRandomString(12));
                }

                // The URL is changed on the minigame object itself, so the pushed page gets the
                // URL with the sku. UrlEncode escapes the value for use in the query string.
                minigame.MinigameURL += "&sku=" + System.Web.HttpUtility.UrlEncode(secretSlice);
            }

            // The notification payload is JSON of the form {"minigameName":"<Log_name>"}.
            NotifyServer(NotifyServerType.Minigame, JsonConvert.SerializeObject(new { minigameName = minigame.Log_name }));

            await CoreMethods.PushPageModel<MiniGamePageModel>(minigame, false, true);

        }

        /// <summary>
        /// The SHA-384 hash of the text as lowercase hex; PlayMiniGame2 sends it as the sku of a VIP
        /// game (of the VIP product id for VIP users, of a random string otherwise).
        /// </summary>
        private static string GenerateRandomTextFromSha384(string text)
        {
            using (var sha384 = SHA384.Create())
            {
                var hash = sha384.ComputeHash(Encoding.UTF8.GetBytes(text));
                // BitConverter gives dash-separated uppercase pairs; removing the dashes and
                // lowercasing leaves 96 hex characters for the 48-byte hash.
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        private async Task MiniGameClick(string miniGameGuidToString)
        {
            PlayBubbleSoundEffect();

            var connectStatus = await Helpers.Common.ConnectivityHandler();
            if (!connectStatus)
            {
                return;
            }

            // The lookup compares the text form of each game's LanguageLevelId with the argument
            // and takes the first match, or null if none match.
            var minigame = LiteDBStaticData.MinigameList().Where(e => e.LanguageLevelId.ToString() == miniGameGuidToString).FirstOrDefault();

            await CoreMethods.PushPageModel<MiniGamePageModel>(minigame, false, true);
        }

        private async void ActionReload()
        {
            // Reload runs the page's full initialization again.
            await InitializeAsync();
        }

        private async void ShowNoPurchaseFoundMessage()
        {
            await ShowMessageBoxPage(AppResources.msgNoPurchaseFound);
        }

        private async void ActionResetStarPopUpModel()
        {
            // The ids of all selected packages are passed to the reset-star page, and the resolved
            // page is cast to PopupPage so it can be shown through popup navigation.
            var PackageID = selectedLearningLanguagePackagesList.Select(e => e.Id);
            var resetStarPage = (PopupPage)FreshMvvm.FreshPageModelResolver.ResolvePageModel<ResetStarPageModel>(PackageID);
            await PopupNavigation.Instance.PushAsync(resetStarPage);

        }

        private async Task ReloadMyProfile()
        {
            await LoadMyProfile();
        }
    }
}
