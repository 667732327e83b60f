/*
 * Drives a purchase screen that sells one product, whose id is set in Init. The sale goes through
 * the platform store, or, for the Chinese market on Android, through Alipay and WeChat Pay.
 * Tapping the product image opens a parent verification popup, and that popup's TaskCompleted
 * event calls ConfirmPurchase. ConfirmPurchase either slides in a bottom sheet of Chinese payment
 * choices, or creates a server order, buys through the store and has the server verify the token.
 * The Alipay and WeChat commands each create a server order and then a provider order, and hand
 * the provider data to a native wrapper. Init must run before any command, because it supplies the
 * product id and the bottom sheet view.
 */
using System;
using System.Linq;
using FreshMvvm;
using System.Threading.Tasks;
using Xamarin.Forms;
using FFImageLoading.Forms;
using EvroTro.ViewModels;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using EvroTro.InAppPurchase;
using EvroTro.Services.Data;
using EvroTro.Services.Network.Models;
using EvroTro.Core;
using EvroTro.Helpers;
using Acr.UserDialogs;
using EvroTro.Pages.Alipay;
using EvroTro.Pages.WeChat;
using Rg.Plugins.Popup.Services;
using EvroTro.Services.Data.Models;
using EvroTro.Enums;
using System.Collections.Generic;
using EvroTro.Pages.PopUpPage;

namespace EvroTro.Pages.PurchasePage
{
    public class PurchasePageModel : PageModelBase
    {
        /// <summary>
        /// Fired with the tapped product image, so the handler can dim that image while the parent
        /// verification popup is pushed.
        /// </summary>
        private readonly AsyncReactiveCommand<CachedImage> processPurchaseCommand = new AsyncReactiveCommand<CachedImage>();
        private readonly AsyncReactiveCommand closePurchasePopUpCommand = new AsyncReactiveCommand();
        private readonly AsyncReactiveCommand closeChinesePaymentCommand = new AsyncReactiveCommand();
        /// <summary>
        /// The Alipay and WeChat commands receive the tapped button view. It is dimmed to 0.5
        /// opacity during the order calls and restored on the normal path.
        /// </summary>
        private readonly AsyncReactiveCommand<View> alipayCommand = new AsyncReactiveCommand<View>();
        private readonly AsyncReactiveCommand<View> wechatpayCommand = new AsyncReactiveCommand<View>();

        private readonly ReactiveProperty<string> productPrice = new ReactiveProperty<string>();
        private readonly ReactiveProperty<string> imagePurchaseName = new ReactiveProperty<string>();
        private readonly ReactiveProperty<string> packageTitleList = new ReactiveProperty<string>();
        private readonly ReactiveProperty<string> chinesePaymentTitle = new ReactiveProperty<string>();
        private readonly ReactiveProperty<bool> isShowDetails = new ReactiveProperty<bool>(false);
        /// <summary>
        /// Starts true. It is set false while the Chinese payment bottom sheet is open, and back to
        /// true when the sheet closes, by the close command or after a payment attempt.
        /// </summary>
        private readonly ReactiveProperty<bool> isAllowInput = new ReactiveProperty<bool>(true);
        private readonly ReactiveProperty<bool> isShowBottomSheet = new ReactiveProperty<bool>(false);

        private readonly IUserData userData;
        private readonly IInAppPurchase _inAppPurchase;
        private readonly IPackagesData _packagesData;

        public readonly IAlipay _alipay;
        public readonly IWeixin _weixin;

        /// <summary>
        /// Product id used for the store purchase, the price lookup and every server order. It is
        /// null until Init sets it.
        /// </summary>
        private string accountProduct;

        /// <summary>
        /// Static, so it is shared by every instance. It holds the sheet's Y captured when the
        /// sheet opens, and it is the translation target used when the sheet closes. Before the
        /// first opening it is 0.
        /// </summary>
        private static double destinationToPosition;

        public PurchasePageModel(IUserData userData,
                                 IInAppPurchase inAppPurchase,
                                 IPackagesData packagesData,
                                 IAlipay alipay,
                                 IWeixin weixin)
        {
            this.userData = userData;
            this._inAppPurchase = inAppPurchase;
            this._packagesData = packagesData;
            this._alipay = alipay;
            _weixin = weixin;

            // Each subscription is added to Disposables so it is released together with the page
            // model.
            ProcessPurchaseCommand.Subscribe(async image =>
            {
                try
                {
                    // Dims the image while the popup is prepared. Task.WhenAll over a single task
                    // just awaits that task.
                    bool[] tasks = await Task.WhenAll(image.FadeTo(0.5));

                    // A fresh popup is resolved on each tap, and ConfirmPurchase is attached to
                    // its TaskCompleted event. The purchase therefore starts only when that popup
                    // raises the event. If the resolved page is not a PopupPage, the cast yields
                    // null and the next line throws.
                    var popup = FreshPageModelResolver.ResolvePageModel<ParentVerificationPageModel>() as Rg.Plugins.Popup.Pages.PopupPage;

                    (popup.GetModel() as ParentVerificationPageModel).TaskCompleted += ConfirmPurchase;

                    // The image returns to full opacity once the push finishes, not once
                    // verification or the purchase ends.
                    await PopupNavigation.Instance.PushAsync(popup, true);

                    await Task.WhenAll(image.FadeTo(1));
                }
                catch (Exception ex)
                {
                    // Any failure, including a null popup or model, is shown as the exception
                    // message. The image then stays dimmed, because the fade back was inside the
                    // try.
                    await ShowMessageBoxPage(ex.Message);
                }
            }).AddTo(Disposables);

            ClosePurchasePopUpCommand.Subscribe(ClosePurchasePopUp).AddTo(Disposables);

            // Closing the sheet re-enables input and animates the sheet's translation back to the
            // stored destinationToPosition over 100 ms.
            CloseChinesePaymentCommand.Subscribe(async () =>
            {
                IsAllowInput.Value = true;
                IsShowBottomSheet.Value = false;

                await bottomSheet.TranslateTo(bottomSheet.X, destinationToPosition, 100, Easing.Linear);
            }).AddTo(Disposables);

            AlipayCommand.Subscribe(ProcessAlipayPayment).AddTo(Disposables);

            WechatpayCommand.Subscribe(ProcessWechatPayment).AddTo(Disposables);
        }

        public AsyncReactiveCommand<CachedImage> ProcessPurchaseCommand => processPurchaseCommand;

        public AsyncReactiveCommand ClosePurchasePopUpCommand => closePurchasePopUpCommand;

        public AsyncReactiveCommand CloseChinesePaymentCommand => closeChinesePaymentCommand;

        public AsyncReactiveCommand<View> AlipayCommand => alipayCommand;

        public AsyncReactiveCommand<View> WechatpayCommand => wechatpayCommand;

        public ReactiveProperty<string> ProductPrice => productPrice;

        public ReactiveProperty<string> ImagePurchaseName => imagePurchaseName;

        public ReactiveProperty<string> PackageTitleList => packageTitleList;

        public ReactiveProperty<string> ChinesePaymentTitle => chinesePaymentTitle;

        public ReactiveProperty<bool> IsShowDetails => isShowDetails;

        public ReactiveProperty<bool> IsAllowInput => isAllowInput;

        public ReactiveProperty<bool> IsShowBottomSheet => isShowBottomSheet;

        /// <summary>
        /// Starts as an empty Grid so the close animations always have a target. Init replaces it
        /// with the grid named in the page.
        /// </summary>
        public Grid bottomSheet = new Grid();

        public override void Init(object initData)
        {
            base.Init(initData);

            // Looks up the sheet by its name constant. If no element has that name, FindByName
            // returns null.
            bottomSheet = CurrentPage.FindByName<Grid>(AppConstants.NameBottomSheet);

            accountProduct = AppConstants.VIPAccountProductId;

            // The price lookup runs on a thread-pool thread and is not awaited, so Init returns
            // before ProductPrice is filled. ItemDescription reports its own errors.
            Task.Run(ItemDescription);
        }

        /// <summary>
        /// Pops the top popup with animation. It is used to dismiss the verification popup.
        /// </summary>
        private async Task ClosePurchasePopUp()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// async void because it is an event handler, so exceptions are caught here rather than
        /// reaching the caller. The finally block calls DisconnectBillingAsync on every exit,
        /// including the offline and Chinese market paths that opened no billing connection here.
        /// </summary>
        private async void ConfirmPurchase(object sender, EventArgs e)
        {
            try
            {
                // The profile is loaded first so it can be flagged VIP and saved once the server
                // confirms the purchase.
                var userProfileV2 = userData.LoadProfile();

                bool isConnected = await Common.ConnectivityHandler();

                // When offline, nothing else happens apart from the billing disconnect in finally.
                if (isConnected != false)
                {
                    // On Android in the Chinese market the store is skipped entirely, and Alipay
                    // or WeChat is offered through the bottom sheet instead.
                    if (Settings.IsChineseMarket && Device.RuntimePlatform == Device.Android)
                    {
                        bool isBind = await IsBindAccount();

                        // An account that is not bound gets the verification popup closed and the
                        // privacy policy agreement shown instead of payment choices.
                        if (!isBind)
                        {
                            await ClosePurchasePopUp();
                            await ShowAgreementPopupPage(AppConstants.PrivacyPolicyText, false, true);
                        }
                        else
                        {
                            IsAllowInput.Value = false;
                            IsShowBottomSheet.Value = true;
                            // Captures the sheet's current Y as the closing target. For example,
                            // with Y at 400 the sheet animates to a translation of 0 here and back
                            // to 400 when it closes.
                            destinationToPosition = bottomSheet.Y;

                            // destinationToPosition minus itself is always 0.
                            await bottomSheet.TranslateTo(bottomSheet.X, destinationToPosition - destinationToPosition, 100, Easing.Linear);
                        }
                    }
                    else
                    {
                        // The loading dialog is disposed when the using block ends, including on
                        // every return inside it.
                        using (var dialog = UserDialogs.Instance.Loading(AppResources.Loading))
                        {
                            // Only Android outside the Chinese market connects billing here. On
                            // iOS the purchase call is made without this step.
                            if (Device.RuntimePlatform == Device.Android && !Settings.IsChineseMarket)
                            {
                                bool isConnectedBilling = await _inAppPurchase.ConnectBillingAsync();

                                if (!isConnectedBilling)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await ShowMessageBoxPage(AppResources.msgCreateUserOrderFail);
                                    });

                                    return;
                                }
                            }

                            // A server-side user order is created before the store is asked to
                            // charge. Its returned id is only checked for emptiness and is not
                            // passed to the store.
                            var createUserOrderResponse = await _evroTroApi.GetNewOrder(new UserOrderModel
                            {
                                ProductId = accountProduct
                            });

                            // ApiErrorHandler classifies the response. TokenInvalid logs the user
                            // out, and ApiNull returns without a message from this method. Any
                            // early return in this block skips both the profile refresh message
                            // and the popup pop at its end.
                            var createUserOrderCheckApiError = await Common.ApiErrorHandler(createUserOrderResponse);

                            if (createUserOrderCheckApiError.Equals(ApiErrorCode.TokenInvalid))
                            {
                                await LogOut();

                                return;
                            }

                            if (createUserOrderCheckApiError.Equals(ApiErrorCode.ApiNull))
                            {
                                return;
                            }

                            if (string.IsNullOrEmpty(createUserOrderResponse.Data))
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ShowMessageBoxPage(AppResources.msgCreateUserOrderFail);
                                });

                                return;
                            }

                            // Buys the product as a one-time in-app item. The result's state
                            // selects one of the three branches below.
                            var purchaseResult = await _inAppPurchase.PurchaseAsync(ItemType.InAppPurchase, accountProduct);

                            var purchaseState = purchaseResult.PurchaseState;

                            // The same verify model serves both the purchased and the pending
                            // branch; only the token comes from the store result.
                            InAppPurchaseVerifyModel appPurchase = new InAppPurchaseVerifyModel
                            {
                                PackageName = "com.evrotro.evrotroapp",
                                ProductId = accountProduct,
                                PurchaseToken = purchaseResult.PurchaseToken
                            };

                            // Validate Purchase Tokens
                            if (purchaseState == PurchaseState.PURCHASED)
                            {
                                var purchaseVerification = new EvroTroApiResponse<bool>();

                                // The verify endpoint is chosen by platform. On any other
                                // platform, the empty response created above is what goes to the
                                // error handler.
                                if (Device.RuntimePlatform == Device.Android)
                                {
                                    purchaseVerification = await _evroTroApi.GooglePlayBillingVerify(appPurchase);
                                }
                                else if (Device.RuntimePlatform == Device.iOS)
                                {
                                    purchaseVerification = await _evroTroApi.ApplePurchaseVerify(appPurchase);
                                }

                                var purchaseVerificationCheckApiError = await Common.ApiErrorHandler(purchaseVerification);

                                if (purchaseVerificationCheckApiError.Equals(ApiErrorCode.TokenInvalid))
                                {
                                    await LogOut();

                                    return;
                                }

                                if (purchaseVerificationCheckApiError.Equals(ApiErrorCode.ApiNull))
                                {
                                    return;
                                }

                                bool PurchaseVerificationData = purchaseVerification.Data;

                                // The profile is marked VIP only when the call succeeded and the
                                // server returned true. The success message is shown whenever the
                                // error checks above passed.
                                if (purchaseVerification.Success && PurchaseVerificationData)
                                {
                                    userProfileV2.IsUserVip = true;

                                    userData.SaveProfile(userProfileV2);
                                }

                                // Message boxes are posted with BeginInvokeOnMainThread and are
                                // not awaited, so this method carries on at once.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ShowMessageBoxPage(AppResources.msgPurchaseSuccess ?? string.Empty);
                                });

                                purchaseVerification = null;
                            }
                            else if (purchaseState == PurchaseState.PENDING)
                            {
                                // A pending purchase goes to the Google Play verify endpoint
                                // whatever the platform. The pending message appears only when the
                                // server answers success with true; otherwise no message is shown.
                                var purchaseVerificationPending =
                                    await _evroTroApi.GooglePlayBillingVerify(appPurchase);

                                var purchaseVerificationPendingCheckApiError =
                                    await Common.ApiErrorHandler(purchaseVerificationPending);

                                if (purchaseVerificationPendingCheckApiError.Equals(ApiErrorCode.TokenInvalid))
                                {
                                    await LogOut();

                                    return;
                                }

                                if (purchaseVerificationPendingCheckApiError.Equals(ApiErrorCode.ApiNull))
                                {
                                    return;
                                }

                                if (purchaseVerificationPending.Success && purchaseVerificationPending.Data)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await ShowMessageBoxPage(AppResources.msgPurchasePending);
                                    });
                                }

                                purchaseVerificationPending = null;
                            }
                            else
                            {
                                /*
                                     Fail. Either the user can't be authenticated, the user can't pay the asked price, the product id does not exist, the network is down, or any other reason on the store side
                                */
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ShowMessageBoxPage(AppResources.msgPurchaseUnsuccess);
                                });
                            }

                            // Reached after any of the three purchase states. It asks
                            // AccountOptionsPageModel, through MessagingCenter, to reload the
                            // latest profile, then closes the verification popup.
                            MessagingCenter.Send<string>(nameof(AccountOptionsPageModel),
                                nameof(AccountOptionsPageModel.UpdateLatestUserProfileCommand));

                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error message and the popup pop are queued to the main thread together, so
                // the pop waits until the message box task completes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ShowMessageBoxPage(ex.Message);
                    await PopupNavigation.Instance.PopAsync(true);
                });
            }
            finally
            {
                // End connection to the Billing Client
                await _inAppPurchase.DisconnectBillingAsync();
            }
        }

        /// <summary>
        /// Creates a server user order, then an Alipay order carrying that order id, the product id
        /// and a fixed amount. It then passes the Alipay order data to the native wrapper.
        /// </summary>
        private async Task ProcessAlipayPayment(View view)
        {
            await Task.WhenAll(view.FadeTo(0.5));

            try
            {
                var createUserOrderResponse = await _evroTroApi.GetNewOrder(new UserOrderModel
                {
                    ProductId = accountProduct
                });

                var createUserOrderCheckApiError = await Common.ApiErrorHandler(createUserOrderResponse);

                if (createUserOrderCheckApiError.Equals(ApiErrorCode.TokenInvalid))
                {
                    await LogOut();

                    return;
                }

                // Early returns from here on skip the fade back, the sheet closing and the popup
                // pop at the end. The button stays dimmed and the sheet stays open.
                if (createUserOrderCheckApiError.Equals(ApiErrorCode.ApiNull))
                {
                    return;
                }

                var paymentOrderID = createUserOrderResponse.Data;

                if (string.IsNullOrEmpty(paymentOrderID))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ShowMessageBoxPage(AppResources.msgCreateUserOrderFail);
                    });

                    return;
                }

                AlipayOrderModel alipayOrderModel = new AlipayOrderModel
                {
                    productId = accountProduct,
                    productDesc = accountProduct,
                    transactionAmount = AppConstants.AlipayAmount,
                    user_order_id = paymentOrderID
                };

                var createAlipayOrderResponse = await _evroTroApi.GenerateAliPayOrder(alipayOrderModel);

                var createAlipayOrderCheckApiError = await Common.ApiErrorHandler(createAlipayOrderResponse);

                if (createAlipayOrderCheckApiError.Equals(ApiErrorCode.TokenInvalid))
                {
                    await LogOut();

                    return;
                }

                if (createAlipayOrderCheckApiError.Equals(ApiErrorCode.ApiNull))
                {
                    return;
                }

                // DataNull is checked only for the Alipay order. The user order above is tested
                // for emptiness directly instead.
                if (createAlipayOrderCheckApiError.Equals(ApiErrorCode.DataNull))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ShowMessageBoxPage(AppResources.msgCreateAlipayOrderFail);
                    });

                    return;
                }

                // The call is not awaited, so the cleanup below follows as soon as it returns.
                _alipay.AlipayPay2(createAlipayOrderResponse.Data, accountProduct);

                createUserOrderResponse = null;
                createAlipayOrderResponse = null;
            }
            catch (Exception ex)
            {
                // The exception message is appended to a resource prefix, and the cleanup steps
                // below still run afterwards.
                await ShowMessageBoxPage(AppResources.msgWeixinConnectionError + ex.Message);
            }

            // Normal-path cleanup: restores the button, re-enables input, slides the sheet back to
            // destinationToPosition and closes the verification popup.
            await Task.WhenAll(view.FadeTo(1));

            IsAllowInput.Value = true;
            IsShowBottomSheet.Value = false;

            await bottomSheet.TranslateTo(bottomSheet.X, destinationToPosition, 100, Easing.Linear);

            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Same order flow as ProcessAlipayPayment, but with a WeChat order model that has no
        /// description field, and WeixinPay as the native call.
        /// </summary>
        private async Task ProcessWechatPayment(View view)
        {
            await Task.WhenAll(view.FadeTo(0.5));

            try
            {
                var createUserOrderResponse = await _evroTroApi.GetNewOrder(new UserOrderModel
                {
                    ProductId = accountProduct
                });

                var createUserOrderCheckApiError = await Common.ApiErrorHandler(createUserOrderResponse);

                if (createUserOrderCheckApiError.Equals(ApiErrorCode.TokenInvalid))
                {
                    await LogOut();

                    // Some early returns here restore the button opacity first. The ApiNull return
                    // and the TokenInvalid return after the WeChat order do not.
                    await Task.WhenAll(view.FadeTo(1));

                    return;
                }

                if (createUserOrderCheckApiError.Equals(ApiErrorCode.ApiNull))
                {
                    return;
                }

                var paymentOrderID = createUserOrderResponse.Data;

                if (string.IsNullOrEmpty(paymentOrderID))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ShowMessageBoxPage(AppResources.msgCreateUserOrderFail);
                    });

                    await Task.WhenAll(view.FadeTo(1));

                    return;
                }
                else
                {
                    WechatPayOrderModel wechatPayOrderModel = new WechatPayOrderModel
                    {
                        productId = accountProduct,
                        transactionAmount = AppConstants.WechatpayAmount,
                        userOrderId = paymentOrderID
                    };

                    var createWechatOrderResponse = await _evroTroApi.GenerateWechatOrder(wechatPayOrderModel);

                    var createWechatOrderCheckApiError = await Common.ApiErrorHandler(createWechatOrderResponse);

                    if (createWechatOrderCheckApiError.Equals(ApiErrorCode.TokenInvalid))
                    {
                        await LogOut();

                        return;
                    }

                    // Here ApiNull also shows the WeChat order failure message, whereas for the
                    // user order above it returns silently.
                    if (createWechatOrderCheckApiError.Equals(ApiErrorCode.DataNull) || createWechatOrderCheckApiError.Equals(ApiErrorCode.ApiNull))
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageBoxPage(AppResources.msgCreateWechatpayOrderFail);
                        });

                        await Task.WhenAll(view.FadeTo(1));

                        return;
                    }

                    // Not awaited, like the Alipay call, so the cleanup at the end follows right
                    // after it returns.
                    _weixin.WeixinPay(createWechatOrderResponse.Data, accountProduct);

                    createUserOrderResponse = null;
                    createWechatOrderResponse = null;
                }
            }
            catch (Exception ex)
            {
                await ShowMessageBoxPage(AppResources.msgWeixinConnectionError + ex.Message);
            }

            await Task.WhenAll(view.FadeTo(1));

            IsAllowInput.Value = true;
            IsShowBottomSheet.Value = false;

            await bottomSheet.TranslateTo(bottomSheet.X, destinationToPosition, 100, Easing.Linear);

            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Fills ProductPrice with a fixed constant for the Chinese market, and otherwise with the
        /// localized store price for accountProduct.
        /// </summary>
        private async Task ItemDescription()
        {
            try
            {
                if (Settings.IsChineseMarket)
                {
                    ProductPrice.Value = AppConstants.ProductChinesePrice;
                }
                else
                {
                    using (var dialog = UserDialogs.Instance.Loading(AppResources.Loading))
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            // Billing is connected only on Android. If the connection fails, the
                            // order failure message is reused and the price stays unset.
                            bool isConnectedBilling = await _inAppPurchase.ConnectBillingAsync();

                            if (!isConnectedBilling)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ShowMessageBoxPage(AppResources.msgCreateUserOrderFail);
                                });

                                return;
                            }
                        }

                        // The query names one product, and the result is still filtered by id. If
                        // nothing matches, FirstOrDefault leaves the price null.
                        IEnumerable<InAppBillingProduct> products = await _inAppPurchase.GetProductInfoAsync(new string[]
                        {
                            accountProduct
                        });

                        ProductPrice.Value = products
                            .Where(e => e.ProductId == accountProduct)
                            .Select(e => e.LocalizedPrice)
                            .FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the store query appear as a message box. The finally block then
                // disconnects billing, including after the Chinese market branch, which never
                // connected.
                await ShowMessageBoxPage(ex.Message);
            }
            finally
            {
                // End connection to the Billing Client
                await _inAppPurchase.DisconnectBillingAsync();
            }
        }
    }
}
