/*
 * Checks which root page the app starts on. A device with no stored profile starts on the welcome
 * page inside a navigation container. A stored profile with an access token starts the
 * master-detail home shell and loads that token into the API token constant.
 */
using EvroTro.Pages.WelcomePage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using FreshMvvm;
using Xunit;

namespace EvroTro.Tests
{
    [Collection(ServerCollection.Name)]
    public class AppStartTests
    {
        public AppStartTests(ServerFixture server)
        {
        }

        [Fact]
        public void FirstLaunchShowsWelcomePage()
        {
            AppHost.NewDevice();

            AppHost.Start();

            var container = Assert.IsType<FreshNavigationContainer>(Xamarin.Forms.Application.Current.MainPage);
            Assert.IsType<WelcomePage2>(container.CurrentPage);
        }

        [Fact]
        public void StoredProfileWithTokenShowsHomeShell()
        {
            AppHost.NewDevice();
            // A profile with only a guest id and a token is enough to skip the welcome page.
            new UserData().SaveProfile(new UserProfileV2 { GuestId = "guest-7", AccessToken = "token-7" });

            AppHost.Start();

            Assert.IsType<FreshMasterDetailNavigationContainer>(Xamarin.Forms.Application.Current.MainPage);
            Assert.Equal("token-7", Core.AppConstants.EvroTroApiToken);
        }
    }
}
