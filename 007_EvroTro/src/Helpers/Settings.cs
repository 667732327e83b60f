/*
 * Gives typed, persistent access to app settings through the cross-platform settings plugin: each
 * property reads its entry with a fallback default via GetValueOrDefault and writes it back with
 * AddOrUpdateValue. Most properties keep their key in a public static string field next to them; a
 * few use nameof, so the property name itself is the stored key. Nothing is cached in memory, so
 * every get and set goes to the store. Fixed package id groups and culture codes sit alongside,
 * and IsToolbarToggled stores a nullable bool as a string so it can also hold an unset state.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace EvroTro.Helpers
{

    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Resolved on every access rather than stored in a field, so each property read or write
        /// uses whatever CrossSettings.Current returns at that moment.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

       
        /// <summary>
        /// DefaultPackageStoreIds joins this array with commas, so these three values give
        /// "100101,100102,100301"; editing the array changes that string directly.
        /// </summary>
        public static int[] DEFAULT_PACKAGE_IDS = { 100101, 100102, 100301 }; 
       
        public static int[] VOWEL1_PACKAGED_ID = { 100190, 100281, 100282 };
        
        public static int[] VOWEL2_PACKAGE_ID = { 100191, 100283 };
       
        public static int[] CONSONANT1_PACKAGE_ID = { 100192, 100284, 100285, 100286 };
       
        public static int[] CONSONANT2_PACKAGE_ID = { 100193, 100287, 100288 };

        /// <summary>
        /// Expression-bodied and not backed by the store, so this value cannot be changed through
        /// settings.
        /// </summary>
        public static string DailyUpdateTime => "12:00AM";
        #region Setting Constants

        #region APPLICATION

        /// <summary>
        /// These key fields are mutable statics, not constants: reassigning one points its property
        /// at a different stored entry, and the value saved under the old key is no longer read.
        /// </summary>
        public static string APPLICATION_CULTURE = "applicationCulture";
        public static DateTime LastGetPackagesDateTime
        {
            // The default DateTime.UtcNow is evaluated on each read, so until a value is first
            // set, every get returns the current time and two reads differ.
            get => AppSettings.GetValueOrDefault(nameof(LastGetPackagesDateTime), DateTime.UtcNow);
            set => AppSettings.AddOrUpdateValue(nameof(LastGetPackagesDateTime), value);
        }

        public static int ContentVersionNo
        {
            // Keyed by nameof, so renaming this property changes the stored key and an earlier
            // saved value is no longer found; the same holds for the other nameof keys.
            get => AppSettings.GetValueOrDefault(nameof(ContentVersionNo), 0);
            set => AppSettings.AddOrUpdateValue(nameof(ContentVersionNo), value);
        }

        public static string ApplicationCulture
        {
            // Empty string means no culture has been chosen yet.
            get => AppSettings.GetValueOrDefault(APPLICATION_CULTURE, string.Empty);
            set => AppSettings.AddOrUpdateValue(APPLICATION_CULTURE, value);
        }

        public static bool IsFirstLaunch {
            // Reads true until some caller stores false.
            get => AppSettings.GetValueOrDefault(nameof(IsFirstLaunch), true);
            set => AppSettings.AddOrUpdateValue(nameof(IsFirstLaunch), value);
        }

        public static bool IsVIP
        {
            // IS_VIP is declared further down, but static field initializers finish before any
            // property can run, so the key is set by the time this getter runs.
            get => AppSettings.GetValueOrDefault(IS_VIP, false);
            set => AppSettings.AddOrUpdateValue(IS_VIP, value);
        }
        public static string HAS_SHOWN_MAIN_TUTORIAL = "hasShownMainTutorial";

        public static bool HasShownMainTutorial {

            // Defaults to true when nothing has been stored.
            get => AppSettings.GetValueOrDefault(HAS_SHOWN_MAIN_TUTORIAL, true);
            set => AppSettings.AddOrUpdateValue(HAS_SHOWN_MAIN_TUTORIAL, value);
        }

        public static string IS_PLAY_FIRST_LAUNCH = "first_launch_play";
        public static bool IsPlayFirstLaunch
        {
            
            get => AppSettings.GetValueOrDefault(IS_PLAY_FIRST_LAUNCH, true);
            set => AppSettings.AddOrUpdateValue(IS_PLAY_FIRST_LAUNCH, value);
        }

        public static string IS_CHINESE_MARKET = "IS_CHINESE_MARKET";
        public static bool IsChineseMarket
        {
            get => AppSettings.GetValueOrDefault(IS_CHINESE_MARKET, false);
            set => AppSettings.AddOrUpdateValue(IS_CHINESE_MARKET, value);
        }

        public static string LAST_VERSION = "lastVersion";
        public static string LastVersion
        {
            // This literal is returned only while no version has been saved; once set, the stored
            // string wins.
            get => AppSettings.GetValueOrDefault(LAST_VERSION, "1.3.2(9)");
            set => AppSettings.AddOrUpdateValue(LAST_VERSION, value);
        }

        public static string IS_LOGGED_IN = "isLoggedIn";
        public static bool IsLoggedIn
        {
            get => AppSettings.GetValueOrDefault(IS_LOGGED_IN, false);
            set => AppSettings.AddOrUpdateValue(IS_LOGGED_IN, value);
        }

        public static string IS_ALLOW_BG_MUSIC = "allowBackgroundMusic";
        public static bool IsAllowPlayBgMusic {

            get => AppSettings.GetValueOrDefault(IS_ALLOW_BG_MUSIC, true);
            set => AppSettings.AddOrUpdateValue(IS_ALLOW_BG_MUSIC, value);
        }

        public static string IS_BG_MUSIC_ON = "backgroundMusicOn";
        public static bool IsBgMusicOn {

            get => AppSettings.GetValueOrDefault(IS_BG_MUSIC_ON, true);
            set => AppSettings.AddOrUpdateValue(IS_BG_MUSIC_ON, value);
        }

        public static string VOLUME_CONTROL = "volume_control";
        public static double BgMusicVolume {

            // Volume is a double, and 0.4 is returned until a value is stored.
            get => AppSettings.GetValueOrDefault(VOLUME_CONTROL, 0.4);
            set => AppSettings.AddOrUpdateValue(VOLUME_CONTROL, value);
        }

        public static string IS_VIP = "isVip";
        public static string IS_MOVE_TO_PROFILE = "is_move_to_profile";

        public static bool IsMoveToProfile {
            get => AppSettings.GetValueOrDefault(IS_MOVE_TO_PROFILE, false);
            set => AppSettings.AddOrUpdateValue(IS_MOVE_TO_PROFILE, value);
        }

        public static string IS_USER_TOTALSTAR_COUNT = "isUserTotalStarCount";

        public static string SELECTED_LEARNING_LANGUAGE_ID = "selectedLearningLanguageId";

        public static int SelectedLearningLanguageId {
            // Language id 1 is returned when no selection has been saved.
            get => AppSettings.GetValueOrDefault(SELECTED_LEARNING_LANGUAGE_ID, 1);
            set => AppSettings.AddOrUpdateValue(SELECTED_LEARNING_LANGUAGE_ID, value);
        }


        public static string USER_OPEN_APP_COUNT = "userOpenAppCount";

        public static int UserOpenAppCount {
            // Counters are plain read and write, so UserOpenAppCount++ makes two store calls, one
            // get and one set, and the increment is not atomic.
            get => AppSettings.GetValueOrDefault(USER_OPEN_APP_COUNT, 0);
            set => AppSettings.AddOrUpdateValue(USER_OPEN_APP_COUNT, value);
        }


        public static string IS_USER_COMPLETE_RATING = "isUserCompleteRating";

        public static bool IsUserCompleteRating {
            get => AppSettings.GetValueOrDefault(IS_USER_COMPLETE_RATING, false);
            set => AppSettings.AddOrUpdateValue(IS_USER_COMPLETE_RATING, value);
        }

        public static string SHOW_HOMEPAGE_TUTORIAL = "show_homepage_tutorial";


        public static bool ShowHomepageTutorial {
            get => AppSettings.GetValueOrDefault(SHOW_HOMEPAGE_TUTORIAL, false);
            set => AppSettings.AddOrUpdateValue(SHOW_HOMEPAGE_TUTORIAL, value);
        }

        public static string IS_USER_FIRST_LEARN = "isUserFirstLearn";

        public static bool IsUserFirstLearn {
            get => AppSettings.GetValueOrDefault(IS_USER_FIRST_LEARN, false);
            set => AppSettings.AddOrUpdateValue(IS_USER_FIRST_LEARN, value);
        }

        public static string USER_OPEN_MINIGAME_COUNT = "userOpenMiniGameCount";

        public static int UserOpenMiniGameCount {
            get => AppSettings.GetValueOrDefault(USER_OPEN_MINIGAME_COUNT, 0);
            set => AppSettings.AddOrUpdateValue(USER_OPEN_MINIGAME_COUNT, value);
        }

        public static string IS_SHOW_ACHIEVE_LEARN_RATING = "isShowAchieveLearnRating";

        public static bool IsShowAchieveLearnRating {
            get => AppSettings.GetValueOrDefault(IS_SHOW_ACHIEVE_LEARN_RATING, false);
            set => AppSettings.AddOrUpdateValue(IS_SHOW_ACHIEVE_LEARN_RATING, value);
        }

        public static string IS_SHOW_ACHIEVE_SPEAK_RATING = "isShowAchieveSpeakRating";

        public static bool IsShowAchieveSpeakRating {
            get => AppSettings.GetValueOrDefault(IS_SHOW_ACHIEVE_SPEAK_RATING, false);
            set => AppSettings.AddOrUpdateValue(IS_SHOW_ACHIEVE_SPEAK_RATING, value);
        }



        public static string IS_ALLOW_NOTIFICATION = "allowNotifications";

        public static bool IsAllowNotification {
            get => AppSettings.GetValueOrDefault(IS_ALLOW_NOTIFICATION, true);
            set => AppSettings.AddOrUpdateValue(IS_ALLOW_NOTIFICATION, value);
        }


        public static string FORCE_RELOAD_PACKAGES = "forceReloadPackages";

        public static bool ForceReloadPackages {
            // Defaults to false, so no forced reload happens unless a caller sets it.
            get => AppSettings.GetValueOrDefault(FORCE_RELOAD_PACKAGES, false);
            set => AppSettings.AddOrUpdateValue(FORCE_RELOAD_PACKAGES, value);
        }

        /// <summary>
        /// The store ids of the default packages, comma separated.
        /// </summary>
        public static string DefaultPackageStoreIds => string.Join(",", DEFAULT_PACKAGE_IDS);

        public static string CURRENT_PAGE_NAME = "currentPageName";

        public static string CurrentPageName {
            // Empty string when no page name has been stored.
            get => AppSettings.GetValueOrDefault(CURRENT_PAGE_NAME, string.Empty);
            set => AppSettings.AddOrUpdateValue(CURRENT_PAGE_NAME, value);
        }

        public static string BAGDES_LIST = "bagdesList";

        /// <summary>
        /// JSON array of the badge names the user has earned.
        /// </summary>
        public static string BagdesList {
            // The "[]" default lets a caller parse the value as a JSON array, which is empty
            // before any badge is saved.
            get => AppSettings.GetValueOrDefault(BAGDES_LIST, "[]");
            set => AppSettings.AddOrUpdateValue(BAGDES_LIST, value);
        }

        public static string IS_TOOLBAR_TOGGLED = "isToolbarToggled";

        /// <summary>
        /// Null until the toolbar has been toggled once.
        /// </summary>
        public static bool? IsToolbarToggled {
            get
            {
                // Stored as a string so that three states fit: an empty string stands for null,
                // and anything else is parsed as a bool.
                var value = AppSettings.GetValueOrDefault(IS_TOOLBAR_TOGGLED, string.Empty);
                // bool.Parse accepts "True" and "False" in any letter case, which is what the
                // setter writes; other non-empty text makes it throw.
                return string.IsNullOrEmpty(value) ? (bool?)null : bool.Parse(value);
            }
            // true is written as "True", false as "False", and null as an empty string, which the
            // getter turns back into null.
            set => AppSettings.AddOrUpdateValue(IS_TOOLBAR_TOGGLED, value?.ToString() ?? string.Empty);
        }

        /// <summary>
        /// Plain culture code strings, not stored in settings.
        /// </summary>
        public static string CultureLanguageEnglish = "en";
        public static string CultureLanguageMyanmar = "my";
        public static string CultureLanguageTaungyo = "tco";

        #endregion

        #endregion
    }
}
