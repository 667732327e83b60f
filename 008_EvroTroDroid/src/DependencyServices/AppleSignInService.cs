/*
 * Implements the sign-in interface on Android without performing any sign-in. Callback returns
 * false for every URL and SignInAsync completes immediately with a null account, so callers must
 * handle null.
 */
using System.Threading.Tasks;
using EvroTro.Interfaces;
using EvroTro.Services.Network.Models;
[assembly: Xamarin.Forms.Dependency(typeof(EvroTro.Droid.DependencyServices.AppleSignInService))]
namespace EvroTro.Droid.DependencyServices
{
    public class AppleSignInService : IAppleSignInService
    {
        public bool Callback(string url)
        {
            return false;
        }

        public Task<AppleAccount> SignInAsync()
        {
            return Task.FromResult<AppleAccount>(null);
        }
    }
}
