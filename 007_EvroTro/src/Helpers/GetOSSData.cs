/*
 * Downloads audio and image content over HTTP and returns the response body as a stream. Audio and
 * image URLs have their OSS base address swapped for an API base address before the request.
 * Share-word images are first requested at the URL as given, and the address is only rewritten
 * after that attempt fails. Each request runs through Common.RetryOnExceptionAsync with the shared
 * client, count and delay below.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using EvroTro.Core;
using IOPath = System.IO.Path;

namespace EvroTro.Helpers
{
    public class GetOSSData
    {
        /// <summary>
        /// One static client is shared by every method and call, so requests reuse it rather than
        /// creating a new client each time.
        /// </summary>
        private static HttpClient _httpClient = new HttpClient();
        private const int RetryCount = 3;
        private static TimeSpan RetryDelay = TimeSpan.FromSeconds(2);

        public static async Task<System.IO.Stream> GetAudioFromAPI(string audioUrlOgg)
        {
            HttpResponseMessage response = new HttpResponseMessage();
            try
            {
                // Replace swaps each occurrence of the OSS base; a URL without it is requested
                // unchanged.
                audioUrlOgg = audioUrlOgg.Replace(AppConstants.OssAudioBaseUrl, AppConstants.ApiAudioBaseUrl);
                await Common.RetryOnExceptionAsync<HttpRequestException>(RetryCount, RetryDelay, async () =>
                {
                    response = await _httpClient.GetAsync(audioUrlOgg);
                    // EnsureSuccessStatusCode turns a non-success status into
                    // HttpRequestException, the exception type given to the retry helper.
                    response.EnsureSuccessStatusCode();
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The stream is read from whichever response the last attempt inside the lambda
            // assigned.
            return await response?.Content?.ReadAsStreamAsync();
        }

        public static async Task<System.IO.Stream> GetImagesFromAPI(string imgUrl)
        {
            HttpResponseMessage response = new HttpResponseMessage();
            try
            {
                imgUrl = imgUrl.Replace(AppConstants.OssImageBaseUrl, AppConstants.ApiImageBaseUrl);
                await Common.RetryOnExceptionAsync<HttpRequestException>(RetryCount, RetryDelay, async () =>
                {
                    response = await _httpClient.GetAsync(imgUrl);
                    response.EnsureSuccessStatusCode();
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return await response?.Content?.ReadAsStreamAsync();
        }

        public static async Task<System.IO.Stream> GetShareWordImageFromAPI(string imgUrl)
        {
            HttpResponseMessage response = new HttpResponseMessage();
            try
            {
                // The first round uses the URL exactly as passed in.
                await Common.RetryOnExceptionAsync<HttpRequestException>(RetryCount, RetryDelay, async () =>
                {
                    response = await _httpClient.GetAsync(imgUrl);
                    response.EnsureSuccessStatusCode();
                });
            }
            catch (Exception)
            {
                // fail fo there reason, get from api
                imgUrl = imgUrl.Replace(AppConstants.OssWordShareImageBaseUrl, AppConstants.ApiWordShareImageBaseUrl);

                // An exception of any type from the first round leads here, and an exception from
                // this second round goes on to the caller.
                await Common.RetryOnExceptionAsync<HttpRequestException>(RetryCount, RetryDelay, async () =>
                {
                    response = await _httpClient.GetAsync(imgUrl);
                    response.EnsureSuccessStatusCode();
                });
            }

            return await response?.Content?.ReadAsStreamAsync();
        }
    }
}
