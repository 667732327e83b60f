// Jobs of the VIP purchase: Google Play billing outside the Chinese market, Alipay inside it, restore from the Me area.
// Every payment stand-in answers cancelled; only ServerState.RecordPurchase makes a purchase exist.
using System;
using System.Linq;
using EvroTro.Core;
using EvroTro.Helpers;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.PopUpPage;
using EvroTro.Pages.PurchasePage;
using EvroTro.Services.Data;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using EvroTroServer;
using FFImageLoading.Forms;
using FreshMvvm;
using Xamarin.Forms;
using Xunit;

namespace EvroTro.Tests
{
    /// <summary>
    /// Joins the server collection, so these tests share one running server and never run alongside
    /// the other classes in it. That matters because they depend on the global API token and on
    /// Settings.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class PurchaseTests
    {
        /// <summary>
        /// Takes the fixture only so that xunit starts the server before these tests; nothing is
        /// kept.
        /// </summary>
        public PurchaseTests(ServerFixture server)
        {
        }

        [Fact]
        public void UnpaidGooglePlayPurchaseLeavesProfileNonVip()
        {
            AppHost.NewSignedInDevice();
            AppHost.Start();
            var player = ServerState.FindByToken(AppConstants.EvroTroApiToken);
            // LaunchedSkus is static and the device setup does not clear it, so its size is noted
            // here. Skip below then keeps only the launches made by this test.
            var launched = Com.Android.Billingclient.Api.BillingClient.LaunchedSkus.Count;

            var purchase = OpenPurchasePageAndBuy();
            var message = AppHost.ShownModel<MessageBoxPageModel>();

            Assert.Equal(Com.Android.Billingclient.Api.BillingClient.ListedPrice, purchase.ProductPrice.Value);
            // Single fails unless exactly one launch happened, and that launch must be for the VIP
            // product.
            Assert.Equal(AppConstants.VIPAccountProductId, Com.Android.Billingclient.Api.BillingClient.LaunchedSkus.Skip(launched).Single());
            // Orders is read under ServerState.Gate because the server answers the app's requests
            // on other threads.
            lock (ServerState.Gate)
            {
                // The order exists on the server although no purchase was recorded, so an order
                // alone must not make the profile VIP.
                Assert.Contains(ServerState.Orders.Values, o => o.PlayerId == player.Id && o.ProductId == AppConstants.VIPAccountProductId);
            }
            Assert.False(string.IsNullOrEmpty(message.Message.Value));
            Assert.False(new UserData().LoadProfile().IsUserVip);
            AppHost.Tap(message.OKCommand);
            AppHost.WaitUntil(() => AppHost.ShownPage is HomePage3);
        }

        [Fact]
        public void AlipayPurchaseRecordedOnServerMakesProfileVip()
        {
            AppHost.NewSignedInDevice();
            AppHost.Start();
            // Binding first keeps the Chinese-market flow from stopping at the bind agreement,
            // which the next test shows happens for an unbound player.
            AppHost.BindOnServer();
            // Recorded before paying, so the server already holds the VIP purchase while the app's
            // Alipay flow runs; the profile turning VIP below rests on this record.
            ServerState.RecordPurchase(AppConstants.EvroTroApiToken, AppConstants.VIPAccountProductId, null);
            // IsChineseMarket is a global setting. The finally block sets it back to false even
            // when an assertion fails, so later tests run outside the Chinese market.
            Settings.IsChineseMarket = true;
            try
            {
                var purchase = OpenPurchasePageAndBuy();
                // Waits for the payment bottom sheet, then checks that the price is the fixed
                // Chinese one rather than the billing client's listed price.
                AppHost.WaitUntil(() => purchase.IsShowBottomSheet.Value);
                Assert.Equal(AppConstants.ProductChinesePrice, purchase.ProductPrice.Value);

                AppHost.Tap(purchase.AlipayCommand, (Xamarin.Forms.View)purchase.CurrentPage.FindByName("FirstPaymentButton"));

                AppHost.WaitUntil(() => AppHost.ShownModel<MessageBoxPageModel>().Message.Value == AppResources.msgPurchaseSuccess);
                // Uses WaitUntil because the profile may be saved by the app's background work.
                AppHost.WaitUntil(() => new UserData().LoadProfile().IsUserVip);
            }
            finally
            {
                Settings.IsChineseMarket = false;
            }
        }

        [Fact]
        public void ChineseMarketSendsUnboundPlayerToBindBeforePaying()
        {
            AppHost.NewSignedInDevice();
            AppHost.Start();
            // No BindOnServer call here, so the player stays unbound.
            var player = ServerState.FindByToken(AppConstants.EvroTroApiToken);
            Settings.IsChineseMarket = true;
            try
            {
                OpenPurchasePageAndBuy();
                var agreement = AppHost.ShownModel<AgreementPopupBasePageModel>();

                Assert.True(agreement.IsBindAccountAgreementPage.Value);
                lock (ServerState.Gate)
                {
                    // There is no order at all for the player: the app stops at the agreement
                    // before any payment starts.
                    Assert.DoesNotContain(ServerState.Orders.Values, o => o.PlayerId == player.Id);
                }
                agreement.CurrentPage.FindByName<Xamarin.Forms.CheckBox>("checkNoticeAgreement").IsChecked = true;
                AppHost.Tap(agreement.AgreeCommand);
                // ShownModel times out unless the bind chooser appears, so this line is the
                // assertion.
                AppHost.ShownModel<ChooseBindAccountPageModel>();
            }
            finally
            {
                Settings.IsChineseMarket = false;
            }
        }

        [Fact]
        public void RestoreFromServerMakesVipOnlyForTheVipProduct()
        {
            AppHost.NewSignedInDevice();
            AppHost.Start();
            var home = AppHost.ShownModel<HomePageModel3>();
            AppHost.BindOnServer();
            Settings.IsChineseMarket = true;
            try
            {
                // A one-month product, not the VIP one: restoring it must leave the profile
                // non-VIP.
                ServerState.RecordPurchase(AppConstants.EvroTroApiToken, AppConstants.GoogleProductId1Month, null);
                AppHost.Tap(home.RestorePurchase, null);
                AppHost.Tap(AppHost.ShownModel<MessageBoxPageModel>().OKCommand);
                Assert.False(new UserData().LoadProfile().IsUserVip);

                ServerState.RecordPurchase(AppConstants.EvroTroApiToken, AppConstants.VIPAccountProductId, null);
                // After the message box closes, waits for the home shell to show again before
                // tapping restore a second time.
                AppHost.WaitUntil(() => AppHost.ShownPage is HomePage3);
                AppHost.Tap(home.RestorePurchase, null);
                AppHost.WaitUntil(() => new UserData().LoadProfile().IsUserVip);
            }
            finally
            {
                Settings.IsChineseMarket = false;
            }
        }

        // Me area → buy VIP → Buy → the parent gate answered right; returns the purchase page's model.
        static PurchasePageModel OpenPurchasePageAndBuy()
        {
            AppHost.Tap(AppHost.ShownModel<HomePageModel3>().PurchaseVIPCommand);
            var purchase = AppHost.ShownModel<PurchasePageModel>();
            // ProductPrice stays null until the page has loaded a price, and the tests compare it,
            // so the helper waits here before tapping Buy.
            AppHost.WaitUntil(() => purchase.ProductPrice.Value != null);
            AppHost.Tap(purchase.ProcessPurchaseCommand, purchase.CurrentPage.FindByName<CachedImage>("BuyButton"));
            // Waits for the gate's page model, then taps its spelled-out digits in order.
            AppHost.AnswerParentGate(AppHost.ShownModel<ParentVerificationPageModel>());
            return purchase;
        }
    }
}
