/*
 * Runs a Google OAuth sign-in inside a Xamarin.Forms view. Authorize swaps a container's content
 * for a WebView showing the consent page, then awaits a TaskCompletionSource. OnNavigation watches
 * each page load. When the redirect URL arrives, it trades the code for an access token through
 * RequestAccessToken, puts the old content back and completes the task. DismissAuthorize cancels
 * the pending task. Authorize sets the container, the saved view and the completion source, and
 * the handler reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using EvroTro.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace EvroTro.Services.Auth
{
    public class GoogleAuth : IGoogleAuth
    {
        private readonly WebView _webView;
        private ContentView _authViewContainer;
		private TaskCompletionSource<AuthResult> _taskCompletion;
        private View _currentView;

        public GoogleAuth()
        {
            // The consent URL is the OAuth base, then the redirect URL, then the client-id phrase,
            // then the client id, joined in that order.
            string url = AuthConstants.GoogleOAuthUrl + AppConstants.GoogleRedirectUrl +
                            AuthConstants.GoogleOAuthClientIdPhrase + AppConstants.GoogleClientId;
            // One WebView is built per instance and reused by every Authorize call, so it keeps
            // its own navigation history.
            _webView = new WebView { Source = url };
        }

        public async Task<AuthResult> Authorize(ContentView authViewContainer)
        {
            _authViewContainer = authViewContainer ?? throw new ArgumentNullException();

            // Detaching before attaching keeps the handler registered once, even when Authorize is
            // called again before cleanup.
            _webView.Navigated -= OnNavigation;
            _webView.Navigated += OnNavigation;
            _currentView = authViewContainer.Content;

            // An earlier pending call is cancelled, so its await throws TaskCanceledException.
            _taskCompletion?.TrySetCanceled();
            var taskCompletion = new TaskCompletionSource<AuthResult>();
            _taskCompletion = taskCompletion;
            
            authViewContainer.Content = _webView;

			AuthResult result;
            try
            {
                // If the task is cancelled, the exception passes to the caller after the finally
                // block runs.
                result = await taskCompletion.Task;
            }
            finally
            {
                // Cleanup runs only if no newer Authorize call has replaced the completion source.
                // Otherwise it would detach the newer call's handler and clear its container.
                if (_taskCompletion == null || _taskCompletion == taskCompletion)
                {
                    _currentView = null;
                    _authViewContainer = null;
                    _webView.Navigated -= OnNavigation;
                }
            }

            return result;
        }

        public void DismissAuthorize()
        {
            _taskCompletion?.TrySetCanceled();
            _taskCompletion = null;
        }

        /// <summary>
        /// Runs on every navigation of the web view, and a navigation to the redirect URL ends the sign-in. A URL
        /// without the code phrase yields a failed result. Being async void, exceptions here do not
        /// reach the awaiter in Authorize.
        /// </summary>
        private async void OnNavigation(object sender, WebNavigatedEventArgs e)
        {
            // Google's own pages also raise this event. Only a URL starting with the redirect URL,
            // in any letter case, ends the flow.
            if (e.Url == null || !e.Url.StartsWith(AppConstants.GoogleRedirectUrl, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            string accessToken = await RequestAccessToken(e.Url);
            if (_authViewContainer != null)
            {
                // Restores the content saved by Authorize before the WebView replaced it.
                _authViewContainer.Content = _currentView;
            }

            // TrySetResult does nothing if the task was already cancelled, and the null check
            // covers a dismissed call.
            _taskCompletion?.TrySetResult(!string.IsNullOrWhiteSpace(accessToken) ? new AuthResult(true, accessToken) : new AuthResult(false, null));
        }

        private async Task<string> RequestAccessToken(string url)
        {
            string authorizationCode = string.Empty;
            if (url.Contains(AuthConstants.GoogleOAuthCodePhrase))
            {
                // Take the '&' segment holding the code phrase and keep the text after its first
                // '='. For example, "cb?code=4%2Fab" gives "4%2Fab", which is unescaped to "4/ab"
                // below.
                authorizationCode = url.Split('&').FirstOrDefault(x => x.Contains(AuthConstants.GoogleOAuthCodePhrase)).Split('=')[1];
            }
            else
            {
                return string.Empty;
            }

            try
            {
                string requestUrl = "https://accounts.google.com/o/oauth2/token";
                var requestContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("code", Uri.UnescapeDataString(authorizationCode)),
                    new KeyValuePair<string, string>("client_id", AppConstants.GoogleClientId),
                    new KeyValuePair<string, string>("client_secret", AppConstants.GoogleClientSecret),
                    new KeyValuePair<string, string>("redirect_uri", AppConstants.GoogleRedirectUrl),
                    new KeyValuePair<string, string>("grant_type", "authorization_code")
                });
                HttpClient httpClient = new HttpClient();
                var response = await httpClient.PostAsync(requestUrl, requestContent);
                var content = await response.Content.ReadAsStringAsync();
                var jObject = JsonConvert.DeserializeObject<JObject>(content);
                // A body without the token key gives null here, and OnNavigation treats null as a
                // failed sign-in.
                return jObject.Value<string>(AuthConstants.GoogleOAuthAccessTokenPhrase);
            }
            catch (Exception)
            {
                // Any failure, including a null parse result, is swallowed. It breaks into an
                // attached debugger, then the method returns an empty string.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }

            return string.Empty;
        }
    }
}
