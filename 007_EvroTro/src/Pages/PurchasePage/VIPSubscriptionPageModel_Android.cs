/*
 * Runs a VIP subscription page with commands to buy, restore and go back, plus bindable price and
 * visibility values. The constructor wires the three command handlers, and each handler dims the
 * tapped view to half opacity while it works. Buying needs a connection and a bound account, or it
 * opens an account-binding popup instead. In the Chinese market the page hands off to a
 * payment-method page; elsewhere it buys through IInAppPurchase. Restoring asks the server for VIP
 * status, writes it into the stored profile and broadcasts "UpdateStatus" through MessagingCenter,
 * while Init loads store prices in the background.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Interfaces;
using EvroTro.Pages.PopUpPage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using EvroTro.ViewModels;
using FFImageLoading.Forms;
using FreshMvvm;
using Plugin.Connectivity;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EvroTro.Pages.PurchasePage
{
	public class VIPSubscriptionPageModel_Android : PageModelBase
	{
		public VIPSubscriptionPageModel_Android(
			IInAppPurchase inAppPurchase,
			IEvroTroApi evroTroApi,
			IUserData userData
			)
		{
			this._inAppPurchase = inAppPurchase;
			this.evroTroApi = evroTroApi;
			this.userData = userData;

			// The tapped view's ClassId carries the chosen product; it is passed to
			// PaymentMethodPageModel_Ch or mapped to a store product ID in MakePurchase.
			ProcessPurchaseCommand.Subscribe(async (e) =>
			{
				// The offline check returns before any fade, so the view never dims in that case.
				if (!CrossConnectivity.Current.IsConnected)
				{
					UserDialogs.Instance.Toast($"{AppResources.errortext}, {AppResources.pleasecheckyourinternetconnection}");
					return;
				}

				var isBindAccount = await IsBindAccount();
				if (!isBindAccount)
				{
					// For an unbound account only the agreement popup opens; unlike restore,
					// nothing subscribes to its completion, so no purchase follows from this tap.
					await PopupNavigation.Instance.PushAsync((PopupPage)FreshPageModelResolver.ResolvePageModel<BindAccountAgreementPageModel>(), true);
				}
				else
				{
					if (Settings.IsChineseMarket)
					{
						await Task.WhenAll(e.FadeTo(0.5, 100u));

						// The payment page is pushed modally and this page is then popped, so the
						// user does not come back here after paying.
						var paymentMethodPage = FreshPageModelResolver.ResolvePageModel<PaymentMethodPageModel_Ch>(e.ClassId);
						await CurrentPage.Navigation.PushModalAsync(paymentMethodPage);

						await CoreMethods.PopPageModel(false, true);

						await Task.WhenAll(e.FadeTo(1, 100u));
					}
					else
					{
						await Task.WhenAll(e.FadeTo(0.5, 100u));

						await MakePurchase(e);

						await Task.WhenAll(e.FadeTo(1, 100u));
					}
				}
			});

			// This command gets an always-true CanExecute source; the other two commands come from
			// field initializers.
			backButtonCommand = new AsyncReactiveCommand<CachedImage>(new ReactiveProperty<bool>(true));
			BackButtonCommand.Subscribe(async e =>
			{
				await Task.WhenAll(e.FadeTo(0.5, 100u));

				await CoreMethods.PopPageModel(false, true);

				await Task.WhenAll(e.FadeTo(1, 100u));
			}).AddTo(Disposables);

			RestoreAccountCommand.Subscribe(async e =>
			{
				Exception exception = null;

				await Task.WhenAll(e.FadeTo(0.5, 100u));

				try
				{
					var isConnected = await Common.ConnectivityHandler();
					if (isConnected.Equals(false))
					{
						return;
					}

					var isBindAccount = await IsBindAccount();
					if (!isBindAccount)
					{
						// Opacity is restored here because the return below skips the fade at the
						// end of the handler.
						await e.FadeTo(1, 100u);

						var bindAccountPage = FreshPageModelResolver.ResolvePageModel<BindAccountAgreementPageModel>() as PopupPage;
						var vm = bindAccountPage.GetModel() as BindAccountAgreementPageModel;
						// When binding completes, the popup's event triggers a silent restore.
						// Each tap creates a new popup and attaches a new handler to it.
						vm.TaskIsCompleted += BindAccountAgreementViewModel_TaskIsCompleted;
						await PopupNavigation.Instance.PushAsync(bindAccountPage, true);
						return;
					}

					// Passing true makes the result dialog appear after the restore.
					await RestoreGooglePlaySubscription(true);
				}
				catch (Exception ex)
				{
					exception = ex;
					// The error dialog is queued on the main thread; execution continues to the
					// final fade.
					Device.BeginInvokeOnMainThread(async () =>
					{
						await ShowMessageBoxPage(exception.Message);
					});
				}

				await Task.WhenAll(e.FadeTo(1, 100u));
			}).AddTo(Disposables);


			// The Chinese market shows the yearly option with fixed prices and local currency
			// text. Elsewhere the yearly option is hidden and prices come from Init.
			if (Settings.IsChineseMarket)
			{
				isOneYearSubVisible.Value = true;
				OneYearPrice.Value = "26 " + AppResources.chinaSpecicalCurrency;
				OneMonthPrice.Value = "22 " + AppResources.chinaSpecicalCurrency;
			}
			else
			{
				isOneYearSubVisible.Value = false;
			}
		}


		public AsyncReactiveCommand<View> ProcessPurchaseCommand { get => processPurchaseCommand; }
		public AsyncReactiveCommand<CachedImage> RestoreAccountCommand { get => restoreAccountCommand; }
		public AsyncReactiveCommand<CachedImage> BackButtonCommand { get => backButtonCommand; }
		public ReactiveProperty<bool> isOneYearSubVisible { get => isOneYearSubVisible_rp; }
		public ReactiveProperty<string> OneMonthPrice { get => OneMonthPrice_rp; }
		public ReactiveProperty<string> OneYearPrice { get => OneYearPrice_rp; }


		public override void Init(object initData)
		{
			base.Init(initData);

			var productIds = new string[] { AppConstants.GoogleProductId1Month, AppConstants.GoogleProductId1Year };
			Task.Run(async () =>
			{
				var billing = CrossInAppBilling.Current;

				try
				{
					var connected = await billing.ConnectAsync(ItemType.InAppPurchase);
					if (!connected)
					{
						//Couldn't connect
						throw new InAppBillingPurchaseException(PurchaseError.ServiceUnavailable);
					}

					var results = await billing.GetProductInfoAsync(ItemType.Subscription, productIds);
					var products = new List<IAPProduct>();
					foreach (var product in results)
					{
						products.Add(new IAPProduct()
						{
							ProductId = product.ProductId,
							ProductName = product.ProductId == AppConstants.GoogleProductId1Year ? AppResources.VIP1YearBtnText : AppResources.VIP1MonthBtnText,
							LocalizedPrice = product.LocalizedPrice,
							CurrencyCode = product.CurrencyCode
						});

					}
					// The first result is treated as monthly and the second as yearly. With fewer
					// than two results, the indexing throws, the general catch logs it and the
					// prices keep their old values.
					var vip1MonthPro = products[0];
					var vip1YearPro = products[1];

					OneMonthPrice.Value =  vip1MonthPro.LocalizedPrice ?? string.Empty;
					OneYearPrice.Value =  vip1YearPro.LocalizedPrice ?? string.Empty;
				}
				catch (InAppBillingPurchaseException purchaseEx)
				{
					//Billing Exception handle this based on the type
					Console.WriteLine($"Error: {purchaseEx}");
				}
				catch (Exception ex)
				{
					//Something else has gone wrong, log it
					Console.WriteLine($"Issue connecting: {ex}");
				}
				finally
				{
					// Disconnecting in finally runs after success, a failed connect and any thrown
					// error.
					await billing.DisconnectAsync();
				}
			});

		}


		private async Task MakePurchase(View view)
		{
			var productId = view.ClassId;
			// A ClassId of "Subscribe1Month" picks the monthly product; any other value, including
			// null, picks the yearly one.
			var purchaseResult = await _inAppPurchase.MakePurchase(productId == "Subscribe1Month" ? AppConstants.GoogleProductId1Month : AppConstants.GoogleProductId1Year);

			// Success is detected by the substring "succeded" in the returned text. Any other
			// result leaves the page open and sends no broadcast.
			if (purchaseResult.Contains("succeded"))
			{
				MessagingCenter.Send<string>("IAPStatus", "UpdateStatus");
				await CoreMethods.PopPageModel(false, true);
			}

		}

		private void BindAccountAgreementViewModel_TaskIsCompleted(object sender, EventArgs e)
		{
			// This runs from the popup's event with showMessage false, so no dialog appears.
			RestoreGooglePlaySubscription(false);
		}

		//Restore Google Play Subscription
		private async Task RestoreGooglePlaySubscription(bool showMessage)
		{
			EvroTroApiResponse<VIPUserModel> response = new EvroTroApiResponse<VIPUserModel>();
			string packageName = AppConstants.PackageName;
			string productId = string.Empty;
			string receiptData = string.Empty;
			var profile = userData.LoadProfile();

			// If both stored values are non-empty, the purchase is verified through the platform
			// service before the server call.
			receiptData = profile.UserVip.ReceiptData;
			productId = profile.UserVip.ProductId;
			var loadingMsg = UserDialogs.Instance.Loading(AppResources.Loading);

			try
			{
				if (!string.IsNullOrEmpty(receiptData) && !string.IsNullOrEmpty(productId))
				{
					var verifyAndFinalizeJson = await DependencyService.Get<IInAppBillingVerifyPurchase>().VerifyPurchase(receiptData, null, productId, null);
				}

				// The Chinese market asks the server for VIP info; other markets request a Google
				// Play restore that sends only the package name.
				if (Settings.IsChineseMarket)
				{
					response = await evroTroApi.GetVIPInfo(new RequestModel());
				}
				else
				{
					response = await evroTroApi.RestoreGooglePlaySubscription(new GooglePlayBillingVerifyModel { PackageName = packageName});
				}

				// TokenInvalid logs the user out, and ApiNull does nothing. Any other code goes on
				// to apply the returned data.
				var tmp = await Common.ApiErrorHandler(response);
				if (tmp.Equals(ApiErrorCode.TokenInvalid))
				{
					await LogOut();
				}
				else if (tmp.Equals(ApiErrorCode.ApiNull))
				{

				}
				else
				{
					if (response != null && response.Data != null)
					{
						var isVipUser = response.Data.IsVipUser;
						// Only a VIP result overwrites the product, receipt and expiry fields, so
						// a Normal result keeps the old values in the profile.
						profile.UserVip.SubscriptionType = isVipUser 
								                         ? AccountSubscriptionType.VIP 
								                         : AccountSubscriptionType.Normal;

						if (isVipUser)
						{
							profile.UserVip.ProductId = response.Data.ProductId;
							profile.UserVip.ReceiptData = response.Data.ReceiptData;
							profile.UserVip.VIPExpirationDate = (DateTime)response.Data.VIPExpirationDate;
							if (showMessage)
							{
								Device.BeginInvokeOnMainThread(ProcessForeignUserRestoreSubscription);
							}
						}
						else
						{
							if (showMessage)
							{
								Device.BeginInvokeOnMainThread(ProcessForeignUserRestoreSubscription_NoSubscription);
							}
						}
						// The save and broadcast happen for both outcomes, but only when the
						// response has data.
						userData.SaveProfile(profile);

						MessagingCenter.Send<string>("IAPStatus", "UpdateStatus");
					}
				}

			}
			finally
			{
				// The loading dialog closes even if an API call throws. The exception then reaches
				// the caller, such as the restore command's catch block.
				loadingMsg?.Dispose();
				loadingMsg = null;
			}
		}

		/// <summary>
		/// async void lets this method be passed as the Action that Device.BeginInvokeOnMainThread
		/// expects.
		/// </summary>
		private async void ProcessForeignUserRestoreSubscription()
		{
			await ShowMessageBoxPage(AppResources.restoresubscriptioncompleted);
		}

		private async void ProcessForeignUserRestoreSubscription_NoSubscription()
		{
			await ShowMessageBoxPage(AppResources.noaccountfound);
		}

    protected readonly IInAppPurchase _inAppPurchase;
		private readonly IEvroTroApi evroTroApi;
		private readonly IUserData userData;

		private readonly AsyncReactiveCommand<View> processPurchaseCommand = new AsyncReactiveCommand<View>();
		private readonly AsyncReactiveCommand<CachedImage> restoreAccountCommand = new AsyncReactiveCommand<CachedImage>();
		private readonly AsyncReactiveCommand<CachedImage> backButtonCommand;

		/// <summary>
		/// Backing stores for the bindable properties, which the constructor and Init write to.
		/// </summary>
		private readonly ReactiveProperty<bool> isOneYearSubVisible_rp = new ReactiveProperty<bool>();
		private readonly ReactiveProperty<string> OneMonthPrice_rp = new ReactiveProperty<string>();
		private readonly ReactiveProperty<string> OneYearPrice_rp = new ReactiveProperty<string>();
    }
}
