using System.Threading.Tasks;
using SimpleAuth;

namespace EvroTro.Services.Auth
{
    /// <summary>
    /// A social sign-in through SimpleAuth: Auth signs in, GetUserInfo reads the profile with the
    /// token, Logout forgets the account.
    /// </summary>
    public interface IEvroTroSocialAuth
    {
        OAuthApi SocialAuthApi { get; set; }

        string Token { get; set; }

        Task<OAuthAccount> Auth();

        Task<string> GetUserInfo();

        void Logout();
    }
}
