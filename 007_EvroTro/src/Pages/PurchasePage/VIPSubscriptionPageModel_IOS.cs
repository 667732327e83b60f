/*
 * Drives the VIP subscription screen. It loads localized prices for the yearly and monthly
 * subscriptions from the billing store and exposes them as reactive properties for binding. It
 * also wires commands for buying, restoring purchases, going back and opening the legal pages. The
 * purchase handlers are attached in Init and the other commands in the constructor, so the
 * purchase buttons do nothing until Init has run. Every subscription is added to Disposables,
 * which ties the handlers' lifetime to the page model. Purchases go through the injected
 * IInAppPurchase, while the price lookup calls CrossInAppBilling directly and closes its
 * connection when it is done.
 */
using System.Collections.Generic;
using FreshMvvm;
using Xamarin.Forms;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using System.Threading.Tasks;
using Reactive.Bindings.Extensions;
using Plugin.DeviceInfo;
using FFImageLoading.Forms;
using FFImageLoading;
using System;
using EvroTro.Core;
using EvroTro.Interfaces;
using EvroTro.ViewModels;
using EvroTro.Services.Data;
using EvroTro.Services.Network;
using Plugin.Settings;
using EvroTro.Services.LoessInterpolator;
using Plugin.Settings.Abstractions;

namespace EvroTro.Pages.PurchasePage
{
    public class VIPSubscriptionPageModel_IOS : PageModelBase
    {
        protected readonly IInAppPurchase _inAppPurchase;
        readonly IEvroTroApi _evroTroApi;
        readonly IUserData _userData;

        /// <summary>
        /// Holds the products in the order the store returned them, and stays null until a price
        /// lookup succeeds.
        /// </summary>
        readonly Reactive.Bindings.ReactiveProperty<List<IAPProduct>> _products = new Reactive.Bindings.ReactiveProperty<List<IAPProduct>>();
        readonly Reactive.Bindings.AsyncReactiveCommand<IAPProduct> _purchase1YearVIP = new Reactive.Bindings.AsyncReactiveCommand<IAPProduct>();
        readonly Reactive.Bindings.AsyncReactiveCommand<IAPProduct> _purchase1MonthVIP = new Reactive.Bindings.AsyncReactiveCommand<IAPProduct>();
        readonly Reactive.Bindings.AsyncReactiveCommand<CachedImage> _restoreAccount = new Reactive.Bindings.AsyncReactiveCommand<CachedImage>();
        readonly Reactive.Bindings.AsyncReactiveCommand<CachedImage> _backButtonCommand;
        readonly Reactive.Bindings.AsyncReactiveCommand _privacyPolicyCommand;
        readonly Reactive.Bindings.AsyncReactiveCommand _termsOfServiceCommand;

        /// <summary>
        /// Bound price texts. The constructor gives them fresh instances, and the background lookup
        /// in Init fills their values.
        /// </summary>
        Reactive.Bindings.ReactiveProperty<string> _product1YearDetail;
        Reactive.Bindings.ReactiveProperty<string> _product1MonthDetail;

        public Reactive.Bindings.ReactiveProperty<List<IAPProduct>> Products => _products;
        public Reactive.Bindings.AsyncReactiveCommand<IAPProduct> Purchase1YearVIPCommand => _purchase1YearVIP;
        public Reactive.Bindings.AsyncReactiveCommand<IAPProduct> Purchase1MonthVIPCommand => _purchase1MonthVIP;
        public Reactive.Bindings.AsyncReactiveCommand<CachedImage> RestoreAccountCommand => _restoreAccount;
        public Reactive.Bindings.AsyncReactiveCommand<CachedImage> BackButtonCommand => _backButtonCommand;
        public Reactive.Bindings.AsyncReactiveCommand PrivacyPolicyCommand => _privacyPolicyCommand;
        public Reactive.Bindings.AsyncReactiveCommand TermsOfServiceCommand => _termsOfServiceCommand;

        public Reactive.Bindings.ReactiveProperty<string> Product1YearDetail
        {
            get => _product1YearDetail;
            set => _product1YearDetail = value;
        }

        public Reactive.Bindings.ReactiveProperty<string> Product1MonthDetail
        {
            get => _product1MonthDetail;
            set => _product1MonthDetail = value;
        }

        public VIPSubscriptionPageModel_IOS(IInAppPurchase inAppPurchase,
                                  IEvroTroApi evroTroApi,
                                  IUserData userData)
        {
            this._evroTroApi = evroTroApi;
            this._userData = userData;
            this._inAppPurchase = inAppPurchase;

            // The always-true source keeps the command enabled except while it runs, when
            // AsyncReactiveCommand disables it, so taps during the fade and pop are ignored.
            _backButtonCommand = new Reactive.Bindings.AsyncReactiveCommand<CachedImage>(new Reactive.Bindings.ReactiveProperty<bool>(true));
            _backButtonCommand.Subscribe(async (e) => {
                // Dims the tapped image for 100 ms as press feedback, pops this page non-modally
                // with animation, then restores full opacity.
                await Task.WhenAll(e.FadeTo(0.5, 100));
                await CoreMethods.PopPageModel(false, true);
                await Task.WhenAll(e.FadeTo(1, 100));
            }).AddTo(Disposables);

            // Opens the privacy policy in the system browser, enabled the same way as the back
            // button.
            _privacyPolicyCommand = new Reactive.Bindings.AsyncReactiveCommand(new Reactive.Bindings.ReactiveProperty<bool>(true));
            _privacyPolicyCommand.Subscribe(async () =>
            {
                var uri = new Uri("https://vendor.example/eula/evrotro/privacypolicy/");
                Device.OpenUri(uri);
            }).AddTo(Disposables);

           
            _termsOfServiceCommand = new Reactive.Bindings.AsyncReactiveCommand(new Reactive.Bindings.ReactiveProperty<bool>(true));
            _termsOfServiceCommand.Subscribe(async () =>
            {
                var uri = new Uri("https://vendor.example/eula/evrotro/terms/");
                Device.OpenUri(uri);
            }).AddTo(Disposables);

            Product1YearDetail = new Reactive.Bindings.ReactiveProperty<string>();
            Product1MonthDetail = new Reactive.Bindings.ReactiveProperty<string>();

            // Dims the image while restoring. Any exception from RestorePurchase is shown in a
            // message box on the main thread, and the image returns to full opacity either way.
            _restoreAccount.Subscribe(async (e) =>
            {
                await e.FadeTo(0.5, 100);

                try
                {
                    await _inAppPurchase.RestorePurchase();
                }
                catch (System.Exception ex)
                {
                    Device.BeginInvokeOnMainThread(async () => await ShowMessageBoxPage(ex.Message));
                }

                await e.FadeTo(1, 100);
            }).AddTo(Disposables);
            
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // Store ids for the price lookup; the Android ids are requested on every platform.
            string[] productIds = {
                AppConstants.Product1YearVIPidAndroid,
                AppConstants.Product1MonthVIPidAndroid
            };

            // Runs off the UI thread and is not awaited, so Init returns at once and prices appear
            // when the lookup finishes.
            Task.Run(async () => {
                var billing = CrossInAppBilling.Current;

                try
                {
                    var connected = await billing.ConnectAsync(ItemType.InAppPurchase);

                    if (!connected)
                    {
                        // Thrown only to reach the catch below, so a failed connection skips the
                        // lookup but still disconnects in finally.
                        throw new InAppBillingPurchaseException(PurchaseError.ServiceUnavailable);
                    }

                    var productinfo = await billing.GetProductInfoAsync(ItemType.Subscription, productIds);
                    var localizedProducts = new List<IAPProduct>();
                    foreach (var item in productinfo)
                    {
                        // The yearly id gets the yearly button text, and every other id gets the
                        // monthly text.
                        localizedProducts.Add(new IAPProduct() { 
                            ProductId = item.ProductId, 
                            ProductName = item.ProductId == AppConstants.Product1YearVIPidAndroid ? AppResources.VIP1YearBtnText : AppResources.VIP1MonthBtnText,
                            LocalizedPrice = item.LocalizedPrice,
                            CurrencyCode = item.CurrencyCode 
                        });
                    }
                    // Set before the indexing below, so the list is published even if fewer than
                    // two products came back.
                    Products.Value = localizedProducts;
                    
                    // Index 0 feeds the monthly price and index 1 the yearly price. With fewer
                    // than two items the indexer throws, the general catch swallows the error, and
                    // the missing details keep a null value.
                    var _productmonth = localizedProducts[0];
                    var _productyear = localizedProducts[1];
                    Product1MonthDetail.Value = _productmonth.LocalizedPrice;
                    Product1YearDetail.Value = _productyear.LocalizedPrice;

                }
                catch (InAppBillingPurchaseException)
                {
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    // Runs after success and after every failure, including the failed connection
                    // above.
                    await billing.DisconnectAsync();
                }

            });

            // The command argument is ignored. Each button passes a fixed constant that
            // PurchaseProduct maps to a store id for the current platform.
            Purchase1YearVIPCommand.Subscribe(async (e) => await PurchaseProduct(AppConstants.Product1YearVIP)).AddTo(Disposables);
            Purchase1MonthVIPCommand.Subscribe(async (e) => await PurchaseProduct(AppConstants.Product1MonthVIP)).AddTo(Disposables);
        }

        private async Task PurchaseProduct(string productId)
        {
            string _productId = string.Empty;
            // For example, AppConstants.Product1YearVIP becomes Product1YearVIPid on iOS and
            // Product1YearVIPidAndroid elsewhere; any other value maps to the monthly id.
            if (Device.RuntimePlatform == Device.iOS)
            {
                _productId = productId == AppConstants.Product1YearVIP ? AppConstants.Product1YearVIPid : AppConstants.Product1MonthVIPid;
            }
            else
            {
                _productId = productId == AppConstants.Product1YearVIP ? AppConstants.Product1YearVIPidAndroid : AppConstants.Product1MonthVIPidAndroid;
            }
            var result = await _inAppPurchase.MakePurchase(_productId);

            // Success is detected by the success text appearing within the returned string; any
            // other result leaves the page open with no message.
            if (result.Contains(AppConstants.InAppPurchase_SuccessMessage))
            {
                // Notifies subscribers of VIPPurchaseCompleteMsg before this page closes.
                MessagingCenter.Send(AppConstants.VIPPurchaseCompleteMsg, EvroTro.Core.AppConstants.PurchaseCompleteSubMsg);
                await CoreMethods.PopPageModel(false, true);
            }
        }

    }
}
