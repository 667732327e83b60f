using System.Threading.Tasks;
using Xamarin.Forms;

namespace EvroTro.Services.Auth
{
    /// <summary>
    /// Facebook sign-in shown inside the given container; DismissAuthorize cancels it.
    /// </summary>
    public interface IFacebookAuth
    {
        Task<AuthResult> Authorize(ContentView authViewContainer);

        void DismissAuthorize();
    }
}
