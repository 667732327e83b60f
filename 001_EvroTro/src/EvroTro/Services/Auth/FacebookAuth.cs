/*
 * Runs a Facebook implicit-grant sign-in inside the app by swapping a host ContentView's content
 * for a WebView that shows the OAuth dialog. Authorize installs the WebView, keeps the previous
 * content and awaits a TaskCompletionSource. OnNavigated checks each navigation for an access
 * token in the URL fragment, puts the old content back and completes that task. DismissAuthorize
 * cancels the pending task and restores the content, which makes Authorize return null. The fields
 * hold this in-flight state that the three methods share.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using EvroTro.Core;

namespace EvroTro.Services.Auth
{
    public class FacebookAuth : IFacebookAuth
    {
        private readonly WebView _webView;
        private ContentView _authContainer;
        private TaskCompletionSource<AuthResult> _authorisingTask;
        private View _oldView;

        public FacebookAuth()
        {
            // response_type=token asks Facebook to put the token in the redirect URL's fragment,
            // which is where OnNavigated looks for it.
            var authUrl = "https://www.facebook.com/dialog/oauth"
                        + "?client_id=" + AppConstants.FacebookClientId
                        + "&display=page"
                        + "&response_type=token"
                        + "&redirect_uri=" + AppConstants.FacebookRedirectUrl;

            _webView = new WebView
            {
                Source = authUrl
            };
        }

        /// <summary>
        /// Will show authorisation in authViewContainer, which probably contains 
        /// whole your application content.
        /// </summary>
        public async Task<AuthResult> Authorize(ContentView authViewContainer)
        {
            if (authViewContainer == null) { throw new ArgumentNullException(); }

            _webView.Navigated += OnNavigated;

            _authContainer = authViewContainer;
            _oldView = authViewContainer.Content;

            // Cancels a still-pending earlier request, so its awaiter returns null before this
            // request takes over the shared fields.
            _authorisingTask?.TrySetCanceled();
            _authorisingTask = new TaskCompletionSource<AuthResult>();

            authViewContainer.Content = _webView;

            try
            {
                var result = await _authorisingTask.Task;

                // The shared state is cleared here only after a result arrives, not on the
                // cancelled path.
                _oldView = null;
                _authContainer = null;
                _authorisingTask = null;

                _webView.Navigated -= OnNavigated;
                return result;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
        }

        public void DismissAuthorize()
        {
            _authorisingTask?.TrySetCanceled();
            _authorisingTask = null;
            if (_authContainer != null)
            {
                _authContainer.Content = _oldView;
            }
        }

        private void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Navigations with no token in the URL are ignored, so the dialog's own pages load
            // normally.
            if (e.Url.Contains("#access_token="))
            {
                string accessToken = GetAccessTokenFromUrl(e.Url);
                if (_authContainer != null)
                {
                    _authContainer.Content = _oldView;
                }

                // A blank token still completes the task, but with IsAuthenticated false.
                _authorisingTask?.TrySetResult
                (
                    !string.IsNullOrWhiteSpace(accessToken) ?
                    new AuthResult(true, accessToken) :
                    new AuthResult(false, null)
                );
            }
        }

        private string GetAccessTokenFromUrl(string url)
        {
            var uri = new Uri(url);
            string fragment = uri.Fragment;
            int marker = fragment.IndexOf("#access_token=");
            if (marker < 0) { marker = fragment.IndexOf("&access_token="); }
            if (marker >= 0)
            {
                // 14 is the length of both "#access_token=" and "&access_token=", so start lands
                // on the token's first character. For example, the fragment
                // "#access_token=abc&expires_in=60" gives marker 0, start 14, end 17, length 3 and
                // the token "abc".
                int start = marker + 14;
                int end = fragment.IndexOf('&', start);
                // When no '&' follows, the token runs to the end of the fragment.
                int length = (end > start ? end : fragment.Length) - start;

                return fragment.Substring(start, length);
            }
            else
            {
                // Returns empty when access_token is not preceded by '#' or '&' in the fragment, which
                // OnNavigated reports as a failed sign-in.
                return string.Empty;
            }
        }
    }
}
