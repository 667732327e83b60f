using EvroTro.Core;

namespace Sinch.Core
{
    /// <summary>
    /// Sinch REST conventions (http://developers.sinch.com/docs/security): the signed headers, the
    /// parts of the string to sign, and the service paths. The services are reached on this app's
    /// own server (AppConstants.EvroTroBaseUrl).
    /// </summary>
    public static class Constants
    {
        public static string DEFAULT_PROD_URL => AppConstants.EvroTroBaseUrl + "/sinch";
        public const string SMS_SERVICE_LOCATION = "/v1/sms/";
        public const string MOBILE_AUTH_SMS = "/verification/v1/verifications";
        public const string MOBILE_AUTH_NUMBER_VERIFICATION = "/number/";

        public const string DEFAULT_AUTHORIZATION_REALM = "Application ";
        public const string DEFAULT_CONTENT_TYPE = "application/json";
        public const string DEFAULT_CONTENT_LANGUAGE = "en-US";

        public const string HEADER_AUTHORIZATION = "Authorization";
        public const string HEADER_DATE = "x-timestamp";
        /// <summary>
        /// ISO-8601 round-trip format of the x-timestamp header.
        /// </summary>
        public const string HEADER_DATE_FORMAT = "o";
        public const string HEADER_LANGUAGE = "Accept-Language";

        public const string PARAM_METHOD_GET = "GET";
        public const string PARAM_METHOD_POST = "POST";
        public const string PARAM_METHOD_PUT = "PUT";
        public const string PARAM_VERIFICATION_TYPE_NUMBER = "number";
        public const string PARAM_VERIFICATION_TYPE_SMS = "sms";

        // String to sign: method \n content-MD5 \n content-type \n x-timestamp:time \n path
        // (a GET has no body, so its MD5 and content type are empty).
        public const string TOSIGN_PARTS_SEPARATOR = "\n";
        public const string TOSIGN_GET_HEADERS = "\n\n\n" + HEADER_DATE + ":";
        public const string TOSIGN_TIMESTAMP_HEADER = "\n" + DEFAULT_CONTENT_TYPE + "\n" + HEADER_DATE + ":";
        /// <summary>
        /// Joins the application key and the signature in the Authorization header
        /// ("Application key:signature"); a header value cannot hold a line break.
        /// </summary>
        public const string TOSIGN_NEW_LINE = ":";

        public const string JSON_RESPONSE_VERIFICACTION_ID = "id";
        public const string JSON_RESPONSE_SMS_TEMPLATE = "template";

        /// <summary>
        /// Id of a verification result when the service answered with an HTTP error.
        /// </summary>
        public const string DOCS_MOBI_AUTH_VERIFY_HTTP_ERROR = "HTTP_ERROR";
    }
}
