// Stand-in for SimpleAuth (Clancey.SimpleAuth), the OAuth sign-in client, written from EvroTro's call
// sites only. Signing in needs a browser, which a headless host has not, so Authenticate ends as a
// dismissed sign-in does (TaskCanceledException) and no account is ever held; Get needs a signed-in
// account, and the provider's web API is not reachable from here either.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace SimpleAuth
{
    public class OAuthAccount
    {
    }

    public abstract class OAuthApi
    {
        protected OAuthApi(string identifier)
        {
            Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
        }

        internal string Identifier { get; }

        public OAuthAccount CurrentOAuthAccount { get; private set; }

        public bool HasAuthenticated => CurrentOAuthAccount != null;

        public Task<OAuthAccount> Authenticate()
        {
            return Task.FromException<OAuthAccount>(new TaskCanceledException("Sign-in was dismissed: there is no browser to show the provider's page."));
        }

        public Task<string> Get(string path, Dictionary<string, string> queryParameters = null, Dictionary<string, string> headers = null, bool authenticated = true)
        {
            if (authenticated && !HasAuthenticated)
            {
                return Task.FromException<string>(new InvalidOperationException($"GET {path}: not signed in to {Identifier}."));
            }

            return Task.FromException<string>(new HttpRequestException($"GET {path}: the provider's API is not reachable from this host."));
        }

        /// <summary>Forgets the stored account.</summary>
        public void ResetData()
        {
            CurrentOAuthAccount = null;
        }

        public void Logout()
        {
            CurrentOAuthAccount = null;
        }
    }
}

namespace SimpleAuth.Providers
{
    public class FacebookAuthenticator
    {
        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public Uri RedirectUrl { get; set; }

        public List<string> Scope { get; set; }
    }

    public class FacebookApi : OAuthApi
    {
        public FacebookApi(string identifier, FacebookAuthenticator authenticator) : base(identifier)
        {
            Authenticator = authenticator ?? throw new ArgumentNullException(nameof(authenticator));
        }

        public FacebookApi(string identifier, string clientId, string clientSecret)
            : this(identifier, new FacebookAuthenticator { ClientId = clientId, ClientSecret = clientSecret })
        {
        }

        internal FacebookAuthenticator Authenticator { get; }
    }
}
