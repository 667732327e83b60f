/*
 * Backs the side menu: it builds a platform-dependent list of menu entries, each tied to a
 * command, keeps the locally stored user profile, and exposes a command to open the profile.
 * Choosing an entry clears the selection and runs that entry's command. Every command ends in
 * OpenOperation, which finds the enclosing MasterDetailPage, closes its drawer, then acts on the
 * chosen operation. The profile is read from local user data once at construction and again
 * whenever the local-data update message arrives.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.ViewModels;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.PurchasePage;
using FreshMvvm;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Reactive.Bindings;
using Xamarin.Forms;

namespace EvroTro.Pages.MenuPage
{
	public class MenuPageModel : PageModelBase
	{
        private readonly IUserData userData;
        private readonly IEvroTroApi evroTroApi;
        private readonly ISharing sharingAppService;

        /// <summary>
        /// Subscribed in the constructor, so invoking it opens the Profile operation.
        /// </summary>
        private readonly AsyncReactiveCommand navigateToProfileCommand = new AsyncReactiveCommand();
        private readonly ReactiveProperty<string> profileImage = new ReactiveProperty<string>();
        private readonly ReactiveProperty<string> profileName = new ReactiveProperty<string>();
        private readonly ReactiveProperty<MenuItemViewModel> selectedMenuItem = new ReactiveProperty<MenuItemViewModel>();
        /// <summary>
        /// Fixed at construction. On Android it holds five entries with Purchases first; other
        /// platforms get four entries and no purchase entry.
        /// </summary>
        private readonly MenuItemViewModel[] menuItems;
        private UserProfileV2 profile;

        private enum MenuItemOperation
		{
			Purchases,
			Settings,
			Achievements,
			RateUs,
			Share,
			Logout,
			Profile
		}

        public MenuPageModel(IUserData userData, IEvroTroApi evroTroApi, ISharing sharingAppService)
        {
            this.userData = userData;
            this.evroTroApi = evroTroApi;
            this.sharingAppService = sharingAppService;

            // The Android Settings, RateUs and Share entries call OpenOperation through lambdas
            // rather than the named helper methods, but they reach the same operations.
            if (Device.RuntimePlatform == Device.Android)
            {
                this.menuItems = new[]
                {
                    new MenuItemViewModel(ImageSource.FromFile(Images.Price), AppResources.PURCHASE,
                        PurchasesCommand),
                    new MenuItemViewModel(ImageSource.FromFile(Images.Setting), AppResources.SETTING,
                        () => OpenOperation(MenuItemOperation.Settings)),
                    new MenuItemViewModel(ImageSource.FromFile(Images.Star), AppResources.RATEUS,
                        () => OpenOperation(MenuItemOperation.RateUs)),
                    new MenuItemViewModel(ImageSource.FromFile(Images.Share), AppResources.SHARETHISAPP,
                        () => OpenOperation(MenuItemOperation.Share)),
                    new MenuItemViewModel(ImageSource.FromFile(Images.Logout), AppResources.LOGOUT, LogOutCommand)
                };
            }
            else
            {
                this.menuItems = new[]
                {
                    new MenuItemViewModel(ImageSource.FromFile(Images.Setting), AppResources.SETTING, SettingsCommand),
                    new MenuItemViewModel(ImageSource.FromFile(Images.Star), AppResources.RATEUS, RateUsCommand),
                    new MenuItemViewModel(ImageSource.FromFile(Images.Share), AppResources.SHARETHISAPP, ShareAppCommand),
                    new MenuItemViewModel(ImageSource.FromFile(Images.Logout), AppResources.LOGOUT, LogOutCommand)
                };
            }

            // The null filter matters because the handler itself sets the value back to null,
            // which pushes null through this subscription again. Clearing the value leaves no
            // lasting selection, so tapping the same entry again registers as a fresh change.
            SelectedMenuItem
                .Where(e => e != null)
                .Subscribe(e =>
                {
                    SelectedMenuItem.Value = null;
                    e.Command.Execute();
                });

            // The profile is loaded once here, and the subscription below reloads it each time an
            // IUserData sender posts the local-data update message.
            LoadProfile();
            MessagingCenter.Subscribe<IUserData>(this, Constants.LocalDataUpdateMessage,
                ProfileDataChanged);
            NavigateToProfileCommand.Subscribe(() => OpenOperation(MenuItemOperation.Profile));
        }

        public AsyncReactiveCommand NavigateToProfileCommand => this.navigateToProfileCommand;

        public ReactiveProperty<string> ProfileImage => this.profileImage;

        public ReactiveProperty<string> ProfileName => this.profileName;

        public ReactiveProperty<MenuItemViewModel> SelectedMenuItem => this.selectedMenuItem;

        public MenuItemViewModel[] MenuItems => this.menuItems;

        public UserProfileV2 Profile => this.profile;

		/// <summary>
		/// The sender is ignored; the profile is always reread from the injected userData.
		/// </summary>
		private async void ProfileDataChanged(IUserData sender)
		{
            LoadProfile();
		}

        private void SetProfile(UserProfileV2 profile)
        {
            this.profile = profile;
        }

        /// <summary>
        /// Replaces the cached profile wholesale with whatever userData returns.
        /// </summary>
        private void LoadProfile()
        {
            SetProfile(this.userData.LoadProfile());
        }

        private Task PurchasesCommand()
        {
            return OpenOperation(MenuItemOperation.Purchases);
        }

        private Task ShareAppCommand()
        {
            return OpenOperation(MenuItemOperation.Share);
        }

        private Task LogOutCommand()
        {
            return OpenOperation(MenuItemOperation.Logout);
        }

        private Task SettingsCommand()
        {
            return OpenOperation(MenuItemOperation.Settings);
        }

        private Task RateUsCommand()
        {
            return OpenOperation(MenuItemOperation.RateUs);
        }

		/// <summary>
		/// Walks the Parent chain upward from CurrentPage until it reaches a MasterDetailPage or
		/// runs out of parents. If there is no such ancestor, the drawer stays as it is, and
		/// Settings and Profile resolve to nothing below.
		/// </summary>
		private async Task OpenOperation(MenuItemOperation operation)
		{
            var element = this.CurrentPage as Element;
            while (element != null && !(element is MasterDetailPage))
            {
                element = element.Parent;
            }

            var masterDetailPage = element as MasterDetailPage;

		    if (masterDetailPage != null)
            {
                masterDetailPage.IsPresented = false;
            }

			// The drawer is already closed before dispatch. Any value outside the listed cases
			// throws ArgumentOutOfRangeException.
			switch (operation)
			{
				case MenuItemOperation.Achievements:
					break;
				case MenuItemOperation.RateUs:
					Helpers.Common.StoreReview();
					break;
				case MenuItemOperation.Purchases:
					// The purchase popup runs its own parent check before buying.
					await PopupNavigation.Instance.PushAsync((PopupPage)FreshPageModelResolver.ResolvePageModel<PurchasePageModel>());
					break;
				case MenuItemOperation.Settings:
				case MenuItemOperation.Profile:
					// Settings and profile live in the Me area of the home page, opened through its
					// parent check.
					var homePage = (masterDetailPage?.Detail as NavigationPage)?.RootPage;
					(homePage?.GetModel() as HomePageModel3)?.ParentCommand.Execute();
					break;
                // Sharing is handed off entirely to the injected sharing service.
                case MenuItemOperation.Share:
                    this.sharingAppService.ShareApp();
                    break;
                case MenuItemOperation.Logout:
				    // Awaited, so the task returned by OpenOperation, and by LogOutCommand,
				    // finishes only after LogOut completes.
				    await LogOut();
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(operation), operation, null);
			}
		}
	}
}
