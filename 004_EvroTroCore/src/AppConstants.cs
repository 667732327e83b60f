/*
 * Static settings read across the app; the server address is looked up in the environment on every
 * read, so each address built from it follows a later change of EVROTRO_API_URL, while const
 * members are copied into calling code when it is compiled. AppFileConstants in the same file
 * builds on FileStoragePath.
 */
using System;
using System.IO;

namespace EvroTro.Core
{
    //<summary>
    //AppConstants
    //Addresses, keys, product ids and resource names shared by every part of the app. The values
    //set at run time (token, device, guest, data folder, WeChat code) are properties; the server
    //address comes from the environment variable EVROTRO_API_URL, and every media address follows it.
    //Keys of outside services that nobody here can know stay empty.
    //</summary>
    public static class AppConstants
    {
        // Set at run time.
        public static string EvroTroApiToken { get; set; } = string.Empty;
        /// <summary>
        /// DeviceId, GuestId and WeChatAccessCode, like the token, start empty and have public
        /// setters, so any code may overwrite them at any time.
        /// </summary>
        public static string DeviceId { get; set; } = string.Empty;
        public static string GuestId { get; set; } = string.Empty;
        /// <summary>
        /// Read once when the class is first used; assigning a new folder later redirects both
        /// database paths, since Path.Combine runs on every read.
        /// </summary>
        public static string MyDocumentsPath { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        public static string WeChatAccessCode { get; set; } = string.Empty;

        // Server and data.
        public static string EvroTroBaseUrl => (Environment.GetEnvironmentVariable("EVROTRO_API_URL") ?? "http://localhost:5080").TrimEnd('/');
        /// <summary>
        /// Example: with MyDocumentsPath set to /data/docs this yields
        /// /data/docs/EvroTroProfile.db.
        /// </summary>
        public static string ProfileDatabaseName => Path.Combine(MyDocumentsPath, "EvroTroProfile.db");
        public static string PackagesDatabaseName => Path.Combine(MyDocumentsPath, "EvroTroPackages.db");
        /// <summary>
        /// AppFileConstants.OggDirectory is bound to this constant, so changing it moves audio
        /// names too; the image path has no such alias.
        /// </summary>
        public const string FileStoragePath = "$/audio/";
        public const string FileStoragePathImage = "$/images/";

        // Media and web addresses.
        public static string OssAudioBaseUrl => EvroTroBaseUrl + "/media/audio/";
        public static string ApiAudioBaseUrl => EvroTroBaseUrl + "/media/audio/";
        public static string OssImageBaseUrl => EvroTroBaseUrl + "/media/images/";
        public static string ApiImageBaseUrl => EvroTroBaseUrl + "/media/images/";
        public static string OssWordShareImageBaseUrl => EvroTroBaseUrl + "/media/share/";
        public static string ApiWordShareImageBaseUrl => EvroTroBaseUrl + "/media/share/";
        public static string ApiVideoImageBaseUrl => EvroTroBaseUrl + "/media/video/";
        public static string MinigameBaseUrl => EvroTroBaseUrl + "/minigame/";
        /// <summary>
        /// Media and minigame addresses end in a slash so a file name can be appended directly;
        /// ContactUsUrl does not.
        /// </summary>
        public static string ContactUsUrl => EvroTroBaseUrl + "/contact";
        /// <summary>
        /// These three addresses are fixed and do not follow EVROTRO_API_URL.
        /// </summary>
        public const string PrivacyUrl = "https://vendor.example/eula/evrotro/privacypolicy/";
        public const string TermOfServiceUrl = "https://vendor.example/eula/evrotro/terms/";
        public const string AndroidSubID = "https://play.google.com/store/account/subscriptions";

        // Outside sign-in services.
        public const string FacebookClientId = "";
        public const string FacebookClientSecret = "";
        public const string FacebookRedirectUrl = "https://www.facebook.com/connect/login_success.html";
        public const string FacebookKeyHash = "";
        public const string GoogleClientId = "";
        public const string GoogleClientSecret = "";
        public const string GoogleRedirectUrl = "";
        public const string SinchAppKey = "";
        public const string SinchAppSecret = "";
        public const string AppleClientId = "";
        public const string AppleRedirectUri = "";
        public const string AppleAuthorizationUrl = "https://appleid.apple.com/auth/authorize";
        public const string AppleCallbackUriScheme = "evrotro";
        public const string UmengAppKey = "";
        public const string UmengChannel = "";
        public const string RefineKey = "";

        // Store and products.
        public const string PackageName = "com.evrotro.evrotroapp";
        /// <summary>
        /// This id and the four Google and Apple subscription ids below form the list
        /// EvroTroApiVipExtensions matches purchases against by exact string.
        /// </summary>
        public const string VIPAccountProductId = "com.evrotro.evrotroapp.vipaccount";
        public const string GoogleProductId1Month = "com.evrotro.evrotroapp.vip1month";
        public const string GoogleProductId1Year = "com.evrotro.evrotroapp.vip1year";
        public const string AppleProductId1Month = "com.evrotro.evrotroapp.ios.vip1month";
        public const string AppleProductId1Year = "com.evrotro.evrotroapp.ios.vip1year";
        public const string Product1MonthVIP = "Product1MonthVIP";
        public const string Product1YearVIP = "Product1YearVIP";
        /// <summary>
        /// Aliases: each of these four resolves to the same string as the store id it names.
        /// </summary>
        public const string Product1MonthVIPid = AppleProductId1Month;
        public const string Product1YearVIPid = AppleProductId1Year;
        public const string Product1MonthVIPidAndroid = GoogleProductId1Month;
        public const string Product1YearVIPidAndroid = GoogleProductId1Year;
        /// <summary>
        /// Both amounts and ProductChinesePrice hold the same price separately, so a change must
        /// touch all three.
        /// </summary>
        public const double AlipayAmount = 68.00;
        public const double WechatpayAmount = 68.00;
        public const string ProductChinesePrice = "¥68.00";
        public const string AppIdAndroid = PackageName;
        public const string AppIdApple = "";
        public const string iOSPlatform = "iOS";
        public const string InAppPurchase_SuccessMessage = "success";
        /// <summary>
        /// nameof makes each message or resource key equal to its own constant name, e.g.
        /// "VIPPurchaseCompleteMsg".
        /// </summary>
        public const string PurchaseCompleteSubMsg = nameof(PurchaseCompleteSubMsg);
        public const string VIPPurchaseCompleteMsg = nameof(VIPPurchaseCompleteMsg);

        // Page resources and names.
        public const string NavBarHeightResource = nameof(NavBarHeightResource);
        public const string SnackBarYCoordResource = nameof(SnackBarYCoordResource);
        public const string SnackBarHeightResource = nameof(SnackBarHeightResource);
        public const double DefaultSnackBarYCoord = 600;
        public const string NameBottomSheet = "bottomSheet";
        public const string PrivacyPolicyText = nameof(PrivacyPolicyText);
        public const string TermOfServieText = nameof(TermOfServieText);
        public const int PointsPerSecondForHD = 100;
        /// <summary>
        /// The Full HD rate is 1.5 times the HD rate (150 / 100).
        /// </summary>
        public const int PointsPerSecondForFHD = 150;
        public const string TempBadgeFileName = "evrotro_badge.png";
        public const string TempWordCardFileName = "evrotro_word_card.png";
    }
}

namespace EvroTro.Core
{
    //<summary>
    //AppFileConstants
    //Pieces of the names under which word audio is kept in the packages database's file storage.
    //</summary>
    public static class AppFileConstants
    {
        /// <summary>
        /// Equal to AppConstants.FileStoragePath at compile time.
        /// </summary>
        public const string OggDirectory = AppConstants.FileStoragePath;
        public const string MusicType = ".ogg";
        /// <summary>
        /// MusicType and AudioFileEnder are different extensions, so a name built with one will not
        /// match a name built with the other.
        /// </summary>
        public const string AudioFileEnder = ".mp3";
    }
}
