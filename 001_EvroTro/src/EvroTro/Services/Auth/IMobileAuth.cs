using System.Threading.Tasks;

namespace EvroTro.Services.Auth
{
    /// <summary>
    /// SMS verification of a phone number: request a code, then verify the code the user typed.
    /// </summary>
    public interface IMobileAuth
    {
        Task<VerificationCodeResponse> RequestVerificationCode(string phoneNumber, string applicationCulture);

        Task<VerifyCodeResponse> VerifyCode(string phoneNumber, string code);
    }
}
