/*
 * Makes the update popup's OK action open a fixed link with the device's default handler, ignoring
 * any exception the call throws.
 */
using System;
using System.Threading.Tasks;
using EvroTro.Pages.Abstractions;
using Xamarin.Forms;

namespace EvroTro.Pages.PopUpPage
{
    public class UpdateAppPageModel : OkCancelPopupPageModel
    {
        protected override async Task OnOk()
        {
            try
            {
                var link = new Uri("https://www.updates.example/applink");
                Device.OpenUri(link);
            }
            catch (Exception)
            {
            }
        }
    }
}
