using EvroTro.Core;

namespace EvroTro.Helpers
{
    /// <summary>
    /// Server responses bundled with the app (EvroTroApiResponse JSON in the server's shape), read by
    /// LiteDBStaticData so that the app has them without a network round trip. Image addresses follow
    /// AppConstants.ApiImageBaseUrl.
    /// </summary>
    public static class JsonConstants
    {
        /// <summary>
        /// The store, as /storepackages/GetAllStorePackagesV2 answers it; the packages themselves
        /// come from the server.
        /// </summary>
        public static string PackageApiStatic =>
            "{\"status\":\"success\",\"error\":null,\"data\":{\"Information\":{\"LastGetDateTime\":\"2024-03-01T08:00:00Z\"},\"Packages\":[]}}";

        /// <summary>
        /// The creators, as /creators/getallcreators answers it.
        /// </summary>
        public static string CreatorsApiStatic =>
            "{\"status\":\"success\",\"error\":null,\"data\":[" +
            "{\"creators_id\":1,\"creators_name\":\"EvroTro\",\"creators_name_translation\":\"EvroTro\"," +
            "\"creators_bio\":\"First words for young learners.\",\"creators_bio_translation\":\"给小朋友的第一批单词。\"," +
            "\"creators_img_background\":\"" + AppConstants.ApiImageBaseUrl + "creator_bg.png\"," +
            "\"creators_img\":\"" + AppConstants.ApiImageBaseUrl + "creator_1.png\"," +
            "\"creators_img_highlight\":\"" + AppConstants.ApiImageBaseUrl + "creator_1.png\"," +
            "\"followers_count\":1200,\"creator_sequence\":1," +
            "\"supported_language\":\"English, Chinese\",\"supported_language_translation\":\"英语, 中文\"}," +
            "{\"creators_id\":2,\"creators_name\":\"Little Panda\",\"creators_name_translation\":\"小熊猫\"," +
            "\"creators_bio\":\"Chinese words for every day.\",\"creators_bio_translation\":\"每天的中文单词。\"," +
            "\"creators_img_background\":\"" + AppConstants.ApiImageBaseUrl + "creator_bg.png\"," +
            "\"creators_img\":\"" + AppConstants.ApiImageBaseUrl + "creator_2.png\"," +
            "\"creators_img_highlight\":\"" + AppConstants.ApiImageBaseUrl + "creator_2.png\"," +
            "\"followers_count\":640,\"creator_sequence\":2," +
            "\"supported_language\":\"Chinese\",\"supported_language_translation\":\"中文\"}]}";

        /// <summary>
        /// The words, as /packageswords/getallwordsV2 answers it; the words themselves come from
        /// the server.
        /// </summary>
        public static string WordsApiStatic =>
            "{\"status\":\"success\",\"error\":null,\"data\":[]}";
    }
}
