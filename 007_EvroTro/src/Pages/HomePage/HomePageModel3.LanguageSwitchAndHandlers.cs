using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using EvroTro.Helpers;
using EvroTro.Pages.VideoLibraryPage;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using EvroTro.ViewModels;
using FreshMvvm;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace EvroTro.Pages.HomePage
{
    public partial class HomePageModel3 : PageModelBase
    {
        async Task PlayBackgroundMusic()
        {
            await StartBackgroundMusic();
        }

        async void ValidateContent()
        {
            // Without connectivity, neither the update check nor the level list runs.
            if (!await Common.ConnectivityHandler()) return;
            await CheckContentUpdateAvailable();
            await DisplayMainLevelList();
        }

#if EVROTRO_OTHER_VERSION // from another app version (userPackageProvider); ComfirmedLanguage does this here
        private async void SwitchLanguageHandler(EnumLanguage result)
        {
            PlayBubbleSoundEffect();

            if (result == EnumLanguage.English)
            {
                IsChineseLearningLanguageSelected.Value = false;
                IsEnglishLearningLanguageSelected.Value = true;
                Settings.SelectedLearningLanguageId = (int)EnumLanguage.English;
            }
            else if (result == EnumLanguage.Chinese)
            {
                IsChineseLearningLanguageSelected.Value = true;
                IsEnglishLearningLanguageSelected.Value = false;
                Settings.SelectedLearningLanguageId = (int)EnumLanguage.Chinese;
            }

            // Read back from Settings so any other language value keeps the previously stored
            // selection.
            currentSelectedLearningLanguage = (EnumLanguage) Settings.SelectedLearningLanguageId;

            selectedLearningLanguagePackagesList = userPackageProvider.LoadPackages()
                .Where(e => e.LearningLanguage == currentSelectedLearningLanguage)
                .ToList();
            
            // With no packages for this language, content is fetched first and only the level list
            // is shown; videos and stats are not reloaded on this path.
            if (selectedLearningLanguagePackagesList != null && !selectedLearningLanguagePackagesList.Any())
            {
                // Runs on the UI thread because the update check and level display touch bound UI
                // state.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await CheckContentUpdateAvailable();
                    await DisplayMainLevelList();
                });
            }
            else
            {
                await DisplayMainLevelList();
                await DisplayVideoLibraryList();
                await LoadUserStat();
                // The switch-language prompt appears only after levels, videos and stats have been
                // reloaded.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ShowMessageBoxPage(AppResources.msgSwitchLanguage);
                });
            }
        }
#endif
        public async void ShowSwitchLanguagePage()
        {
            if (await ShowMessageBoxPage(AppResources.msgSwitchLanguage)) { }
        }
        bool IsShowMinigameRedDot(WordStarCount e)
        {
            // A minigame shows a red dot only when its package belongs to the selected learning
            // language.
            var languagePackageList = selectedLearningLanguagePackagesList.Select(e => e.Id);
            return languagePackageList.Contains(e.PackageId);
        }

#if EVROTRO_OTHER_VERSION // from another app version (MyAccountPageModel, contentProvider); nothing here calls them
        void ShowMyAccountPageCommand()
        {
            CoreMethods.PushPageModel<MyAccountPageModel>();
        }

        void UpdateTodayWordStarCount()
        { 
            GetTodayWordStarCount();
        }

        async Task CategoryTappedHandler(string category)
        {
            PlayBubbleSoundEffect();

            if (await Common.ConnectivityHandler() == false) return;
            var list = contentProvider.GetVideoLibraries();

            // The view is logged before the lookup, so it is sent even when no library matches the
            // category.
            NotifyServer(NotifyServerType.VideoLibraryViewed, Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                category = category,
            }));
            // Null when no library has this category; the null is still passed to the player page.
            VideoLibrary list2 = list.Where(e => e.Category == category).Select(e => e).FirstOrDefault();

            await CoreMethods.PushPageModel<VideoLibraryWebPlayerPageModel>(list2, modal: false, animate: true);
        }
#endif

        public async Task AnnouncementItemTappedHandler(VideoLibrary videoLibrary)
        {
            PlayBubbleSoundEffect();
            if (await Common.ConnectivityHandler() == false) return;
            
            NotifyServer(NotifyServerType.Video, Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                category = videoLibrary.VideoID,
            }));
            await CoreMethods.PushPageModel<VideoLibraryWebPlayerPageModel>(videoLibrary, modal: false, animate: true);
        }

        async Task DisplayMinigameList()
        {
            // Setting null before the new list forces subscribers to refresh even if the contents
            // match.
            MinigameList.Value = null;
            MinigameList.Value = LiteDBStaticData.MinigameList()
                .Where(e => !e.isNew)
                .OrderBy(e => e.Sequence)
                .ToList();
            NewMinigameList.Value = LiteDBStaticData.MinigameList()
                .Where(e => e.isNew)
                .OrderBy(e => e.Sequence)
                .ToList();
            // The new-minigames section is shown only when at least one minigame is flagged IsNew.
            isShowNewMinigameList.Value = NewMinigameList.Value.Any();
        }

        public async void DisplayWordStarAbout()
        {
            PlayBubbleSoundEffect();
            await CoreMethods.DisplayAlert(AppResources.Star, AppResources.WordStarAboutText, AppResources.TextOk);
        }
#if EVROTRO_OTHER_VERSION // repeats of DisplayMainLevelList (HomePageModel3.Initialization.cs) and DisplayVideoLibraryList (HomePageModel3.VideoAndMiniGameLists.cs) and a feedback popup from another app version
        async Task DisplayMainLevelList()
        {
            // Only the first pass runs, because the loop always breaks after it, so this always
            // shows HSK level 1 and i is never incremented.
            for (var i = 1; i < 7;)
            {
                var HSKLevel = i;
                
                // Clearing to null first makes the reactive property raise a change even when the
                // new sequence is equal.
                MainLevelList.Value = null;
                // English levels are those with Id 2 or higher and Chinese levels those below 2;
                // any other learning language throws ArgumentOutOfRangeException.
                MainLevelList.Value = currentSelectedLearningLanguage switch
                {
                    EnumLanguage.English => contentProvider.GetMainLevels().Where(e => e.Id >= 2),
                    EnumLanguage.Chinese => contentProvider.GetMainLevels().Where(e => e.Id < 2),
                    _ => throw new ArgumentOutOfRangeException()
                };

                HSKLevelList.Value = MainLevelList.Value.Where(e => e.HSKLevel == HSKLevel).OrderBy(e => e.Id).ToList();
                break;
            }
        }
        async Task DisplayVideoLibraryList()
        {
            VideoLibraryList.Value = contentProvider.GetVideoLibraries().ToList();
            await Task.CompletedTask;
            return;
        }
        public async void ShowFeedBackPopup(bool isAnnouncement=false)
        { 
            PlayBubbleSoundEffect();
            if (await Common.ConnectivityHandler() == false) return;

            ShowUserDialogLoading();                
            // The loading dialog is shown before either check starts.
            if (isAnnouncement) CheckAnnouncement();
            else CheckFeedBack();
        }
#endif
    }
}
