/*
 * Enumerations for the data models: video library categories and sources, languages, package
 * types, user levels, star counts, minigame categories, registration methods and account binding
 * types.
 */
namespace EvroTro.Services.Data.Models
{
    public enum EnumVideoLibraryCategory
    {
        Phonics = 1,
        Numbers = 2,
        Alphabet = 3,
        Pinyin = 4,
        Song = 5,
        RoadSafety = 6,
        AlphaBlocks = 7,
        CocoMelon = 8,
        PinkFong = 9,
        BabyBus = 10,
        BedTimeStory = 11,
        EvroTro = 12,
        Highlights = 13,
        Testimonials = 14,
        Tutorials = 15,
        Vocabulary = 16,
        Animals = 17,
        Music = 18,
        Chinese = 19,
        DailyLife = 20,
    }

    public enum EnumVideoLibrarySource
    {
        Youtube = 1,
        Bilibili = 2,
        HaoKan = 3,
        Youku = 4
    }

    public enum EnumLanguage
    {
        /// <summary>
        /// Values do not follow declaration order (korean is 2, chinese 3), so each member is
        /// identified by its number, not its position.
        /// </summary>
        english = 1,
        chinese = 3,
        korean = 2,
        Thai = 4,
        EnglisAmerica = 5,
        EnglisGreatBritain = 6,
    }

    /// <summary>
    /// Free or VIP, as packages were told apart before package database version 1.
    /// </summary>
    public enum PackageType
    {
        /// <summary>
        /// Values are implicit: Free is 0 and VIP is 1, so adding a member before VIP would change
        /// VIP's number.
        /// </summary>
        Free,
        VIP
    }

    public enum UserLevel
    {
        /// <summary>
        /// Each level's value is one less than its name, from Level1 = 0 to Level6 = 5.
        /// </summary>
        Level1 = 0,
        Level2 = 1,
        Level3 = 2,
        Level4 = 3,
        Level5 = 4,
        Level6 = 5
    }

    public enum StarCount
    {
        None = 0,
        Star1 = 1,
        Star2 = 2,
        Star3 = 3
    }

    public enum MinigameCategory
    {
        SingleWord = 1,
        IPA = 2,
        Phonics = 3,
        Pinyin = 4,
        Casual = 5,
        Trace = 6
    }

    public enum RegistrationMethod
    {
        /// <summary>
        /// Numbering starts at 0 here but at 1 in BindAccountType, and the same provider has
        /// different numbers in each (Google is 1 here, 3 there).
        /// </summary>
        Facebook = 0,
        Google = 1,
        Mobile = 2,
        WeChat = 3,
        Guest = 4
    }

    public enum BindAccountType
    {
        Facebook = 1,
        Wechat = 2,
        Google = 3,
        AppleId = 4
    }

}
