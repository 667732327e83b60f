/*
 * Plain property bag for an Apple account, holding the user details, the tokens and a state value,
 * with the identity token kept as a decoded JwtToken.
 */
namespace EvroTro.Services.Network.Models
{
    public class AppleAccount
    {
        public AppleAccount()
        {

        }

        public string Email { get; set; }
        public string Name { get; set; }
        public JwtToken IdToken { get; set; }
        public string RealUserStatus { get; set; }
        public string UserId { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string State { get; set; }
        /// <summary>
        /// Starts as an empty string, not null, so an unset error reads as empty.
        /// </summary>
        public string Error { get; set; } = string.Empty;
    }
}
