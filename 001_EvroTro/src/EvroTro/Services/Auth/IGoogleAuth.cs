using System.Threading.Tasks;
using Xamarin.Forms;

namespace EvroTro.Services.Auth
{
    /// <summary>
    /// Google sign-in shown inside the given container; DismissAuthorize cancels it.
    /// </summary>
    public interface IGoogleAuth
    {
        Task<AuthResult> Authorize(ContentView authViewContainer);

        void DismissAuthorize();
    }
}
