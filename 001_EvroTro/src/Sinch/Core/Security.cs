/*
 * Builds request signatures. The string to sign joins the HTTP method, a Base64 MD5 of the UTF-8
 * body for requests with a body, the timestamp and the URL path, using separator constants. That
 * string is HMAC-SHA256 hashed with the secret. The result is returned as the key, a newline
 * constant and the Base64 MAC.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Security;
using System.Dynamic;

namespace Sinch.Core
{
    /// <summary>
    /// http://developers.sinch.com/docs/security
    /// </summary>
    public class Security 
    {
        /// <summary>
        /// Application Key
        /// </summary>
        private readonly string _applicationKey;

        /// <summary>
        /// Application Secret
        /// </summary>
        private readonly string _applicationSecret;

        public Security(string applicationKey, string applicationSecret){
            this._applicationKey = applicationKey;
            this._applicationSecret = applicationSecret;
        }

        /// <summary>
        /// MD5 gives 16 bytes, so the Base64 result is always 24 characters; a null body makes
        /// Encoding.UTF8.GetBytes throw ArgumentNullException.
        /// </summary>
        public string MD5Body(string body){
            var md5 = MD5.Create();
            return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(body)));
        }

        public string SignGetRequest(string httpMethod, string url, string timeStamp){
            // The GET form has no body hash and puts the GET header constant between the method
            // and the timestamp.
            var StringToSign = httpMethod + Constants.TOSIGN_GET_HEADERS + timeStamp + Constants.TOSIGN_PARTS_SEPARATOR + url;
            return _applicationKey + Constants.TOSIGN_NEW_LINE + HmacSHA256(StringToSign, _applicationSecret);
        }

        public string SignRequest(string httpMethod, string requestBody, string url, string timeStamp){
            var StringToSign = httpMethod + Constants.TOSIGN_PARTS_SEPARATOR + MD5Body(requestBody) + Constants.TOSIGN_TIMESTAMP_HEADER + timeStamp + Constants.TOSIGN_PARTS_SEPARATOR + url;
            return _applicationKey + Constants.TOSIGN_NEW_LINE + HmacSHA256(StringToSign,_applicationSecret);
        }

        private string HmacSHA256(string data, string key)
        {
            // The secret is Base64-decoded to get the HMAC key, so a secret that is not valid
            // Base64 throws FormatException here.
            var hmac = new HMACSHA256(Convert.FromBase64String(key));

            return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
        }
    }
}
