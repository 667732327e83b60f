/*
 * Starts a sign-in that returns an account; Callback takes a URL and returns a bool.
 */
using System.Threading.Tasks;
using EvroTro.Services.Network.Models;

namespace EvroTro.Interfaces
{
    public interface IAppleSignInService
    {
        bool Callback(string url);

        Task<AppleAccount> SignInAsync();
    }
}
