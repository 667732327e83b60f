using EvroTro.ViewModels;
using Xamarin.Forms;

namespace EvroTro.Pages.PurchasePage
{
    /// <summary>
    /// Account options: PurchasePageModel names this model and its command in the message it sends
    /// after a purchase, so that the shown profile is reloaded from the stored one.
    /// </summary>
    public class AccountOptionsPageModel : PageModelBase
    {
        public Command UpdateLatestUserProfileCommand => new Command(() =>
        {
            Profile.Value = _userData.LoadProfile();
        });
    }
}
