/*
 * Backs a purchase page that offers Alipay and WeChat Pay buttons and a back button. Init stores a
 * string passed in as navigation data and shows it as the title. The Alipay handler later reuses
 * that same string as the product id and description. Paying through Alipay takes two API calls in
 * order: the first creates a user order and returns its id, and the second builds an Alipay order
 * for that id, whose data goes to the Alipay service. Each button handler dims the tapped view to
 * half opacity and fades it back. The Chinese payment options are shown only when the market
 * setting is on at construction time.
 */
using System;
using System.Reactive.Linq;
using EvroTro.Pages.Alipay;
using EvroTro.Pages.WeChat;
using System.Threading.Tasks;
using EvroTro.Services.Data;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using EvroTro.ViewModels;
using EvroTro.Services.Network;
using EvroTro.Helpers;
using Acr.UserDialogs;
using Xamarin.Forms;
using EvroTro.Enums;
using EvroTro.Services.Network.Models;

namespace EvroTro.Pages.PurchasePage
{
    public class PaymentMethodPageModel_Ch : PageModelBase
    {
        public readonly IAlipay _alipay;
        public readonly IEvroTroApi _evroTroApi;
        public readonly IUserData _userData;
        public readonly IWeixin _weixin;
        /// <summary>
        /// Holds the last string Init received. A later Init with non-string data keeps this old
        /// value.
        /// </summary>
        string _titleInitData;

        readonly AsyncReactiveCommand<View> _alipayCommand = new AsyncReactiveCommand<View>();
        public AsyncReactiveCommand<View> AlipayCommand => _alipayCommand;

        readonly AsyncReactiveCommand<View> _weChatPayCommand = new AsyncReactiveCommand<View>();
        public AsyncReactiveCommand<View> WeChatPayCommand => _weChatPayCommand;

        readonly AsyncReactiveCommand<FFImageLoading.Forms.CachedImage> _backButtonCommand = new AsyncReactiveCommand<FFImageLoading.Forms.CachedImage>();
        public AsyncReactiveCommand<FFImageLoading.Forms.CachedImage> BackButtonCommand => _backButtonCommand;

        int _period;
        public int Period
        {
            get => _period;
            set => _period = value;
        }

        readonly ReactiveProperty<string> _title = new ReactiveProperty<string>();
        public ReactiveProperty<string> Title => _title;

        readonly ReactiveProperty<string> _imageSource = new ReactiveProperty<string>();
        public ReactiveProperty<string> ImageSource => _imageSource;

        /// <summary>
        /// Starts false and is changed only in the constructor.
        /// </summary>
        readonly ReactiveProperty<bool> _isChinesePaymentVisible = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> IsChinesePaymentVisible => _isChinesePaymentVisible;

        public PaymentMethodPageModel_Ch(IAlipay alipay, IEvroTroApi evroTroApi, IUserData userData, IWeixin weixin)
        {
            _alipay = alipay;
            _evroTroApi = evroTroApi;
            _userData = userData;
            _weixin = weixin;

            // AsyncReactiveCommand turns off CanExecute while an awaited handler runs, so repeat
            // taps are ignored until the handler finishes.
            AlipayCommand.Subscribe(async e => await AlipayCommandHandler(e));
            WeChatPayCommand.Subscribe(async e => await WeChatPayCommandHandler(e));

            // Added to Disposables so this subscription is disposed together with the page model.
            BackButtonCommand.Subscribe(async e => await BackButtonCommandHandler(e))
                        .AddTo(Disposables);

            if (Settings.IsChineseMarket)
            {
                IsChinesePaymentVisible.Value = true;
            }

        }

        string GetTitleInitData()
        {
            return _titleInitData;
        }

        void SetTitleInitData(string titleInitData)
        {
            _titleInitData = titleInitData;
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Null or non-string initData leaves the stored value unchanged. Title then shows the
            // previous string, or null on the first call.
            if (initData is string titleInitData)
            {
                SetTitleInitData(titleInitData);
            }

            Title.Value = GetTitleInitData();
        }

        async Task AlipayCommandHandler(View view)
        {
            // Dims the tapped view to 0.5 opacity over 100 ms before any network work.
            var task = Task.WhenAll(view.FadeTo(0.5, 100));
            await task;

            try
            {
                var response = await _evroTroApi.GetNewOrder(new UserOrderModel
                {
                    ProductId = GetTitleInitData()
                });

                // ApiErrorHandler turns the response into a code. TokenInvalid forces a logout,
                // ApiNull ends quietly, and any other code counts as success here.
                var responseCode = await Common.ApiErrorHandler(response);

                if (responseCode.Equals(ApiErrorCode.TokenInvalid))
                {
                    await LogOut();
                    return;
                }
                else if (!responseCode.Equals(ApiErrorCode.ApiNull))
                {
                    // Data carries the new user order id. If it is empty, no Alipay order is
                    // requested and the order error message is shown instead.
                    string userOrderId = response.Data;

                    if (string.IsNullOrEmpty(userOrderId))
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageBoxPage(AppResources.orderErrorMessage);
                        });
                        return;
                    }
                    else
                    {
                        // Product id and description both come from the string passed to Init.
                        AlipayOrderModel data = new AlipayOrderModel
                        {
                            productId = GetTitleInitData(),
                            productDesc = GetTitleInitData(),
                            transactionAmount = 0.01,
                            user_order_id = userOrderId
                        };

                        var responseAlipay = await _evroTroApi.GenerateAliPayOrder(data);

                        var responseAlipayCode = await Common.ApiErrorHandler(responseAlipay);

                        if (responseAlipayCode.Equals(ApiErrorCode.TokenInvalid))
                        {
                            await LogOut();
                            return;
                        }
                        else if (responseAlipayCode.Equals(ApiErrorCode.ApiNull))
                        {
                            return;
                        }
                        else if (responseAlipayCode.Equals(ApiErrorCode.DataNull))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ShowMessageBoxPage(AppResources.orderErrorMessage);
                            });
                            return;
                        }
                        else
                        {
                            // Passes the server-built order data and the product string to the
                            // platform Alipay service. Nothing here waits for a payment result.
                            _alipay.AlipayPay2(responseAlipay.Data, GetTitleInitData());
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from either API call or from the Alipay service end up here. The
                // exception message is appended to the order error text.
                await ShowMessageBoxPage(AppResources.orderErrorMessage + ex.Message);
            }

            // Restores full opacity after the Alipay hand-off or after the catch. The returns
            // above leave the method before this point.
            var task1 = Task.WhenAll(view.FadeTo(1, 100));
            await task1;
        }

        async Task<string> WeChatPayCommandHandler(View view)
        {
            // Goes on only when ConnectivityHandler does not report false.
            if (!(await Common.ConnectivityHandler()).Equals(false))
            {
                if (_weixin.CheckWeChatInstalled())
                {

                    // Fades the view down and straight back. No order is created on this path.
                    var task = Task.WhenAll(view.FadeTo(0.5, 100));
                    await task;

                    var task1 = Task.WhenAll(view.FadeTo(1, 100));
                    await task1;

                    // The command subscription ignores this value. It is the wechat resource text
                    // when WeChat is installed and an empty string otherwise.
                    return AppResources.wechat;
                }
                else
                {
                    await CoreMethods.DisplayAlert(AppResources.wechat, AppResources.WechatNotInstalled, AppResources.okay);
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        async Task BackButtonCommandHandler(FFImageLoading.Forms.CachedImage view)
        {
            var task = Task.WhenAll(view.FadeTo(0.5, 100));
            await task;

            // Pops this page as a non-modal pop with animation, then restores the back image's
            // opacity once the pop completes.
            await CoreMethods.PopPageModel(false, true);

            var task1 = Task.WhenAll(view.FadeTo(1, 100));
            await task1;
        }

    }
}
