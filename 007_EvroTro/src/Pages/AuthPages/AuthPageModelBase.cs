using EvroTro.Services.Auth.Models;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.ViewModels;
using FreshMvvm;
using Xamarin.Forms.Internals;

namespace EvroTro.Pages.AuthPages
{
    public class AuthPageModelBase : PageModelBase
    {
#if EVROTRO_OTHER_VERSION
        protected void CheckUpdateUserProfile(UserProfile evroTroProfile, IUserData userData,
            RegistrationMethod regMethod, string phoneNumber, string weChatUsername, string facebookUserName)
        {
            // Fill-in runs when the server profile has no name, or on every phone registration.
            // Otherwise the profile is saved exactly as received.
            if (string.IsNullOrWhiteSpace(evroTroProfile.FullName) || regMethod == RegistrationMethod.Phone)
            {
                var facebookProfile = userData.GetUserProfileInfo();

                // Keeps the server's id when no account is stored locally.
                evroTroProfile.EvroTroId =
                    userData.AccountStored?.EvroTroID ?? evroTroProfile.EvroTroId;

                // Only a blank name triggers the copy, so a phone sign-in that already has a name
                // keeps its own name and e-mail.
                if (string.IsNullOrWhiteSpace(evroTroProfile.FullName))
                {
                    if (string.IsNullOrWhiteSpace(evroTroProfile.Email) ||
                        !StringExtensions.IsValidEmail(evroTroProfile.Email))
                    evroTroProfile.Email = facebookProfile.Email;

                    evroTroProfile.FullName = facebookProfile.Name;
                }
                userData.UpdateUserProfileInfo(evroTroProfile, regMethod, phoneNumber, weChatUsername, facebookUserName);
                return;
            }

            var localUserData = userData.GetUserProfileInfo();
            userData.UpdateUserProfileInfo(evroTroProfile, regMethod, phoneNumber, weChatUsername, facebookUserName);
        }
#endif
    }
}
