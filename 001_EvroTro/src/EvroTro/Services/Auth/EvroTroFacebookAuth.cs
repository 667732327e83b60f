/*
 * Wraps a SimpleAuth Facebook API object to sign a user in, read their profile and sign them out.
 * The constructor picks the API setup for the running platform. Auth, GetUserInfo and Logout then
 * share the same SocialAuthApi instance. GetUserInfo returns data only once that instance reports
 * HasAuthenticated, so Auth has to succeed first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SimpleAuth;
using SimpleAuth.Providers;
using Xamarin.Forms;
using EvroTro.Core;

namespace EvroTro.Services.Auth
{
    public class EvroTroFacebookAuth : IEvroTroSocialAuth
    {
        public OAuthApi SocialAuthApi { get; set; }
        public string Token { get; set; }

        public EvroTroFacebookAuth()
        {
            // On UWP an explicit authenticator supplies the redirect URL and the requested scopes,
            // while other platforms pass only the client id and secret.
            if (Device.RuntimePlatform == "UWP")
            {
                var fbAuthenticator = new FacebookAuthenticator
                {
                    ClientId = AppConstants.FacebookClientId,
                    ClientSecret = AppConstants.FacebookClientSecret,
                    RedirectUrl = new Uri("https://www.facebook.com/connect/login_success.html"),
                    Scope = new List<string> { "email", "publish_actions"}
                };

                this.SocialAuthApi = new FacebookApi("OAuthProviders", fbAuthenticator);
            }
            else
            {
                this.SocialAuthApi = new FacebookApi("OAuthProviders", AppConstants.FacebookClientId, AppConstants.FacebookClientSecret);
            }
        }

        public async Task<OAuthAccount> Auth()
        {
            try
            {
                await this.SocialAuthApi.Authenticate();
            }
            catch (TaskCanceledException)
            {
                //This indicates that the authentication was canceled.
            }

            // A cancelled sign-in is swallowed above, so the caller gets null just as for any
            // other unauthenticated outcome.
            return this.SocialAuthApi.HasAuthenticated ? this.SocialAuthApi.CurrentOAuthAccount : null;
        }

        public async Task<string> GetUserInfo()
        {
            string result;

            if (this.SocialAuthApi.HasAuthenticated)
            {
                result = await this.SocialAuthApi.Get("me", null, null, true);

                return result;
            }

            // Returns an empty string rather than null when no account is signed in.
            return string.Empty;
        }

        public void Logout()
        {
            // Checked because SocialAuthApi has a public setter and may be null.
            if (this.SocialAuthApi != null)
            {
                this.SocialAuthApi.ResetData();
                this.SocialAuthApi.Logout();
            }
        }
    }
}
