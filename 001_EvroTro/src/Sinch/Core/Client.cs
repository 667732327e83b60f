/*
 * Sends signed HTTP GET, POST and PUT requests. Each call creates its own HttpClient, formats one
 * UTC timestamp and uses it for both the date header and the signature. The signature comes from
 * the shared Security instance and is prefixed with the realm constant in the authorization
 * header. POST and PUT serialize the value to JSON twice, once for the signed body hash and once
 * for the sent content. POST also sends a language header.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Globalization;

namespace Sinch.Core
{
    /// <summary>
    /// http://developers.sinch.com/docs/security
    /// </summary>
    public class Client: System.IDisposable
    {
        /// <summary>
        /// Application Key
        /// </summary>
        private string _applicationkey;

        /// <summary>
        /// Application Secret
        /// </summary>
        private string _secretkey;

        /// <summary>
        /// Signer built once in the constructor from the key and secret, and reused by every
        /// request method so all requests are signed with the same credentials.
        /// </summary>
        private Security _security;

        public Client(string applicationKey, string applicationSecret){
            this._applicationkey = applicationKey;
            this._secretkey = applicationSecret;
            _security = new Security(applicationKey, applicationSecret);
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Part of the standard dispose pattern that the public Dispose drives with true; this
        /// override releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public async Task<HttpResponseMessage> GetAsync(string url)
        {
            using(var client = new HttpClient()){
                var u = new UriBuilder(url);
                // Invariant culture keeps the formatted text independent of machine locale; the
                // same string goes into the date header and the signature, and the two must match
                // exactly.
                var timestamp = DateTime.UtcNow.ToString(Constants.HEADER_DATE_FORMAT, CultureInfo.InvariantCulture);

                client.DefaultRequestHeaders.Add(Constants.HEADER_DATE,timestamp);
                // GET requests are signed with SignGetRequest, which includes no body hash.
                client.DefaultRequestHeaders.Add(Constants.HEADER_AUTHORIZATION,Constants.DEFAULT_AUTHORIZATION_REALM + _security.SignGetRequest(Constants.PARAM_METHOD_GET,u.Path,timestamp));

                return await client.GetAsync(url);
            }
        }

        /// <summary>
        /// Post as Json
        /// </summary>
        public async Task<HttpResponseMessage> PostAsJsonAsync<T>(string url, string languageSMS, T value)
        {
            // A null or empty language falls back to en-US before the header is added.
            if(string.IsNullOrEmpty(languageSMS)){
                languageSMS = "en-US";
            }
            using(var client = new HttpClient()){
                var u = new UriBuilder(url);
                var timestamp = DateTime.UtcNow.ToString(Constants.HEADER_DATE_FORMAT, CultureInfo.InvariantCulture);
                
                client.DefaultRequestHeaders.Add(Constants.HEADER_DATE, timestamp);
                // The signature covers an MD5 of the JSON form of value, so the sent body must be
                // exactly this string.
                client.DefaultRequestHeaders.Add(Constants.HEADER_AUTHORIZATION,Constants.DEFAULT_AUTHORIZATION_REALM + _security.SignRequest(Constants.PARAM_METHOD_POST,JsonConvert.SerializeObject(value),u.Path, timestamp));
                client.DefaultRequestHeaders.Add(Constants.HEADER_LANGUAGE, languageSMS);

                // The value is serialized a second time here; this text must be identical to the
                // one signed above, otherwise the body hash inside the signature no longer
                // matches.
                var httpContent = new StringContent(JsonConvert.SerializeObject(value), System.Text.Encoding.UTF8, Constants.DEFAULT_CONTENT_TYPE);
                // The await sits inside the using block, so the HttpClient is disposed only after
                // the response has arrived; the response is returned to the caller to read.
                return await client.PostAsync(url, httpContent);
            }
        }

        public async Task<HttpResponseMessage> PutAsJsonAsync<T>(string url, T value)
        {
            using(var client = new HttpClient()){
                var u = new UriBuilder(url);
                var timestamp = DateTime.UtcNow.ToString(Constants.HEADER_DATE_FORMAT, CultureInfo.InvariantCulture);

                client.DefaultRequestHeaders.Add(Constants.HEADER_DATE, timestamp);
                // Same signing as POST with the PUT method constant, but no language header is
                // added.
                client.DefaultRequestHeaders.Add(Constants.HEADER_AUTHORIZATION,Constants.DEFAULT_AUTHORIZATION_REALM + _security.SignRequest(Constants.PARAM_METHOD_PUT,JsonConvert.SerializeObject(value),u.Path,timestamp));

                var httpContent = new StringContent(JsonConvert.SerializeObject(value), System.Text.Encoding.UTF8, Constants.DEFAULT_CONTENT_TYPE);
                return await client.PutAsync(url, httpContent);
            }
        }
    }
}
