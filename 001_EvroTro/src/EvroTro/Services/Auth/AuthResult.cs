/*
 * Carries the outcome of one sign-in attempt: a success flag and the access token, both fixed when
 * constructed.
 */
namespace EvroTro.Services.Auth
{
    public class AuthResult
    {
        public readonly bool IsAuthenticated;
        public readonly string AccessToken;

        public AuthResult(bool isAuthenticated, string accessToken)
        {
            this.IsAuthenticated = isAuthenticated;
            this.AccessToken = accessToken;
        }
    }
}
