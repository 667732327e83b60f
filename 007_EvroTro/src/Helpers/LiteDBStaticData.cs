/*
 * Provides the app's built-in catalog data as static members. It holds three API-shaped responses
 * parsed from embedded JSON constants, fixed lists of lesson levels, game levels and IPA/pinyin
 * sub-levels for two language ids, a large video catalog, and a method that builds the minigame
 * list. The fields are filled once, top to bottom, the first time any member of the class is
 * touched; after that every caller reads and shares those same objects. MinigameList works
 * differently: it reads Settings and AppConstants on each call and returns a new list. Its URLs
 * therefore reflect the language, culture and version in force when it is called, not when the
 * class was first loaded.
 */
using EvroTro.Core;
using EvroTro.Enums;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using EvroTro.Services.Auth.Models;
using PackagesCreator = EvroTro.Services.Network.Models.PackagesCreator;
using PackageWord = EvroTro.Services.Network.Models.PackageWord;

namespace EvroTro.Helpers
{
    /// <summary>
    /// The class holds only static members, so its data lives in the type itself and no instance is
    /// needed. The first access to any member runs every static field initializer below in textual
    /// order, including the three JSON parses and the construction of every list. If one of those
    /// steps throws, for example because a JSON constant is malformed, the runtime reports a
    /// TypeInitializationException. The type then stays unusable afterward, so even the unrelated
    /// level and video lists can no longer be reached. Keep initializers free of anything that can
    /// fail at startup.
    /// </summary>
    public class LiteDBStaticData
    {
        /// <summary>
        /// Copies the embedded package JSON into a private static string for the initializer of
        /// PackageApiStatic below. The three string fields must stay declared above the fields that
        /// parse them, because static initializers run in declaration order. If they were moved
        /// below, the parse would run while these strings still hold their default null. Nothing in
        /// this class reassigns them after initialization.
        /// </summary>
        private static string mstrPackageApiStatic = JsonConstants.PackageApiStatic;
        /// <summary>
        /// Source text for CreatorsApiStatic. It is read exactly once, during type initialization,
        /// so changing this field later would not refresh the parsed creators list. The same
        /// ordering rule as the package string applies: it must precede the field that consumes it.
        /// </summary>
        private static string mstrCreatorsApiStatic = JsonConstants.CreatorsApiStatic;
        /// <summary>
        /// Source text for WordsApiStatic, consumed once by that field's initializer further down.
        /// Like the two fields above, it exists only as input to a one-time parse. Its value
        /// matters only at the moment the class is first loaded.
        /// </summary>
        private static string mstrWordsApiStatic = JsonConstants.WordsApiStatic;
        /// <summary>
        /// Parses the package JSON once into an EvroTroApiResponse wrapping a Store. The result is
        /// a public, writable static field, so every reader gets the same instance. Any change a
        /// caller makes to the Store's contents, or a reassignment of the field, is seen by every
        /// later reader for the rest of the run. With Json.NET's default settings, properties
        /// absent from the JSON keep their default values rather than causing an error. A JSON text
        /// of literal null yields a null field.
        /// </summary>
        public static EvroTroApiResponse<Store> PackageApiStatic = JsonConvert.DeserializeObject<EvroTroApiResponse<Store>>(mstrPackageApiStatic);
        /// <summary>
        /// Parses the creators JSON into a sequence of PackagesCreator; the using alias at the top
        /// fixes which PackagesCreator type this means. Json.NET materializes an
        /// IEnumerable&lt;T&gt; target as a concrete List&lt;T&gt;. Enumerating the result
        /// repeatedly therefore walks the same stored objects and does not parse again. The parse
        /// runs during type initialization, so bad creator JSON breaks access to every member of
        /// this class, not just this field.
        /// </summary>
        public static EvroTroApiResponse<IEnumerable<PackagesCreator>> CreatorsApiStatic = JsonConvert.DeserializeObject<EvroTroApiResponse<IEnumerable<PackagesCreator>>>(mstrCreatorsApiStatic);
        /// <summary>
        /// Parses the words JSON into a sequence of PackageWord, again resolved through the alias
        /// at the top. The three parsed fields are independent of each other, but they share one
        /// type initializer. If any one of the three fails, none of them, and none of the lists
        /// below, become available.
        /// </summary>
        public static EvroTroApiResponse<IEnumerable<PackageWord>> WordsApiStatic = JsonConvert.DeserializeObject<EvroTroApiResponse<IEnumerable<PackageWord>>>(mstrWordsApiStatic);

        /// <summary>
        /// Lesson level cards for LanguageId 1 and LanguageId 3, four entries each. Level numbers
        /// repeat across languages, so only the pair of Level and LanguageId identifies an entry.
        /// For example, Level 2 with LanguageId 3 selects the seventh element, while Level 2 alone
        /// matches two entries. Within each language the entries run in the order 1, 100, 2, 3.
        /// Level 100 is the isIPA entry and sits second despite its number, so sorting by Level
        /// would move it to the end.
        /// </summary>
        public static List<LanguageLevel> LanguageLevelsList = new List<LanguageLevel>
        {
            new LanguageLevel
            {
                // Every entry in this list sets PackageVip false, isActive true and
                // isActiveForSpeakChallenge true. Titles are partly literal English text and
                // partly AppResources values, used for the level-3 titles. Those values and the
                // images are read once, when the class initializes, so these objects keep whatever
                // AppResources returned at that moment. LanguageId 1 entries take their image
                // straight from AppResources, while LanguageId 3 entries first pass it through
                // Common.ImageSourceForChinaVersion.
                Level = 1, LevelTitle = "START", LevelSubTitle = "Letters & Basic Words", LevelDesc = "Letters and word intro - A,b,Cat,Dog...", LevelImg = AppResources.img_package_level_1, PackageVip = false, LanguageId=1, isActive = true,isActiveForSpeakChallenge=true
            },
            new LanguageLevel
            {
               Level = 100, LevelTitle = "PHONICS & IPA\n(Letter & Word Sounds)", LevelSubTitle = "PHONICS & IPA\n(Letter & Word Sounds)", LevelDesc = "PHONICS & IPA\n(Letter & Word Sounds)", LevelImg = AppResources.img_package_ipa_level, PackageVip = false, LanguageId=1, isIPA=true, isActive = true, isActiveForSpeakChallenge = true
            },
            new LanguageLevel
            {
                Level = 2, LevelTitle = "BASIC", LevelSubTitle = "Letters & Basic Words", LevelDesc = "Basic vocabulary words such as farm animals, fruits, colors etc...", LevelImg = AppResources.img_package_level_2, PackageVip = false, LanguageId=1, isActive = true, isActiveForSpeakChallenge = true
            },
            new LanguageLevel
            {
                Level = 3, LevelTitle = AppResources.SetEnglish3Title, LevelSubTitle = "Letters & Basic Words", LevelDesc = "Basic vocabulary words such as farm animals, fruits, colors etc...", LevelImg = AppResources.img_package_level_3, PackageVip = false, LanguageId=1, isActive = true, isActiveForSpeakChallenge = true
            },
            new LanguageLevel
            {
                Level = 1, LevelTitle = "START", LevelSubTitle = "Letters & Basic Words", LevelDesc = "Letters and word intros - 啊,哦,车,狗...", LevelImg = Common.ImageSourceForChinaVersion(AppResources.img_chinese_package_level_1), PackageVip = false, LanguageId=3, isActive = true, isActiveForSpeakChallenge = true
            },
            new LanguageLevel
            {
              Level = 100, LevelTitle = "PINYIN", LevelSubTitle = "PINYIN", LevelDesc = "PINYIN", LevelImg = Common.ImageSourceForChinaVersion(AppResources.img_chinese_pinyin_level), PackageVip = false, LanguageId=3, isIPA = true, isActive = true, isActiveForSpeakChallenge = true
            },
            new LanguageLevel
            {
                Level = 2, LevelTitle = "BASIC", LevelSubTitle = "Letters & Basic Words", LevelDesc = "Basic vocabulary words such as farm animals, fruits, colors etc...", LevelImg = Common.ImageSourceForChinaVersion(AppResources.img_chinese_package_level_2), PackageVip = false, LanguageId=3, isActive = true, isActiveForSpeakChallenge = true
            },
            new LanguageLevel
            {
                Level = 3, LevelTitle = AppResources.SetChinese3Title, LevelSubTitle = "Letters & Basic Words", LevelDesc = "Advanced words in subjects such as nature, weather, emotion etc...", LevelImg = Common.ImageSourceForChinaVersion(AppResources.img_chinese_package_level_3), PackageVip = false, LanguageId=3, isActive = true, isActiveForSpeakChallenge = true
            }
        };

        /// <summary>
        /// Level cards for the games section, built as a separate list instance from
        /// LanguageLevelsList, so editing an element of one never changes the other. It uses the
        /// same LanguageIds and the same Level numbers in the same 1, 100, 2, 3 order per language.
        /// Each pair of Level and LanguageId again appears exactly once. Level 100 carries isIPA
        /// true, and every entry uses games-specific images.
        /// </summary>
        public static List<LanguageLevel> GamesLevelsList = new List<LanguageLevel>
        {
            //GAMES
            new LanguageLevel
            {
                // Unlike the lesson list, entries here never set isActiveForSpeakChallenge, so it
                // keeps whatever value LanguageLevel gives it by default. As in the lesson list,
                // LanguageId 3 images go through Common.ImageSourceForChinaVersion, and the
                // level-3 titles come from AppResources when the class initializes. Level 100 here
                // keeps "Letters & Basic Words" as its subtitle, unlike its counterpart in the
                // lesson list.
                Level = 1, LevelTitle = "START", LevelSubTitle = "Letters & Basic Words", LevelDesc = "Letters and word intro - A,b,Cat,Dog...", LevelImg = AppResources.img_games_level_1, PackageVip = false, LanguageId=1, isActive = true
            },
            new LanguageLevel
            {
                Level = 100, LevelTitle = "PHONICS & IPA\n(Letter & Word Sounds)", LevelSubTitle = "Letters & Basic Words", LevelDesc = "Letters and word intro - A,b,Cat,Dog...", LevelImg = AppResources.img_games_package_ipa_level, PackageVip = false, LanguageId=1, isActive = true, isIPA=true
            },
            new LanguageLevel
            {
                Level = 2, LevelTitle = "BASIC", LevelSubTitle = "Letters & Basic Words", LevelDesc = "Basic vocabulary words such as farm animals, fruits, colors etc...", LevelImg = AppResources.img_games_level_2, PackageVip = false, LanguageId=1, isActive = true
            },
            new LanguageLevel
            {
                Level = 3, LevelTitle = AppResources.SetEnglish3Title, LevelSubTitle = "Letters & Basic Words", LevelDesc = "Advanced words in subjects such as nature, weather, emotion etc...", LevelImg = AppResources.img_games_level_3, PackageVip = false, LanguageId=1, isActive = true
            },
            new LanguageLevel
            {
                Level = 1, LevelTitle = "START", LevelSubTitle = "Letters & Basic Words", LevelDesc = "Letters and word intros - 啊,哦,车,狗...", LevelImg = Common.ImageSourceForChinaVersion(AppResources.img_games_chinese_level_1), PackageVip = false, LanguageId=3, isActive = true
            },
            new LanguageLevel
            {
                Level = 100, LevelTitle = "PINYIN", LevelSubTitle = "Letters & Basic Words", LevelDesc = "Letters and word intros - 啊,哦,车,狗...", LevelImg = Common.ImageSourceForChinaVersion(AppResources.img_games_chinese_pinyin_level), PackageVip = false, LanguageId=3, isActive = true, isIPA = true
            },
            new LanguageLevel
            {
                Level = 2, LevelTitle = "BASIC", LevelSubTitle = "Letters & Basic Words", LevelDesc = "Basic vocabulary words such as farm animals, fruits, colors etc...", LevelImg = Common.ImageSourceForChinaVersion(AppResources.img_games_chinese_level_2), PackageVip = false, LanguageId=3, isActive = true
            },
            new LanguageLevel
            {
                Level = 3, LevelTitle = AppResources.SetChinese3Title, LevelSubTitle = "Letters & Basic Words", LevelDesc = "Basic vocabulary words such as farm animals, fruits, colors etc...", LevelImg = Common.ImageSourceForChinaVersion(AppResources.img_games_chinese_level_3), PackageVip = false, LanguageId=3, isActive = true
            }
        };

        /// <summary>
        /// Sub-levels inside the IPA and pinyin track; every entry has isIPA true. LanguageId 1 has
        /// three entries numbered 100, 200 and 201. LanguageId 3 has two, numbered 100 and 101. The
        /// numbering is not contiguous and reuses 100, the number the other two lists give their
        /// isIPA card. A lookup here must therefore match both Level and LanguageId. It must also
        /// come from this list and not the others: Level 100 with LanguageId 1 is the intro
        /// sub-level here, but the phonics card in LanguageLevelsList.
        /// </summary>
        public static List<LanguageLevel> LanguageLevelsIPAList = new List<LanguageLevel>
        {
            new LanguageLevel
            {
              // In each entry the title, subtitle and description hold identical literal text,
              // which is not looked up through AppResources. Only the image differs per entry.
              // Both LanguageId 3 images are passed through Common.ImageSourceForChinaVersion, as
              // in the other level lists. All five entries set PackageVip false, isActive true and
              // isActiveForSpeakChallenge true.
              Level = 100, LevelTitle = "INTRO", LevelSubTitle ="INTRO", LevelDesc = "INTRO", LevelImg = AppResources.img_ipa, PackageVip = false, LanguageId=1, isIPA=true, isActive = true, isActiveForSpeakChallenge = true
            },
            new LanguageLevel
            {
              Level = 200, LevelTitle = "VOWELS", LevelSubTitle ="VOWELS", LevelDesc = "VOWELS", LevelImg = AppResources.img_package_ipa_level_1, PackageVip = false, LanguageId=1, isIPA=true, isActive = true, isActiveForSpeakChallenge = true
            },
            new LanguageLevel
            {
              Level = 201, LevelTitle = "CONSONANTS", LevelSubTitle ="CONSONANTS", LevelDesc = "CONSONANTS", LevelImg = AppResources.img_package_ipa_level_2, PackageVip = false, LanguageId=1, isIPA=true, isActive = true, isActiveForSpeakChallenge = true
            },

            new LanguageLevel
            {
              Level = 100, LevelTitle = "INTRO", LevelSubTitle ="INTRO", LevelDesc = "INTRO", LevelImg = Common.ImageSourceForChinaVersion(AppResources.img_package_pinyin_level_1), PackageVip = false, LanguageId=3, isIPA=true, isActive = true, isActiveForSpeakChallenge = true
            },
            new LanguageLevel
            {
              Level = 101, LevelTitle = "FINAL", LevelSubTitle ="FINAL", LevelDesc = "FINAL", LevelImg = Common.ImageSourceForChinaVersion(AppResources.img_package_pinyin_level_2), PackageVip = false, LanguageId=3, isIPA=true, isActive = true, isActiveForSpeakChallenge = true
            }
        };

        /// <summary>
        /// The video catalog falls into four runs: LanguageId english from Youtube, LanguageId
        /// chinese from Youtube, english from Bilibili, and chinese from Bilibili (plus one Youku
        /// entry). The first two runs have ForChinaUseOnly false and the last two true. Sequence is
        /// not a key and has gaps: the Chinese Youtube run uses 40 twice, and the Chinese Bilibili
        /// and Youku entries both use 7. VideoID repeats too. Four Chinese Youtube entries are
        /// isActive false. BilibiliCid is set only on some entries. Most thumbnails are local icon
        /// names, but a few start from AppConstants.ApiVideoImageBaseUrl.
        /// </summary>
        public static List<VideoLibrary> VideoLibraryList = new List<VideoLibrary>
        {
            new VideoLibrary{Title = "How to battle", VideoID="AbB665gIyOA", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.EvroTro, Source=EnumVideoLibrarySource.Youtube, Sequence=2, isActive=true },
            new VideoLibrary{Title = "Battlepass Rule", VideoID="GLpVLt8l8Co", Thumbnail="ic_video_thumb_evrotro_intro", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.EvroTro, Source=EnumVideoLibrarySource.Youtube, Sequence=3, isActive=true },
            new VideoLibrary{Title = "TOPSPEAKER: Alex", VideoID="Mug_QUoNZKE", Thumbnail="ic_video_thumb_topspeaker_alex", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Youtube, Sequence=4, isActive=true },
            new VideoLibrary{Title = "TOPSPEAKER: Ben", VideoID="eUsyJ6844iA", Thumbnail="ic_video_thumb_topspeaker_ben", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=5, isActive=true },
            new VideoLibrary{Title = "TOPSPEAKER: Omar", VideoID="8iYm_-FxIAc", Thumbnail="ic_video_thumb_topspeaker_omar", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Youtube, Sequence=1, isActive=true },
            new VideoLibrary{Title = "TOPSPEAKER: Dana", VideoID="zoh2AF2Vp6w", Thumbnail="ic_video_thumb_topspeaker_dana", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=6, isActive=true },
            new VideoLibrary{Title = "TOPSPEAKER: Eli", VideoID="B51AhWJxI_4", Thumbnail="ic_video_thumb_topspeaker_eli", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=7, isActive=true },
            new VideoLibrary{Title = "TOPSPEAKER: Fay", VideoID="0WJWraprSvU", Thumbnail="ic_video_thumb_topspeaker_fay", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=8, isActive=true },
            new VideoLibrary{Title = "TOPSPEAKER: Gus", VideoID="UKBaCD5D_0w", Thumbnail="ic_video_thumb_topspeaker_gus", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=9, isActive=true },
            new VideoLibrary{Title = "TOPSPEAKER: Hana", VideoID="NDDCbgFSSV8", Thumbnail="ic_video_thumb_topspeaker_hana", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=10, isActive=true },
            new VideoLibrary{Title = "TOPSPEAKER: Ivy", VideoID="nIcqcqjUKvw", Thumbnail="ic_video_thumb_topspeaker_ivy", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=11, isActive=true },
            new VideoLibrary{Title = "Sing a Song With Me", VideoID="WZjLx5yMYBo", Thumbnail="ic_video_thumb_emotions", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=12, isActive=true },
            new VideoLibrary{Title = "Sleepy Time Dreams", VideoID="Sre2NbcQNeE", Thumbnail="ic_video_thumb_bedroom", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=13, isActive=true },
            new VideoLibrary{Title = "Jump Like A Cricket", VideoID="VqdtqQP3fjg", Thumbnail="ic_video_thumb_insects", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=14, isActive=true },
            new VideoLibrary{Title = "Fly Like A Bee", VideoID="aKsWfYuVCTM", Thumbnail="ic_video_thumb_insects", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=15, isActive=true },
            new VideoLibrary{Title = "Slither Into This", VideoID="mZ5Yt8nDeT4", Thumbnail="ic_video_thumb_ocean_animals", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=16, isActive=true },
            new VideoLibrary{Title = "Roll With It", VideoID="9dYghvTls4c", Thumbnail="ic_video_thumb_dinosaurs", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=17, isActive=true },
            new VideoLibrary{Title = "Lets Have Fun", VideoID="A2AIBNfwTJg", Thumbnail="ic_video_thumb_outside_animals", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.DailyLife, Source=EnumVideoLibrarySource.Youtube, Sequence=18, isActive=true },
            new VideoLibrary{Title = "Dress Up Fairy", VideoID="t6h1EEf8SlE", Thumbnail="ic_video_thumb_clothes", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.DailyLife, Source=EnumVideoLibrarySource.Youtube, Sequence=19, isActive=true },
            new VideoLibrary{Title = "Lets Get Ready For School", VideoID="n0ChaQGCCCI", Thumbnail="ic_video_thumb_morning_routine", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.DailyLife, Source=EnumVideoLibrarySource.Youtube, Sequence=20, isActive=true },
            new VideoLibrary{Title = "Spin This Beyblade", VideoID="qTJ-ETb2zPo", Thumbnail="ic_video_thumb_toys", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.DailyLife, Source=EnumVideoLibrarySource.Youtube, Sequence=21, isActive=true },
            new VideoLibrary{Title = "The Police Are Coming", VideoID="dqXn6LYmU3U", Thumbnail="ic_video_thumb_community", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.DailyLife, Source=EnumVideoLibrarySource.Youtube, Sequence=22, isActive=true },
            new VideoLibrary{Title = "Clean Up Mom", VideoID="x-yB6FRMok4", Thumbnail="ic_video_thumb_home_electronics", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Youtube, Sequence=23, isActive=true },
            new VideoLibrary{Title = "Grocery Store", VideoID="fP0iZSlIK_4", Thumbnail="ic_video_thumb_supermarket", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.EvroTro, Source=EnumVideoLibrarySource.Youtube, Sequence=24, isActive=true },
            new VideoLibrary{Title = "Super Toy World", VideoID="_mP_n8PMLJU", Thumbnail="ic_video_thumb_toy_shop", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Youtube, Sequence=25, isActive=true },
            new VideoLibrary{Title = "Bad Musical Duet Crime", VideoID="NZ2B6x4nhU4", Thumbnail="ic_video_thumb_instruments", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Youtube, Sequence=26, isActive=true },
            new VideoLibrary{Title = "Come On We Sync", VideoID="3zeOYfKtH6Y", Thumbnail="ic_video_thumb_choir", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Youtube, Sequence=27, isActive=true },
            new VideoLibrary{Title = "Food Fight", VideoID="-3RBp1ky7sg", Thumbnail="ic_video_thumb_foods", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Youtube, Sequence=28, isActive=true },
            new VideoLibrary{Title = "Lets Have A Booty Call", VideoID="h2uO0j41GkM", Thumbnail="ic_video_thumb_body_parts", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=29, isActive=true },
            new VideoLibrary{Title = "House Construction Time", VideoID="yIx0RiuQkbk", Thumbnail="ic_video_thumb_house", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=30, isActive=true },
            new VideoLibrary{Title = "What Day Is It Anyway?", VideoID="aq1D37uS0lw", Thumbnail="ic_video_thumb_the_days", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=31, isActive=true },
            new VideoLibrary{Title = "Timeless", VideoID="xiR5ZKSnomU", Thumbnail="ic_video_thumb_the_clock", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=32, isActive=true },
            new VideoLibrary{Title = "Its Flower Season", VideoID="TaOA-eHtcz8", Thumbnail="ic_video_thumb_flower_in_spring", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=33, isActive=true },
            new VideoLibrary{Title = "Tasty Summer", VideoID="6_eIR0iaLaI", Thumbnail="ic_video_thumb_yummy_in_summer", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=34, isActive=true },
            new VideoLibrary{Title = "Let It Snow", VideoID="_ShgJPIKACw", Thumbnail="ic_video_thumb_let_it_snow", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=35, isActive=true },
            new VideoLibrary{Title = "Where Is The Ball?", VideoID="FxEWdqTZH-A", Thumbnail="ic_video_thumb_where_is_the_ball", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=36, isActive=true },
            new VideoLibrary{Title = "Im Watching You From Behind", VideoID="_rl9Rd_xPTU", Thumbnail="ic_video_thumb_im_watching_you_from_behind", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=37, isActive=true },
            new VideoLibrary{Title = "Its Inside and Outside", VideoID="jWX0aGqLDfE", Thumbnail="ic_video_thumb_its_inside_and_outside", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=38, isActive=true },
            new VideoLibrary{Title = "Pass The Music", VideoID="SC0TNBkF1F8", Thumbnail="ic_video_thumb_pass_the_music", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=39, isActive=true },
            new VideoLibrary{Title = "Its So Tight", VideoID="R7X8onY_Ea8", Thumbnail="ic_video_thumb_its_so_tight", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=40, isActive=true },
            new VideoLibrary{Title = "Whos Shaking", VideoID="XYqxpDalo-w", Thumbnail="ic_video_thumb_whos_shaking", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=41, isActive=true },
            new VideoLibrary{Title = "Packed Up And Ready To Go", VideoID="xzPN1sbu5Ek", Thumbnail="ic_video_thumb_packed_up_and_ready_to_go", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=42, isActive=true },
            new VideoLibrary{Title = "Can You Do This", VideoID="tTWLfyYsDSY", Thumbnail="ic_video_thumb_can_you_do_this", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=43, isActive=true },
            new VideoLibrary{Title = "Whats Belly Buttons For?", VideoID="W9fmS8FtFxI", Thumbnail="ic_video_thumb_whats_belly_button_for", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=44, isActive=true },
            new VideoLibrary{Title = "Tic Tac Toe", VideoID="DYMtq34QsFE", Thumbnail="ic_video_thumb_tic_tac_toe", ForChinaUseOnly = false, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Vocabulary, Source=EnumVideoLibrarySource.Youtube, Sequence=45, isActive=true },

            new VideoLibrary{Title = "如何做武士", VideoID="6Oo1HZ2TMTA", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Youtube, Sequence=2, isActive=true },
            new VideoLibrary{Title = "EvroTro介绍", VideoID="6Oo1HZ2TMTA", Thumbnail="ic_video_thumb_evrotro_intro", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Youtube, Sequence=4, isActive=true },
            new VideoLibrary{Title = "顶尖武士：Jules", VideoID="FYK3U2a6JDE", Thumbnail="ic_video_thumb_topspeaker_jules", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Youtube, Sequence=3, isActive=true },
            new VideoLibrary{Title = "顶尖武士：Kai林", VideoID="FYK3U2a6JDE", Thumbnail="ic_video_thumb_topspeaker_leo", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Chinese, Source=EnumVideoLibrarySource.Youtube, Sequence=1, isActive=true },
            new VideoLibrary{Title = "顶尖武士：Nate", VideoID="FYK3U2a6JDE", Thumbnail="ic_video_thumb_topspeaker_nate", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Youtube, Sequence=5, isActive=true },
            new VideoLibrary{Title = "顶尖武士：Kai林", VideoID="FYK3U2a6JDE", Thumbnail="ic_video_thumb_topspeaker_kai", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Youtube, Sequence=6, isActive=true },
            new VideoLibrary{Title = "顶尖武士：Stormrider", VideoID="FYK3U2a6JDE", Thumbnail="ic_video_thumb_topspeaker_stormrider", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Youtube, Sequence=7, isActive=true },
            new VideoLibrary{Title = "顶尖武士：Jules", VideoID="FYK3U2a6JDE", Thumbnail="ic_video_thumb_topspeaker_jules_s", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Chinese, Source=EnumVideoLibrarySource.Youtube, Sequence=8, isActive=true },
            new VideoLibrary{Title = "顶尖武士：Jules", VideoID="FYK3U2a6JDE", Thumbnail="ic_video_thumb_topspeaker_jules2", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Youtube, Sequence=9, isActive=true },
            new VideoLibrary{Title = "顶尖武士：ZipZap", VideoID="FYK3U2a6JDE", Thumbnail="ic_video_thumb_topspeaker_zipzap", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=10, isActive=true },
            new VideoLibrary{Title = "顶尖武士：Orbit", VideoID="FYK3U2a6JDE", Thumbnail="ic_video_thumb_topspeaker_orbit", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=11, isActive=true },
            new VideoLibrary{Title = "顶级口语展示：Jules", VideoID="CSYk7_02pfE", Thumbnail="ic_video_thumb_topspeaker_jules_s_2", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=12, isActive=false },
            new VideoLibrary{Title = "顶级口语展示：旅游区", VideoID="wkccj3zav_c", Thumbnail="ic_video_thumb_topspeaker_travel_azone", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=13, isActive=false },
            new VideoLibrary{Title = "顶级口语展示：交友区", VideoID="B7ZO87u9bm8", Thumbnail="ic_video_thumb_topspeaker_community_azone", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=14, isActive=false },
            new VideoLibrary{Title = "顶级口语展示：小鹿", VideoID="CSYk7_02pfE", Thumbnail="ic_video_thumb_topspeaker_husbandwife_azone", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=15, isActive=true },
            new VideoLibrary{Title = "顶级口语展示：海底区", VideoID="lu7KXjv9PV4", Thumbnail="ic_video_thumb_topspeaker_ocean_azone", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=16, isActive=false },
            new VideoLibrary{Title = "顶级口语展示：听音乐", VideoID="8P47JjBx2PY", Thumbnail="ic_video_thumb_topspeaker_music_1", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=17, isActive=true },
            new VideoLibrary{Title = "顶级口语展示：乌克兰之声", VideoID="OT43Dh6U6T4", Thumbnail="ic_video_thumb_topspeaker_choir", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=18, isActive=true },
            new VideoLibrary{Title = "顶级口语展示：食物之战", VideoID="ignAAssvLUk", Thumbnail="ic_video_thumb_topspeaker_food", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youtube, Sequence=19, isActive=true },
            new VideoLibrary{Title = "顶级口语展示：乌克兰之声", VideoID="OT43Dh6U6T4", Thumbnail="ic_video_thumb_topspeaker_body_parts", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Song, Source=EnumVideoLibrarySource.Youtube, Sequence=22, isActive=true },
            new VideoLibrary{Title = "顶级口语展示：房子", VideoID="7gPkxhqfELE", Thumbnail="ic_video_thumb_topspeaker_house", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Song, Source=EnumVideoLibrarySource.Youtube, Sequence=23, isActive=true },
            new VideoLibrary{Title = "顶级口语展示：小鹿", VideoID="CSYk7_02pfE", Thumbnail="ic_video_thumb_topspeaker_husbandwife", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=24, isActive=true },
            new VideoLibrary{Title = "Kids Chinese L1 : Mandarin Chinese alphabet letter \"啊\"", VideoID="HWSDpe-2yQ0", Thumbnail="ic_video_thumb_intro_2", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Youtube, Sequence=25, isActive=true },
            new VideoLibrary{Title = "Kids Chinese L1 : English alphabet sound \"哦\"", VideoID="OJ7YFXem9w0", Thumbnail="ic_video_thumb_intro_2", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Youtube, Sequence=26, isActive=true },
            new VideoLibrary{Title = "大象和拉丁基 BBC Kids TV", VideoID="IdQT5zCIJ8w", Thumbnail="ic_video_thumb_animals", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Youtube, Sequence=27, isActive=true },
            new VideoLibrary{Title = "水果描述短歌 龙的卡顿", VideoID="8Q-EfGJ8HXU", Thumbnail="ic_video_thumb_fruits", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Youtube, Sequence=28, isActive=true },
            new VideoLibrary{Title = "探索动物世界 小萌学霸", VideoID="8Q-EfGJ8HXU", Thumbnail="ic_video_thumb_outside_animals", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=29, isActive=true },
            new VideoLibrary{Title = "宠物乐园 BBC Kids TV", VideoID="8Q-EfGJ8HXU", Thumbnail="ic_video_thumb_foods", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=30, isActive=true },
            new VideoLibrary{Title = "识物学数数唱中文歌 Pebble空", VideoID="8Q-EfGJ8HXU", Thumbnail="ic_video_thumb_colours", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Song, Source=EnumVideoLibrarySource.Youtube, Sequence=31, isActive=true },
            new VideoLibrary{Title = "房子里的单词", VideoID="8Q-EfGJ8HXU", Thumbnail="ic_video_thumb_house", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Song, Source=EnumVideoLibrarySource.Youtube, Sequence=32, isActive=true },
            new VideoLibrary{Title = "厨房里的单词", VideoID="8Q-EfGJ8HXU", Thumbnail="ic_video_thumb_foods", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Song, Source=EnumVideoLibrarySource.Youtube, Sequence=33, isActive=true },
            new VideoLibrary{Title = "人体的部位", VideoID="8Q-EfGJ8HXU", Thumbnail="ic_video_thumb_body_parts", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Song, Source=EnumVideoLibrarySource.Youtube, Sequence=34, isActive=true },
            new VideoLibrary{Title = "数字和颜色 芝麻课堂", VideoID="bwntBkpWFcs", Thumbnail="ic_video_thumb_instruments", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Song, Source=EnumVideoLibrarySource.Youtube, Sequence=35, isActive=true },
            new VideoLibrary{Title = "数字练习 白色", VideoID="AChry0PpKPo", Thumbnail="ic_video_thumb_community", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Song, Source=EnumVideoLibrarySource.Youtube, Sequence=36, isActive=true },
            new VideoLibrary{Title = "方向学会了吗 芝麻课堂", VideoID="AChry0PpKPo", Thumbnail="ic_video_thumb_toy_shop", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Song, Source=EnumVideoLibrarySource.Youtube, Sequence=37, isActive=true },
            new VideoLibrary{Title = "形状的认知 芝麻课堂", VideoID="AChry0PpKPo", Thumbnail="ic_video_thumb_shapes", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Song, Source=EnumVideoLibrarySource.Youtube, Sequence=38, isActive=true },
            new VideoLibrary{Title = "The time of day 点啊", VideoID="0FP0-UljIWQ?list=PLwSpbrFCef74NYkbZLIc6RTlFuXxMKdI1&index=1", Thumbnail="ic_video_thumb_the_days", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=39, isActive=true },
            new VideoLibrary{Title = "一周七天 小萌学霸", VideoID="8Q-EfGJ8HXU", Thumbnail="ic_video_thumb_morning_routine", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=40, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=40, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Numbers, Source=EnumVideoLibrarySource.Youtube, Sequence=41, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Chinese, Source=EnumVideoLibrarySource.Youtube, Sequence=42, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Chinese, Source=EnumVideoLibrarySource.Youtube, Sequence=43, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Chinese, Source=EnumVideoLibrarySource.Youtube, Sequence=44, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Chinese, Source=EnumVideoLibrarySource.Youtube, Sequence=45, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Chinese, Source=EnumVideoLibrarySource.Youtube, Sequence=46, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Chinese, Source=EnumVideoLibrarySource.Youtube, Sequence=47, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Youtube, Sequence=48, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Youtube, Sequence=49, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Youtube, Sequence=50, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = false, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Youtube, Sequence=51, isActive=true },

            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18620209", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=1, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18574520", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=2, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18620209", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=3, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18589863", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=4, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18593451", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=5, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18593452", Thumbnail="ic_video_thumb_intro_1", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Bilibili, Sequence=6, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18679201", Thumbnail="ic_video_thumb_animals", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Bilibili, Sequence=7, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18679327", Thumbnail="ic_video_thumb_outside_animals", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Bilibili, Sequence=8, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18684472", Thumbnail="ic_video_thumb_dinosaurs", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Bilibili, Sequence=9, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18685671", Thumbnail="ic_video_thumb_ocean_animals", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Bilibili, Sequence=10, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18686505", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=11, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18693990", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=12, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18698241", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=13, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18725941", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=14, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18740733", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=15, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18740970", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=16, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18814767", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=17, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18814420", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=18, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18814446", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=19, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18815751", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=20, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18875398", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=21, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18879189", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=22, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18895230", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=23, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18897619", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=24, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18900326", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=25, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18900707", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=26, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18902283", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=27, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18902356", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=28, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18902380", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=29, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18902516", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=30, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18903219", Thumbnail="ic_video_thumb_battle_tutorial", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Testimonials, Source=EnumVideoLibrarySource.Bilibili, Sequence=31, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = string.Empty, Thumbnail="ic_video_thumb_bedroom", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=32, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", BilibiliCid = "18619777", Thumbnail="ic_video_thumb_its_so_tight", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=34, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", Thumbnail="ic_video_thumb_its_inside_and_outside", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=35, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", Thumbnail="ic_video_thumb_pass_the_music", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=36, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", Thumbnail="ic_video_thumb_tic_tac_toe", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=37, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", Thumbnail="ic_video_thumb_can_you_do_this", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=38, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", Thumbnail="ic_video_thumb_whos_shaking", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=39, isActive=true },
            new VideoLibrary{Title = "Demo of Bilibli Content", VideoID="CP_YRoXvoy8?list=PLwSpbrFCef76JcTOEmz3_P_-TPN6bYaav&index=3", Thumbnail="ic_video_thumb_whats_belly_button_for", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=40, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=41, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=42, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=43, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=44, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=45, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=46, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=47, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=48, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=49, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=50, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.english, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=51, isActive=true },

            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Bilibili, Sequence=7, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Bilibili, Sequence=4, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Bilibili, Sequence=5, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Bilibili, Sequence=6, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Bilibili, Sequence=1, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Tutorials, Source=EnumVideoLibrarySource.Bilibili, Sequence=2, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Youku, Sequence=7, isActive=true },
            new VideoLibrary{Title = "", VideoID="", BilibiliCid = "", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=9, isActive=true },
            new VideoLibrary{Title = "", VideoID="", BilibiliCid = "", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=10, isActive=true },
            new VideoLibrary{Title = "顶级口语展示：旅游区", VideoID="", BilibiliCid = string.Empty, Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=11, isActive=true },
            new VideoLibrary{Title = "", VideoID="", BilibiliCid = "", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=12, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=13, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=14, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=15, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=16, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=17, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=18, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Highlights, Source=EnumVideoLibrarySource.Bilibili, Sequence=19, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=20, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=21, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=22, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=23, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=24, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=25, isActive=true },
            new VideoLibrary{Title = "", VideoID="", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Music, Source=EnumVideoLibrarySource.Bilibili, Sequence=26, isActive=true },
            new VideoLibrary{Title = "", VideoID="", BilibiliCid = "", Thumbnail="", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Bilibili, Sequence=27, isActive=true },
            new VideoLibrary{Title = "", VideoID="", BilibiliCid = "", Thumbnail=AppConstants.ApiVideoImageBaseUrl + "", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Bilibili, Sequence=28, isActive=true },
            new VideoLibrary{Title = "", VideoID="", BilibiliCid = "", Thumbnail=AppConstants.ApiVideoImageBaseUrl + "", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Bilibili, Sequence=29, isActive=true },
            new VideoLibrary{Title = "", VideoID="", BilibiliCid = "", Thumbnail=AppConstants.ApiVideoImageBaseUrl + "", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Bilibili, Sequence=30, isActive=true },
            new VideoLibrary{Title = "", VideoID="", BilibiliCid = "", Thumbnail=AppConstants.ApiVideoImageBaseUrl + "", ForChinaUseOnly = true, LanguageId=EnumLanguage.chinese, CategoryId=EnumVideoLibraryCategory.Animals, Source=EnumVideoLibrarySource.Bilibili, Sequence=31, isActive=true },
        };

        /// <summary>
        /// Builds the minigame catalog from scratch on every call and reads Settings at that
        /// moment. It should be called after the learning language, culture and version settings
        /// are in place, and called again after they change, because nothing is cached. It always
        /// returns ten entries, all isActive true, and none is filtered out by language or market.
        /// Their Sequence values cover 1 to 10 once each, but the entries are added in the order 5,
        /// 7, 6, 2, 10, 8, 9, 4, 3, 1. Code that needs Sequence order must sort.
        /// </summary>
        public static List<Minigame> MinigameList()
        {
            // Each Add creates a new Minigame, so no entry object is shared with earlier calls. In
            // the first entry, {2} receives Settings.ApplicationCulture through string.Format,
            // which calls ToString on it. No query value anywhere in this method is URL-escaped,
            // so culture, token and version strings must already be safe to place in a query
            // string as they are. Log_name values all end in an underscore and do not always match
            // game_type; for example, drag_and_drop_ goes with drag_drop.
            List<Minigame> List = new List<Minigame>();
            // The learning language id is cast to EnumLanguage before formatting. string.Format
            // therefore writes the member name, not the number: an id matching
            // EnumLanguage.english is sent as "learning_language_id=English". An id with no
            // defined member is written as its digits. Keep the web side's accepted values in step
            // with the EnumLanguage member names.
            List.Add(new Minigame { Name = AppResources.msgPopBalloon, Log_name = "pop_balloon_", Category = MinigameCategory.Casual, MinigameURL = string.Format("{0}?game_type=pop_balloon&learning_language_id={1}&native_language_code={2}", AppConstants.MinigameBaseUrl, (EnumLanguage)Settings.SelectedLearningLanguageId, Settings.ApplicationCulture),MinigameIcon = "ic_game_balloon", Sequence = 5, isVip = false, isNew = false, isActive = true, GameOrientation = ScreenOrientation.Potrait.ToString() });
            // Only the base URL and learning language go through string.Format here; the culture,
            // the API token and landscape=true are appended by concatenation afterward. With
            // culture "en", the URL reads base, then
            // "?game_type=guess_the_word&learning_language_id=", then the enum member name, then
            // "&native_language_code=en&auth_api_token=", then the token, then "&landscape=true".
            // The landscape flag matches this entry's Landscape orientation. This is one of only
            // two entries with isVip true.
            List.Add(new Minigame { Name = AppResources.msgGuessTheWord, Log_name = "guess_the_word_", Category = MinigameCategory.Casual, MinigameURL = string.Format("{0}?game_type=guess_the_word&learning_language_id={1}", AppConstants.MinigameBaseUrl, (EnumLanguage)Settings.SelectedLearningLanguageId)+ "&native_language_code="+Settings.ApplicationCulture+"&auth_api_token="+AppConstants.EvroTroApiToken+ "&landscape=true", MinigameIcon = "ic_game_find_the_word", Sequence = 7, isVip = true, isNew = false, isActive = true, GameOrientation = ScreenOrientation.Landscape.ToString() });
            // Uses the same three-placeholder format as the pop-balloon entry, so it carries the
            // enum-named learning language and the culture but no token. Its orientation is set
            // from ScreenOrientation.Potrait.ToString(), so code comparing orientations must
            // compare against that enum's name as spelled, not a hand-typed string. Sequence 6
            // places it between pop balloon (5) and guess the word (7).
            List.Add(new Minigame { Name = AppResources.msgDragAndDropForKids, Log_name = "drag_and_drop_", Category = MinigameCategory.Casual, MinigameURL = string.Format("{0}?game_type=drag_drop&learning_language_id={1}&native_language_code={2}", AppConstants.MinigameBaseUrl, (EnumLanguage)Settings.SelectedLearningLanguageId, Settings.ApplicationCulture), MinigameIcon = "ic_drag_and_drop", Sequence = 6, isVip = false, isNew = false, isActive = true, GameOrientation = ScreenOrientation.Potrait.ToString() });
            // The landscape flag is chosen at call time from Settings.IsChineseMarket. With
            // culture "en" and the flag true, the query is
            // "?game_type=kid_maestro&native_language_code=en&landscape=true&auth_api_token="
            // followed by the token. With the flag false, the "&landscape=true" part is left out.
            // GameOrientation is Landscape in both cases, because the URL flag and the orientation
            // field are set independently. No learning language id is sent. This entry is isVip
            // true, with Sequence 2.
            List.Add(new Minigame { Name = AppResources.msgKidMaestro, Log_name = "kid_maestro_", Category = MinigameCategory.Trace, MinigameURL = $"{AppConstants.MinigameBaseUrl}?game_type=kid_maestro&native_language_code={Settings.ApplicationCulture}{(Settings.IsChineseMarket?"&landscape=true":"")}&auth_api_token=" + AppConstants.EvroTroApiToken, MinigameIcon = "ic_game_kids_maestro", Sequence = 2, isVip = true, isNew = false, isActive = true, GameOrientation = ScreenOrientation.Landscape.ToString() });
            // Built by plain concatenation and carries only game_type and the culture: no learning
            // language, no token. Its icon comes from AppResources rather than a literal icon
            // name, so, like Name, it resolves at call time. Category IPA lets callers group it
            // apart from the Casual and Trace games, and its Sequence of 10 makes it last in
            // sorted order.
            List.Add(new Minigame { Name = AppResources.msgMonsterIPA, Log_name = "ipa_game_", Category = MinigameCategory.IPA, MinigameURL = AppConstants.MinigameBaseUrl + "?game_type=ipa&native_language_code=" + Settings.ApplicationCulture, MinigameIcon = AppResources.ic_monster_ipa, Sequence = 10, isVip = false, isNew = false, isActive = true, GameOrientation = ScreenOrientation.Landscape.ToString() });
            // Same URL shape as the IPA entry, with game_type=phonics. It is returned together
            // with the IPA and pinyin games whatever the selected learning language. Narrowing
            // them by language or market is left to whoever consumes Category, since this method
            // applies no such filter. Sequence 8.
            List.Add(new Minigame { Name = AppResources.msgMonsterPhonics, Log_name = "phonics_", Category = MinigameCategory.Phonics, MinigameURL = AppConstants.MinigameBaseUrl + "?game_type=phonics&native_language_code=" + Settings.ApplicationCulture, MinigameIcon = AppResources.ic_monster_phonics, Sequence = 8, isVip=false, isNew = false, isActive = true, GameOrientation = ScreenOrientation.Landscape.ToString() });
            // Pinyin counterpart of the two entries above, with its own Category and an icon from
            // AppResources. Sequence 9 places it between phonics (8) and IPA (10) once the list is
            // sorted.
            List.Add(new Minigame { Name = AppResources.msgMonsterPinyin, Log_name = "pinyin_", Category = MinigameCategory.Pinyin, MinigameURL = AppConstants.MinigameBaseUrl + "?game_type=pinyin&native_language_code=" + Settings.ApplicationCulture, MinigameIcon = AppResources.ic_monster_pinyin, Sequence = 9, isVip=false, isNew = false, isActive = true, GameOrientation = ScreenOrientation.Landscape.ToString() });
            // The URL carries only game_type=animal_dial: no culture, language, token or
            // orientation flag. It is therefore the same on every call whatever the Settings hold.
            // Log_name animal_phone_ does not repeat the game_type text. Portrait orientation,
            // Category Trace, Sequence 4.
            List.Add(new Minigame { Name = AppResources.msgAnimalPhone, Log_name = "animal_phone_", Category = MinigameCategory.Trace, MinigameURL = AppConstants.MinigameBaseUrl + "?game_type=animal_dial" + "", MinigameIcon = "ic_game_animal_phone", Sequence = 4, isVip = false, isNew =false, isActive=true , GameOrientation = ScreenOrientation.Potrait.ToString() });
            // The landscape=true flag is written before native_language_code here, where the
            // guess-the-word entry puts it last. Both entries pair it with Landscape orientation.
            // The culture is read from Settings on each call, as in the other entries. Sequence 3.
            List.Add(new Minigame { Name = AppResources.msgKidMusicPlayground, Log_name = "music_playground_", Category = MinigameCategory.Trace, MinigameURL = AppConstants.MinigameBaseUrl + "?game_type=music&landscape=true&native_language_code=" + Settings.ApplicationCulture, MinigameIcon = "ic_game_music", Sequence = 3, isVip=false, isNew = false, isActive = true, GameOrientation = ScreenOrientation.Landscape.ToString() });
            // This is the only entry that sends the app version: Settings.LastVersion is appended
            // after the API token, read at call time and not escaped. Its Sequence of 1 puts it
            // first once the list is sorted by Sequence, even though it is added last. Category
            // Trace, Landscape orientation.
            List.Add(new Minigame { Name = AppResources.msgWritingPlayground, Log_name = "writing_playground_", Category = MinigameCategory.Trace, MinigameURL = AppConstants.MinigameBaseUrl + "?game_type=trace&native_language_code=" + Settings.ApplicationCulture + "&auth_api_token=" + AppConstants.EvroTroApiToken + "&app_version=" + Settings.LastVersion, MinigameIcon = "ic_game_writing", Sequence = 1, isVip = false, isNew = false, isActive = true, GameOrientation = ScreenOrientation.Landscape.ToString() });

            // Hands back the newly built list, which the caller owns. Adding, removing or editing
            // entries affects only this copy, and the next call rebuilds all ten entries from the
            // current Settings.
            return List;
        }
    }
}
