using EvroTro.Core;

namespace EvroTro.Services.Auth
{
    /// <summary>
    /// Addresses and names used by the sign-in services. The SMS verification service is reached on
    /// this app's own server (AppConstants.EvroTroBaseUrl), in the Sinch Verification REST shape.
    /// </summary>
    public static class AuthConstants
    {
        // Google OAuth: the sign-in page is GoogleOAuthUrl + redirect uri + GoogleOAuthClientIdPhrase + client id.
        public const string GoogleOAuthUrl = "https://accounts.google.com/o/oauth2/auth?response_type=code&scope=openid%20email%20profile&redirect_uri=";
        public const string GoogleOAuthClientIdPhrase = "&client_id=";
        public const string GoogleOAuthCodePhrase = "code=";
        public const string GoogleOAuthAccessTokenPhrase = "access_token";

        // SMS verification (Sinch Verification v1).
        public static string MobileBaseUrl => AppConstants.EvroTroBaseUrl + "/sinch/verification/v1/verifications";
        public const string ParameterSINCHVerify = "/number/";
        public const string ParameterSINCHNumberID = "id";
        public const string ParameterSINCHMethodSMS = "sms";
        /// <summary>
        /// Application culture of the China market; its SMS goes out in Chinese.
        /// </summary>
        public const string VerificationNumberIdentifier_ChinaCN = "zh-CN";
        /// <summary>
        /// Language of the SMS text, sent as the request's language.
        /// </summary>
        public const string MobileVerificationChinaMethod = "zh-CN";
        public const string MobileVerificationEnglishMethod = "en-US";
        /// <summary>
        /// Id of a verify result that the service refused.
        /// </summary>
        public const string MobileUnAuthorized = "Unauthorized";
    }
}
