using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages.GamePage;
using EvroTro.Pages.MiniGamePage;
using EvroTro.Services.Data.Models;
using EvroTro.ViewModels;
using FreshMvvm;
using LiteDB;
using Newtonsoft.Json;
using Reactive.Bindings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;
using static EvroTro.Services.Data.Models.VideoLibrary;

namespace EvroTro.Pages.HomePage
{
    public partial class HomePageModel3 : PageModelBase
    {
        private IEnumerable<LanguageLevel> FilteredLanguageLevelsList()
        {
            // only selected language
            var currentLanguageLevelsData = LiteDBStaticData.LanguageLevelsList.Where(e => e.isActive == true && e.LanguageId == Settings.SelectedLearningLanguageId);

            // On the Game tab, the game levels replace the language filter entirely, so the
            // selected learning language has no effect there.
            if (CurrentPresentedTab.Value == HomePage2Tab.Game)
            {
                // only GAMES
                currentLanguageLevelsData = LiteDBStaticData.GamesLevelsList.Where(e => e.isActive == true);
            }

            return currentLanguageLevelsData;
        }

        public override async Task NavigateToLanguagePackages(LanguageLevelPackageViewModel languageLevelModel)
        {
            // A level card opens the IPA levels or the level's packages for the current tab.
            await OnPagePackageTapped(languageLevelModel);
        }





        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryDataItem => _videoLibraryDataItem;
        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryPhonicsDataItem => _videoLibraryPhonicsDataItem;
        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryNumbersDataItem => _videoLibraryNumbersDataItem;
        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryAlphabetDataItem => _videoLibraryAlphabetDataItem;
        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryPinyinDataItem => _videoLibraryPinyinDataItem;
        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibrarySongDataItem => _videoLibrarySongDataItem;
        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryRoadSafetyDataItem => _videoLibraryRoadSafetyDataItem;
        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryAlphaBlockDataItem => _videoLibraryAlphaBlockDataItem;
        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryCocoMelonDataItem => _videoLibraryCocoMelonDataItem;
        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryPinkFongDataItem => _videoLibraryPinkFongDataItem;
        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryBabyBusDataItem => _videoLibraryBabyBusDataItem;
        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryBedTimeStoryDataItem => _videoLibraryBedTimeStoryDataItem;

        public AsyncReactiveCommand<VideoLibrary> OpenVideoUrlCommand => _openVideoUrlCommand;

        public AsyncReactiveCommand<string> OpenVideoUrlMainPageCommand => _openVideoUrlMainPageCommand;

        public AsyncReactiveCommand<string> GoToVideoCategoryViewCommand => _goToVideoCategoryViewCommand;


        public ReactiveProperty<bool> IsSectionVideoPhonicsVisible => _isSectionVideoPhonicsVisible;
        public ReactiveProperty<bool> IsSectionVideoNumbersVisible => _isSectionVideoNumbersVisible;
        public ReactiveProperty<bool> IsSectionVideoAlphabetVisible => _isSectionVideoAlphabetVisible;
        public ReactiveProperty<bool> IsSectionVideoPinyinVisible => _isSectionVideoPinyinVisible;
        public ReactiveProperty<bool> IsSectionVideoSongVisible => _isSectionVideoSongVisible;
        public ReactiveProperty<bool> IsSectionVideoRoadSafetyVisible => _isSectionVideoRoadSafetyVisible;
        public ReactiveProperty<bool> IsSectionVideoAlphaBlocksVisible => _isSectionVideoAlphaBlocksVisible;
        public ReactiveProperty<bool> IsSectionVideoCocoMelonVisible => _isSectionVideoCocoMelonVisible;
        public ReactiveProperty<bool> IsSectionVideoPinkFongVisible => _isSectionVideoPinkFongVisible;
        public ReactiveProperty<bool> IsSectionVideoBabyBusVisible => _isSectionVideoBabyBusVisible;
        public ReactiveProperty<bool> IsSectionVideoBedTimeStoryVisible => _isSectionVideoBedTimeStoryVisible;

        public async Task DisplayVideoLibraryList()
        {
            // The video sections are filled from the built-in library.
            await LoadVideoLibrarySection();
        }

        /// <summary>
        /// The main tab outside the Chinese market: back to the practice page with its level cards,
        /// then the main page's videos.
        /// </summary>
        public async Task DisplayVideoLibraryList21()
        {
            await NavigateToPracticeTab();
            await DisplayVideoLibraryList();
        }

        private async Task DisplayVideoDialog(VideoLibrary dataItem)
        {
            // The video item opens in the video player.
            await AnnouncementItemTappedHandler(dataItem);
        }

        public ReactiveProperty<IEnumerable<Minigame>> MinigameList => _minigameList;

        public ReactiveProperty<IEnumerable<Minigame>> NewMinigameList => _newMinigameList;

        public ReactiveProperty<bool> isShowNewMinigameList => _isShowNewMinigameList;

        private async Task InitMiniGameList()
        {
            var MenuItem = "{\"miniGames\":[{\"id\":66,\"studentsActive\":426110,\"gameUrl\":\"https://cdn.loaderhost.example/loaders/v007/EvroTro_Loader_React_V4.html?GAMETYPE=1\",\"developmentGameUrl\":\"https://cdn.loaderhost.example/loaders/v009/EvroTro_Loader_React_G3.html?GAMETYPE=1\",\"imageUrl\":\"https://media.loaderhost.example/StillPicture/3.png\",\"gameName\":\"Letter Recognition\",\"description\":\"\",\"active\":true,\"isNew\":false,\"displayOrder\":2,\"createdAt\":\"2022-05-06T02:26:56.492292+00:00\"},{\"id\":76,\"studentsActive\":426110,\"gameUrl\":\"https://cdn.loaderhost.example/loaders/v007/EvroTro_Loader_React_V4.html?GAMETYPE=2\",\"developmentGameUrl\":\"https://cdn.loaderhost.example/loaders/v009/EvroTro_Loader_React_G3.html?GAMETYPE=2\",\"imageUrl\":\"https://media.loaderhost.example/StillPicture/4.png\",\"gameName\":\"Bingo & Word Guess\",\"description\":\"\",\"active\":true,\"isNew\":false,\"displayOrder\":1,\"createdAt\":\"2022-05-06T02:26:56.492292+00:00\"},{\"id\":86,\"studentsActive\":426110,\"gameUrl\":\"https://cdn.loaderhost.example/loaders/v007/EvroTro_Loader_React_V4.html?GAMETYPE=3\",\"developmentGameUrl\":\"https://cdn.loaderhost.example/loaders/v009/EvroTro_Loader_React_G3.html?GAMETYPE=3\",\"imageUrl\":\"https://media.loaderhost.example/StillPicture/5.png\",\"gameName\":\"Memory\",\"description\":\"\",\"active\":true,\"isNew\":false,\"displayOrder\":3,\"createdAt\":\"2022-05-06T02:26:56.492292+00:00\"},{\"id\":1166,\"studentsActive\":426110,\"gameUrl\":\"https://cdn.loaderhost.example/loaders/v007/EvroTro_Loader_React_V4.html?GAMETYPE=4\",\"developmentGameUrl\":\"https://cdn.loaderhost.example/loaders/v009/EvroTro_Loader_React_G3.html?GAMETYPE=4\",\"imageUrl\":\"https://media.loaderhost.example/StillPicture/6.png\",\"gameName\":\"Small & Large\",\"description\":\"\",\"active\":true,\"isNew\":false,\"displayOrder\":4,\"createdAt\":\"2022-05-06T02:26:56.492292+00:00\"},{\"id\":1156,\"studentsActive\":154344,\"gameUrl\":\"https://cdn.loaderhost.example/loaders/v007/EvroTro_Loader_React_V4.html?GAMETYPE=5\",\"developmentGameUrl\":\"https://cdn.loaderhost.example/loaders/v009/EvroTro_Loader_React_G3.html?GAMETYPE=5\",\"imageUrl\":\"https://media.loaderhost.example/StillPicture/7.png\",\"gameName\":\"Image & Word\",\"description\":\"\",\"active\":true,\"isNew\":false,\"displayOrder\":5,\"createdAt\":\"2022-05-06T02:26:56.492292+00:00\"},{\"id\":1266,\"studentsActive\":426110,\"gameUrl\":\"https://cdn.loaderhost.example/loaders/v007/EvroTro_Loader_React_V4.html?GAMETYPE=6\",\"developmentGameUrl\":\"https://cdn.loaderhost.example/loaders/v009/EvroTro_Loader_React_G3.html?GAMETYPE=6\",\"imageUrl\":\"https://media.loaderhost.example/StillPicture/8.png\",\"gameName\":\"Image to Word\",\"description\":\"\",\"active\":true,\"isNew\":false,\"displayOrder\":6,\"createdAt\":\"2022-05-06T02:26:56.492292+00:00\"},{\"id\":1356,\"studentsActive\":117643,\"gameUrl\":\"https://cdn.loaderhost.example/loaders/v007/EvroTro_Loader_React_V4.html?GAMETYPE=7\",\"developmentGameUrl\":\"https://cdn.loaderhost.example/loaders/v009/EvroTro_Loader_React_G3.html?GAMETYPE=7&COUNTER=1\",\"imageUrl\":\"https://media.loaderhost.example/StillPicture/9.png\",\"gameName\":\"Spot CVC Words\",\"description\":\"\",\"active\":true,\"isNew\":true,\"displayOrder\":7,\"createdAt\":\"2022-05-06T02:26:56.492292+00:00\"},{\"id\":1465,\"studentsActive\":5553,\"gameUrl\":\"https://cdn.loaderhost.example/loaders/v007/EvroTro_Loader_React_V4.html?GAMETYPE=8\",\"developmentGameUrl\":\"https://cdn.loaderhost.example/loaders/v009/EvroTro_Loader_React_G3.html?GAMETYPE=8&COUNTER=1\",\"imageUrl\":\"https://media.loaderhost.example/StillPicture/10.png\",\"gameName\":\"Spot Sight Words\",\"description\":\"\",\"active\":true,\"isNew\":true,\"displayOrder\":8,\"createdAt\":\"2022-05-06T02:26:56.492292+00:00\"},{\"id\":1367,\"studentsActive\":28556,\"gameUrl\":\"https://cdn.loaderhost.example/loaders/v007/EvroTro_Loader_React_V4.html?GAMETYPE=9\",\"developmentGameUrl\":\"https://cdn.loaderhost.example/loaders/v009/EvroTro_Loader_React_G3.html?GAMETYPE=9\",\"imageUrl\":\"https://media.loaderhost.example/StillPicture/11.png\",\"gameName\":\"Under Sound\",\"description\":\"\",\"active\":true,\"isNew\":true,\"displayOrder\":9,\"createdAt\":\"2022-05-06T02:26:56.492292+00:00\"}],\"active\":\"66,76,86\",\"activeNew\":\"1356,1465,1367\"}";

            isShowNewMinigameList.Value = true;

            // Both lists are cleared first, so an empty match leaves both null. When there are
            // matches, exactly one of the two is set.
            MinigameList.Value = null;
            NewMinigameList.Value = null;

            var LanguageMenu = Newtonsoft.Json.Linq.JObject.Parse(MenuItem);

            var AppMenuItems = Newtonsoft.Json.Linq.JObject.Parse(MenuItem);

            IEnumerable<Minigame> MinigameItems = new List<Minigame>();

            Console.WriteLine($"[Debug] Game IDs = {LanguageMenu.SelectToken("active").ToString().Split(',')}");

            // This branch runs when the toggle has never been set. Otherwise the else branch
            // reads IsToolbarToggled as a bool.
            if (Settings.IsToolbarToggled == null)
            {
                Console.WriteLine($"[Debug] Settings.IsToolbarToggled IF");
                LanguageMenu.Merge(AppMenuItems.SelectToken("miniGames"), new Newtonsoft.Json.Linq.JsonMergeSettings() { MergeArrayHandling = Newtonsoft.Json.Linq.MergeArrayHandling.Merge });

                string[] SelectedIDsList = LanguageMenu.SelectToken("active").ToString().Split(',');

                // Strips quote characters from the last ID only, so it can match c.Id.ToString()
                // in the filter below.
                SelectedIDsList[SelectedIDsList.Length - 1] = SelectedIDsList[SelectedIDsList.Length - 1].Replace("\"", "");

                Console.WriteLine($"[Debug] SelectedIDsList.Length {SelectedIDsList.Length}");

                // IDs are matched as strings, so an entry with spaces or quotes around it matches
                // no game.
                MinigameItems = LanguageMenu.SelectToken("miniGames").ToObject<IEnumerable<Minigame>>().Where(c => SelectedIDsList.Contains(c.Id.ToString()));
            }
            else
            {

                // The two flags are inverse. A toggled toolbar shows the regular list, and an
                // untoggled one shows the "new" list.
                isShowNewMinigameList.Value = !(bool)Settings.IsToolbarToggled;

                LanguageMenu.Merge(AppMenuItems.SelectToken("miniGames"), new Newtonsoft.Json.Linq.JsonMergeSettings() { MergeArrayHandling = Newtonsoft.Json.Linq.MergeArrayHandling.Merge });

                string[] SelectedIDsList;

                // True reads the "active" IDs (66, 76, 86 in the embedded catalogue, three games).
                // False reads "activeNew" (1356, 1465, 1367, the games marked new).
                if ((bool)Settings.IsToolbarToggled)
                {
                    Console.WriteLine($"[Debug] Settings.IsToolbarToggled True");
                    SelectedIDsList = LanguageMenu.SelectToken("active").ToString().Split(',');
                }
                else
                {
                    SelectedIDsList = LanguageMenu.SelectToken("activeNew").ToString().Split(',');
                }

                Console.WriteLine($"[Debug] SelectedIDsList.Length {SelectedIDsList.Length}");

                // The filter is lazy and is enumerated again by each Count() below and by every
                // binding that reads the list.
                MinigameItems = LanguageMenu.SelectToken("miniGames").ToObject<IEnumerable<Minigame>>().Where(c => SelectedIDsList.Contains(c.Id.ToString()));
            }

            Console.WriteLine($"[Debug] MinigameList {MinigameItems.Count()}");
            if (MinigameItems.Count() > 0)
            {
                // Only one list gets the games, chosen by isShowNewMinigameList. The other is set
                // to null so only one section shows.
                MinigameList.Value = isShowNewMinigameList.Value ? null : MinigameItems;
                NewMinigameList.Value = isShowNewMinigameList.Value ? MinigameItems : null;
            }

        }

        /// <summary>
        /// Inserts one random character at index 7, so value must be at least 7 characters long or
        /// Insert throws. Six random characters are then added on each side. A 10-character value
        /// becomes 11 and then 23 characters.
        /// </summary>
        private static string EncryptValue(string value)
        {
            value = value.Insert(7, Common.GenerateRandomString(1));
            value = Common.GenerateRandomString(6) + value + Common.GenerateRandomString(6);

            byte[] iv = new byte[16];
            byte[] encrypted;

            // The UTF-8 bytes of AppConstants.RefineKey must be 16, 24 or 32 bytes long, or
            // setting aes.Key throws. The IV must be 16 bytes, the AES block size.
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(AppConstants.RefineKey);
                aes.IV = iv;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (var memoryStream = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the writer disposes the CryptoStream, which writes the final
                        // padded block. That is why ToArray runs after this using block. With the
                        // default PKCS7 padding, 23 ASCII bytes encrypt to 32 bytes, which is 44
                        // Base64 characters.
                        using (var streamWriter = new StreamWriter(cryptoStream))
                        {
                            streamWriter.Write(value);
                        }

                        encrypted = memoryStream.ToArray();
                    }
                }
            }

            return Convert.ToBase64String(encrypted);
        }

        public AsyncReactiveCommand<string> NavigateToGamePageWithPackageMainPageCommand => _navigateToGamePageWithPackageMainPageCommand;
        public AsyncReactiveCommand NavigateToIPAPageMainPageCommand => _navigateToIPAPageMainPageCommand;

#if EVROTRO_OTHER_VERSION // from another app version (GameViewPageModel, toasts); nothing here calls it
        private async Task NavigateToMinigameWebViewWithPackageMainPage(string e)
        {
            Dictionary<string, bool> param = new Dictionary<string, bool>
            {
                { "ExitPopup", true }
            };

            Dictionary<string, bool> minigameParam = new Dictionary<string, bool>
            {
                { "Minigame", true }
            };

            // With no Internet access, the loading popup is shown and closed at once, since
            // ExitPopup is always true here. Then an error toast is shown, and that toast is not
            // awaited.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
                AppConstant.LoadingPopup.Show();
                param.TryGetValue("ExitPopup", out bool ExitPopup);
                if (ExitPopup)
                {
                    await AppConstant.LoadingPopup.Close();
                }
                CoreMethods.DisplayToastAsync("You have lost your connection to Internet. Please reconnect and try again.", "", ToastPlatformOption.Earth_Shaking, ToastType.Error);
            }
            else
            {
                // The game URL string is passed unchanged as the navigation parameter to
                // GameViewPageModel.
                await CoreMethods.PushPageModel<GameViewPageModel>(e);
            }
        }
#endif



        private void ReLoadDbClick()
        {
            InitializeAsync();
        }

#if EVROTRO_OTHER_VERSION // from another app version; nothing here calls it
        private void OnLongClickingHomePage()
        {
            LearningPackageLongClicked();
        }
#endif


        #region NavigationBar

        /// <summary>
        /// All tab switches go through PerformActionIfParent. The compact main layout is the one used
        /// for the main tab, and MainMenu is its practice page.
        /// </summary>
        private Task NavigateToMainTab()
        {
            return PerformActionIfParent(HomePage2Tab.Main_Compact);
        }

        private Task NavigateToPracticeTab()
        {
            return PerformActionIfParent(HomePage2Tab.MainMenu);
        }

        private Task NavigateToGameTab()
        {
            return PerformActionIfParent(HomePage2Tab.Game);
        }

        private Task NavigateToVideoLibraryTab()
        {
            return PerformActionIfParent(HomePage2Tab.VideoLibrary);
        }

        private Task NavigateToMiniGameTab()
        {
            return PerformActionIfParent(HomePage2Tab.MiniGame);
        }
        #endregion

    }
}
