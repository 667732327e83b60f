using System;
using System.Linq;
using Com.Tencent.MM.Opensdk.Openapi;
using EvroTro.Core;
using EvroTro.Helpers;
using EvroTro.Pages.CreatorPackagesPage;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.PopUpPage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTroServer;
using FFImageLoading.Forms;
using FreshMvvm;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace EvroTro.Tests
{
    [Collection(ServerCollection.Name)]
    public class AccountTests : IDisposable
    {
        public AccountTests(ServerFixture server)
        {
        }

        // Other tests sign in to WeChat as a new person each time.
        public void Dispose()
        {
            WXAPIFactory.SignedInPerson = null;
        }

        static HomePageModel3 StartHome()
        {
            AppHost.NewSignedInDevice();
            AppHost.Start();
            return AppHost.ShownModel<HomePageModel3>();
        }

        /// <summary>
        /// The Me area opens behind the parental gate: a wrong answer shakes the form and clears it, then the
        /// shown words tapped as digits in order pass and the Me tab opens.
        /// </summary>
        [Fact]
        public void ParentGateAllowsNewTryAfterWrongAnswerThenOpensMe()
        {
            var home = StartHome();
            AppHost.Tap(home.ParentCommand);
            var gate = AppHost.ShownModel<ParentVerificationPageModel>();
            var form = AppHost.ShownPage.FindByName<Grid>("ParentVerificationForm");
            var shaken = false;
            form.PropertyChanged += (s, e) => shaken |= e.PropertyName == nameof(VisualElement.TranslationX) && form.TranslationX != 0;
            var digits = AppHost.ParentGateDigits(gate);

            TapAll(gate, Wrong(digits));
            AppHost.WaitUntil(() => gate.userAnswer.Value == null && gate.VerificationCommand.CanExecute());
            Assert.True(shaken);
            Assert.Same(gate, AppHost.ShownPage.BindingContext);

            TapAll(gate, digits);
            AppHost.WaitUntil(() => home.IsMeActive.Value);
            AppHost.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 0);
        }

        [Fact]
        public void ParentGateClosesWithoutActionOnThirdWrongAnswer()
        {
            var home = StartHome();
            AppHost.Tap(home.ParentCommand);
            var gate = AppHost.ShownModel<ParentVerificationPageModel>();
            var wrong = Wrong(AppHost.ParentGateDigits(gate));

            for (int i = 0; i < 2; i++)
            {
                TapAll(gate, wrong);
                AppHost.WaitUntil(() => gate.userAnswer.Value == null && gate.VerificationCommand.CanExecute());
                Assert.Same(gate, AppHost.ShownPage.BindingContext);
            }
            TapAll(gate, wrong);

            AppHost.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 0);
            AppHost.WaitUntil(() => home.IsEnableParentCommand.Value);
            Assert.False(home.IsMeActive.Value);
        }

        /// <summary>
        /// The bind entry of the Me area opens the bind agreement, which goes on only once its notice box is
        /// ticked. On Android outside the Chinese market (the release build) the bind choice it opens offers
        /// neither WeChat nor Apple.
        /// </summary>
        [Fact]
        public void BindAgreementNeedsTickAndChoiceOffersNoSignInOnAndroid()
        {
            var home = StartHome();
            AppHost.Tap(home.BindAccountCommand, null);
            var agreement = AppHost.ShownModel<AgreementPopupBasePageModel>();

            AppHost.Tap(agreement.AgreeCommand);
            AppHost.WaitUntil(() => agreement.ShowNoticeUserAgreePolicy.Value && agreement.AgreeCommand.CanExecute());
            Assert.Same(agreement, AppHost.ShownPage.BindingContext);

            var choice = TickAndAgree();
            Assert.False(choice.showBindWechat.Value);
            Assert.False(choice.showApple.Value);
        }

        /// <summary>
        /// On the Chinese market the bind choice offers WeChat: the first sign-in binds the WeChat account to
        /// this guest (server and profile, shown in the Me area); the same WeChat person on a new install
        /// restores that player instead of the new guest, without VIP as the server lists no VIP product.
        /// </summary>
        [Fact]
        public void WeChatBindThenSamePersonOnNewInstallRestoresPlayer()
        {
            WXAPIFactory.SignedInPerson = "person-" + Guid.NewGuid().ToString("N");
            var home = StartHome();
            var first = new UserData().LoadProfile();

            BindWeChat(home);

            var bound = new UserData().LoadProfile();
            var player = ServerState.FindByToken(first.AccessToken);
            Assert.Equal("wx-" + WXAPIFactory.SignedInPerson, player.BindUserId);
            Assert.Equal(player.BindUserId, bound.BindAccountUserId);
            Assert.Equal(player.BindUsername, bound.BindAccountUsername);
            Assert.Equal(BindAccountType.Wechat, bound.BindAccountTypeId);
            Assert.Equal(first.AccessToken, bound.AccessToken);
            AppHost.WaitUntil(() => home.IsBindAccount.Value && home.BindAccountUsername.Value == bound.BindAccountUsername);

            home = StartHome();
            var guest = new UserData().LoadProfile();
            BindWeChat(home);

            AppHost.WaitUntil(() => new UserData().LoadProfile().AccessToken == first.AccessToken);
            var restored = new UserData().LoadProfile();
            Assert.NotEqual(guest.AccessToken, restored.AccessToken);
            Assert.Equal(first.GuestId, restored.GuestId);
            Assert.Equal(bound.BindAccountUserId, restored.BindAccountUserId);
            Assert.Equal(first.AccessToken, AppConstants.EvroTroApiToken);
            Assert.False(restored.IsUserVip);
            Assert.False(ServerState.FindByToken(guest.AccessToken).IsBound);
        }

        [Fact]
        public void RestoredPlayerIsVipWhenServerListsVipProduct()
        {
            WXAPIFactory.SignedInPerson = "person-" + Guid.NewGuid().ToString("N");
            var owner = ServerState.AddGuest("Android", "device-" + Guid.NewGuid().ToString("N"), true);
            lock (ServerState.Gate)
            {
                owner.BindTypeId = (int)BindAccountType.Wechat;
                owner.BindUserId = "wx-" + WXAPIFactory.SignedInPerson;
            }
            ServerState.RecordPurchase(owner.Token, AppConstants.VIPAccountProductId, "purchase-" + owner.Id);
            var home = StartHome();

            BindWeChat(home);

            AppHost.WaitUntil(() => new UserData().LoadProfile().AccessToken == owner.Token);
            AppHost.WaitUntil(() => new UserData().LoadProfile().IsUserVip);
            AppHost.WaitUntil(() => home.IsVipActivated.Value);
        }

        /// <summary>
        /// A bound player taps the bind entry of the Me area: the unbind popup's OK unbinds on the server,
        /// clears the profile's bind fields, and the Me area offers binding again.
        /// </summary>
        [Fact]
        public void UnbindClearsBindFieldsOnServerAndDevice()
        {
            AppHost.NewSignedInDevice();
            var data = new UserData();
            var profile = data.LoadProfile();
            profile.BindAccountUserId = "wx-unbind-" + Guid.NewGuid().ToString("N");
            profile.BindAccountUsername = "WeChat person";
            profile.BindAccountTypeId = BindAccountType.Wechat;
            data.SaveProfile(profile);
            var player = ServerState.FindByToken(profile.AccessToken);
            lock (ServerState.Gate)
            {
                player.BindTypeId = (int)BindAccountType.Wechat;
                player.BindUserId = profile.BindAccountUserId;
            }
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            AppHost.WaitUntil(() => home.IsBindAccount.Value);

            AppHost.Tap(home.BindAccountCommand, null);
            AppHost.Tap(AppHost.ShownModel<UnbindAccountPageModel>().OkCommand);
            AppHost.WaitUntil(() => !home.IsBindAccount.Value);

            Assert.False(player.IsBound);
            var cleared = new UserData().LoadProfile();
            Assert.True(string.IsNullOrEmpty(cleared.BindAccountUserId));
            Assert.True(string.IsNullOrEmpty(cleared.BindAccountUsername));
            Assert.Null(cleared.BindAccountTypeId);
            Assert.Equal(profile.AccessToken, cleared.AccessToken);
            Assert.Equal(AppResources.bindaccount, home.BindAccountTitle.Value);
        }

        /// <summary>
        /// A package downloaded through the app (level card, package tap) is in my packages and the player's
        /// library; the delete popup's OK removes it on the server and from my packages, and the stored store
        /// package counts as not downloaded. The popup has no route: a caller pushes its page model.
        /// </summary>
        [Fact]
        public void DeletePackageRemovesItFromMyPackagesAndServer()
        {
            var home = StartHome();
            AppHost.WaitUntil(() => home.LanguageLevelPackageItem.Value != null);
            AppHost.Tap(home.NavigateToLanguagePackagesCommand, home.LanguageLevelPackageItem.Value.First(e => e.Level.Value == 1));
            var packages = AppHost.ShownModel<CreatorPackagesPageModel3>(20);
            AppHost.WaitUntil(() => packages.SamanthaPackageItemV2.Value != null && packages.SamanthaPackageItemV2.Value.Any());
            var id = packages.SamanthaPackageItemV2.Value.First().Package.Id;
            AppHost.Tap(packages.NavigateToGamePageWithPackageCommand, packages.SamanthaPackageItemV2.Value.First().Package);
            AppHost.Tap(AppHost.ShownModel<MessageBoxPageModel>(30).OKCommand);
            var player = ServerState.FindByToken(AppConstants.EvroTroApiToken);
            Assert.Contains(id, new MyPackagesData().LoadPackages().Select(p => p.Id));
            Assert.Contains(id, player.Library);

            var popup = (PopupPage)FreshPageModelResolver.ResolvePageModel<DeleteMyPackagePageModel>();
            var delete = (DeleteMyPackagePageModel)popup.BindingContext;
            delete.DeletePackage = new PackagesData().LoadPackage(id);
            PopupNavigation.Instance.PushAsync(popup).Wait();
            AppHost.Tap(delete.OkCommand);

            AppHost.WaitUntil(() => !new MyPackagesData().LoadPackages().Any(p => p.Id == id));
            AppHost.WaitUntil(() => { lock (ServerState.Gate) return !player.Library.Contains(id); });
            AppHost.WaitUntil(() => !new PackagesData().LoadPackage(id).Downloaded);
            AppHost.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 0);
        }

        static int[] Wrong(int[] digits) => digits.Select((d, i) => i == 0 ? d % 9 + 1 : d).ToArray();

        static void TapAll(ParentVerificationPageModel gate, int[] digits)
        {
            foreach (var digit in digits)
            {
                AppHost.WaitUntil(() => gate.VerificationCommand.CanExecute());
                AppHost.Tap(gate.VerificationCommand, digit.ToString());
            }
        }

        static ChooseBindAccountPageModel TickAndAgree()
        {
            var agreement = AppHost.ShownModel<AgreementPopupBasePageModel>();
            AppHost.ShownPage.FindByName<CheckBox>("checkNoticeAgreement").IsChecked = true;
            AppHost.Tap(agreement.AgreeCommand);
            return AppHost.ShownModel<ChooseBindAccountPageModel>();
        }

        // The Chinese market (a CN build) shows the WeChat option; its tap signs in through WeChat and binds.
        static void BindWeChat(HomePageModel3 home)
        {
            Settings.IsChineseMarket = true;
            AppHost.Tap(home.BindAccountCommand, null);
            var choice = TickAndAgree();
            Assert.True(choice.showBindWechat.Value);
            AppHost.Tap(choice.BindWechatCommand, AppHost.ShownPage.FindByName<CachedImage>("BindImage"));
            AppHost.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 0, 20);
        }
    }
}
