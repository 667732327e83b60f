/*
 * Declares the app's HTTP calls to its backend as a Refit interface. Refit builds the
 * implementation and sends each call to the attributed relative path under the client's base
 * address. Parameters marked [Body] are serialized into the request body. Replies are deserialized
 * into EvroTroApiResponse wrappers, whose type argument is the payload. The interface holds no
 * state, and shared request data travels in models such as RequestModel and PackageIdModel.
 */
using Refit;

using EvroTro.Services.Network.Models;

using System.Threading.Tasks;
using System.Collections.Generic;

namespace EvroTro.Services.Network
{
    public interface IEvroTroApi
    {
        /// <summary>
        /// Returns the non-generic EvroTroApiResponse, unlike most calls here, which carry a typed
        /// payload.
        /// </summary>
        [Post("/profile/UpdateUser")]
        Task<EvroTroApiResponse> UpdateUser([Body] UserProfileModel model);

        [Post("/storepackages/GetAllStorePackagesV2")]
        Task<EvroTroApiResponse<Store>> GetPackages([Body] RequestModel request);

        /// <summary>
        /// Takes a PackageUpdateModel rather than RequestModel and returns a list of
        /// DailyPackageUpdateModel entries, while GetPackages returns a single Store.
        /// </summary>
        [Post("/storepackages/GetStorePackagesFromDateTimeV2")]
        Task<EvroTroApiResponse<IEnumerable<DailyPackageUpdateModel>>> GetStorePackagesFromDateTime([Body] PackageUpdateModel updatePackages);

        [Post("/creators/getallcreators")]
        Task<EvroTroApiResponse<IEnumerable<PackagesCreator>>> GetCreators([Body] RequestModel request);

        [Post("/packageswords/getallwordsV2")]
        Task<EvroTroApiResponse<IEnumerable<PackageWord>>> GetPackagesWords([Body] RequestModel request);

        [Post("/packageswords/GetWordsByPackageId")]
        Task<EvroTroApiResponse<IEnumerable<PackageWord>>> GetPackageWords([Body] PackageIdModel packagesId);

        [Post("/storepackages/GetStorePackagesDownloadWordsDetails")]
        Task<EvroTroApiResponse<WordsDetailsDownload>> GetDownloadWordsDetails([Body] PackageIdModel packagesId);

        [Post("/mypackages/RemoveMyPackages")]
        Task<EvroTroApiResponse<MyPackage>> RemoveMyPackage([Body] PackageIdModel packagesId);

        /// <summary>
        /// Returns a bare Task, so any reply body is ignored and the caller only learns whether the
        /// request completed.
        /// </summary>
        [Post("/mypackages/AddAchievementStar")]
        Task AddAchievementStar([Body] UserAchievementStarModel model);

        [Put("/sharing/SendFilesForSharing")]
        Task<EvroTroApiResponse<string>> SendFilesForSharing(SharingModel model);

        [Post("/Pay/GetNewOrder")]
        Task<EvroTroApiResponse<string>> GetNewOrder([Body] UserOrderModel model);

        /// <summary>
        /// A GET carries no body here, so Refit puts all three arguments in the query string.
        /// AliasAs fixes the first key as pMobilePlatform, and the other two keep their parameter
        /// names, e.g. ?pMobilePlatform=Android&amp;pDeviceId=abc&amp;pIs_CN=1.
        /// </summary>
        [Get("/Profile/AddNewGuest")]
        Task<EvroTroApiResponse<NewGuestModel>> AddNewGuest([AliasAs("pMobilePlatform")] string pMobilePlatform, string pDeviceId, int  pIs_CN);

        [Post("/Profile/LogoutUser")]
        Task<EvroTroApiResponse<LogoutModel>> LogoutAccount([Body] RequestModel request);

        [Post("/Profile/CheckHasBindAccountV2")]
        Task<EvroTroApiResponse<bool>> CheckHasBindAccountV2([Body] RequestModel request);

        [Post("/Profile/BindAccountV3")]
        Task<EvroTroApiResponse<RestoreBindAccountModel>> BindAccount([Body] BindAccountModel bindAccount);

        [Post("/storepackages/GetStorePackagesByLanguageIdAndPackageLevel")]
        Task<EvroTroApiResponse<IEnumerable<StorePackage>>> GetStorePackagesByLanguageIdAndPackageLevel([Body] LanguageIdAndLevelModel request);

        [Post("/Profile/UnbindAccountV2")]
        Task<EvroTroApiResponse<bool>> UnbindAccount([Body] RequestModel request);

        [Post("/storepackages/GetContentVersion")]
        Task<EvroTroApiResponse<int>> GetContentVersion([Body] RequestModel request);

        /// <summary>
        /// Like AddAchievementStar, this returns no payload, so the reply is discarded.
        /// </summary>
        [Post("/Profile/NotifyServer")]
        Task NotifyServer([Body] NotifyServerModel model);

        /// <summary>
        /// This receipt check and the Apple one below both send InAppPurchaseVerifyModel and get
        /// back only a bool.
        /// </summary>
        [Post("/Pay/GooglePlayBillingVerifyReceipt")]
        Task<EvroTroApiResponse<bool>> GooglePlayBillingVerify([Body] InAppPurchaseVerifyModel request);

        [Post("/Pay/AppleVerifyReceipt")]
        Task<EvroTroApiResponse<bool>> ApplePurchaseVerify([Body] InAppPurchaseVerifyModel request);

        [Post("/Pay/GenerateAliPayOrder")]
        Task<EvroTroApiResponse<string>> GenerateAliPayOrder([Body] AlipayOrderModel request);

        [Post("/Pay/GenerateWechatOrder")]
        Task<EvroTroApiResponse<WechatPayInfoModel>> GenerateWechatOrder([Body] WechatPayOrderModel request);

        /// <summary>
        /// Sends BindAccountModel, the same model BindAccount uses, and returns the user's
        /// purchases as strings.
        /// </summary>
        [Post("/Pay/GetUserPurchase")]
        Task<EvroTroApiResponse<IEnumerable<string>>> GetUserPurchase([Body] BindAccountModel request);

        [Post("/Profile/WechatLogin")]
        Task<EvroTroApiResponse<WechatUserInfoModel>> WechatLogin([Body] WechatLoginModel request);

        [Post("/Pay/AddTransactionFailLog")]
        Task AddTransactionFailLog([Body] TransactionFailLogModel request);
    }
}
