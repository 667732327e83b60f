/*
 * Handles results passed back from WeChat login, WeChat Pay and Alipay, turning them into alerts,
 * navigation and a VIP flag on the stored profile. The static WeChat login methods show alerts and
 * push an authorization popup. When that popup's model raises Authorized, a handler logs the app
 * in and opens the purchase-methods page. Both payment handlers check connectivity, load the
 * profile, wait three seconds and then ask the API for the user's purchases by bound account id.
 * If the product is missing they retry once after another three seconds, then either mark the user
 * VIP and save the profile or show a failure message box on the main thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages.AuthPages.MeChat;
using EvroTro.Pages.PurchasePage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using EvroTro.ViewModels;
using FreshMvvm;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
 
namespace EvroTro.DependencyResult
{
    /// <summary>
    /// Both payment handlers read the saved profile and call the API through the two services
    /// resolved in the constructor.
    /// </summary>
    public class DependencyResult : PageModelBase
    {
        readonly IUserData _userData;
        readonly IEvroTroApi _api;
 
        /// <summary>
        /// Both services come from FreshIOC at construction, so they must be registered before a
        /// DependencyResult is created.
        /// </summary>
        public DependencyResult()
        {
            _userData = FreshIOC.Container.Resolve<IUserData>();
            _api = FreshIOC.Container.Resolve<IEvroTroApi>();
        }
        
        /// <summary>
        /// The alert task is not awaited, so the caller continues at once while the message stays
        /// on screen.
        /// </summary>
        public static void WeixinLoginResult(string msg)
        {
            Application.Current.MainPage.DisplayAlert(AppResources.wechat, msg, AppResources.okay);
        }
        
        /// <summary>
        /// Shows the received id and token, then resolves the WeChat authorization page and pushes
        /// it as an animated popup; the static OnWeChatAuthorized handler continues the flow once
        /// its model reports authorization.
        /// </summary>
        public static void NavigateWeChatAuthPage(string id, string token)
        {           
            Application.Current.MainPage.DisplayAlert(AppResources.msg + "${id}" + AppResources.wechat, "oepnid = " + id + "token = " + token, AppResources.okay);
            // The resolved page must be a PopupPage; otherwise the `as` cast yields null and the
            // next line throws.
            var weChatAuthPage = FreshPageModelResolver.ResolvePageModel<WeChatAuthPageModel>() as PopupPage;
            ((WeChatAuthPageModel) weChatAuthPage.BindingContext).Authorized += OnWeChatAuthorized;
            PopupNavigation.PushAsync(weChatAuthPage, true);
        }

        /// <summary>
        /// Unsubscribes before logging in, so a later Authorized event from the same model does not
        /// run Login twice. The sender must be the WeChatAuthPageModel that raised the event.
        /// </summary>
        static async void OnWeChatAuthorized(object sender, EventArgs args)
        {
            ((WeChatAuthPageModel) sender).Authorized -= OnWeChatAuthorized;
            ((App) Application.Current).Login();
            await Application.Current.MainPage.Navigation.PushModalAsync(FreshPageModelResolver.ResolvePageModel<PurchaseMethodsPageModel>());
        }

        /// <summary>
        /// A responseCode of 0 is the success path. Every non-zero code is first written to the
        /// fail log with the code as purchase_state. The code -2 then returns silently and -1 shows
        /// the unsuccessful message. Other codes reach the profile refresh message with no dialog.
        /// For example, -1 logs purchase_state "-1", posts the message and then sends the refresh.
        /// </summary>
        public void WXPayResult(int payResultResponseCode, string productId)
        {
            try
            {
                // With no connection the method returns before any logging, API call or profile
                // refresh.
                if (Common.ConnectivityHandler().Equals(false))
                    return;
 
                var data = _userData.LoadProfile();
                var bindUserAccountId = data.BindAccountUserId;
                // Because logging comes before the branches, a -2 result is also recorded in the
                // fail log.
                if (payResultResponseCode != 0)
                {
                    var transaction = new TransactionFailLogModel();
                    transaction.payment_gateway_type_id = PaymentGatewayType.WechatPay;
                    transaction.purchase_state = payResultResponseCode.ToString();
                    _api.AddTransactionFailLog(transaction);
                }
                if (payResultResponseCode == 0)
                {
                    // The loading dialog is disposed when the using block ends, including on each
                    // early return inside it.
                    using (UserDialogs.Instance.Loading(AppResources.Loading))
                    {
                        //wait for wechat pay server confirm the result
                        Task.Delay(3000).Wait();
                        // The API returns a task and each .Result blocks until it completes.
                        // Success is judged only by whether the returned Data contains productId.
                        var result = _api.GetUserPurchase(new BindAccountModel { bind_account_user_id = bindUserAccountId });
                        var errorHandler = Common.ApiErrorHandler(result.Result).Result;
 
                        // If the token is invalid, the method logs out and returns; in that case
                        // neither the VIP flag nor the refresh message is sent.
                        if (errorHandler.Equals(ApiErrorCode.TokenInvalid))
                        {
                            LogOut();
                            return;
                        }
 
                        if (errorHandler.Equals(ApiErrorCode.ApiNull))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ShowMessageBoxPage(AppResources.serverissuemessage);
                            }
                            );
                            return;
                        }
 
                        // A second query is made only when the product is absent. The two checks
                        // run about three and six seconds after the method starts.
                        if (!result.Result.Data.Contains(productId))
                        {
                            Task.Delay(3000).Wait();
                            result = _api.GetUserPurchase(new BindAccountModel { bind_account_user_id = bindUserAccountId });
                        }
                        if (!result.Result.Data.Contains(productId))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ShowMessageBoxPage(AppResources.msgPurchaseUnsuccess);
                            }
                            );
                            return;
                        }
 
                        // The VIP flag is persisted only after the server lists the purchased
                        // product.
                        data.IsUserVip = true;
                        _userData.SaveProfile(data);
                        Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ShowMessageBoxPage(AppResources.msgPurchaseSuccess);
                            }
                        );
 
                    }
                }
                else if (payResultResponseCode == -2)
                {
                    //user cancel pay
                    return;
                }
                else if (payResultResponseCode == -1)
                {
                    //transfer payment result fail               
                    Device.BeginInvokeOnMainThread(() =>
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ShowMessageBoxPage(AppResources.msgPurchaseUnsuccess);
                                }
                            );
                        }
                    );
                }
 
                //refresh userprofile
                MessagingCenter.Send(Constant.BackgroundTask, Constant.RefreshUserProfile);
            }
            catch (Exception ex)
            {
                // Any exception thrown above is shown as its message in a message box; this path
                // writes no fail log.
                Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ShowMessageBoxPage(ex.Message);
                    }
                );
            }
        }
 
        /// <summary>
        /// Here paymentResult is the Alipay status string. Its localized text is used only as a
        /// suffix to the failure message. The fail log is written only when the product is still
        /// missing after both queries. The connectivity check and profile load sit outside the try,
        /// so their exceptions reach the caller.
        /// </summary>
        public void ProcessAlipayResult(string paymentResult, string productId, string resultInfo)
        {
            if (Common.ConnectivityHandler().Equals(false))
                return;
 
            var data = _userData.LoadProfile();
            var result = string.Empty;
            var bindUserAccountId = data.BindAccountUserId;
 
            try
            {
                using (UserDialogs.Instance.Loading(AppResources.Loading))
                {
                    // For example, "6001" selects alipaystatus6001, and an unlisted code such as
                    // "5000" falls to alipaystatusother.
                    switch (paymentResult)
                    {
                        case "9000":
                            result = AppResources.alipaystatus9000;
                            break;
                        case "8000":
                            result = AppResources.alipaystatus8000;
                            break;
                        case "4000":
                            result = AppResources.alipaystatus4000;
                            break;
                        case "6001":
                            result = AppResources.alipaystatus6001;
                            break;
                        case "6002":
                            result = AppResources.alipaystatus6002;
                            break;
                        case "6004":
                            result = AppResources.alipaystatus6004;
                            break;
                        default:
                            result = AppResources.alipaystatusother;
                            break;
                    }
 
                    //wait for alipay server confirm the result
                    Task.Delay(3000).Wait();
                    var purchaseState = _api.GetUserPurchase(new BindAccountModel { bind_account_user_id = bindUserAccountId });
                    var errorHandler = Common.ApiErrorHandler(purchaseState.Result).Result;
 
                    if (errorHandler.Equals(ApiErrorCode.TokenInvalid))
                    {
                        LogOut();
                        return;
                    }
 
                    if (errorHandler.Equals(ApiErrorCode.ApiNull))
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageBoxPage(AppResources.serverissuemessage);
                        }
                        );
                        return;
                    }
 
                    // This uses the same single retry as the WeChat path, about three seconds
                    // after the first query.
                    if (!purchaseState.Result.Data.Contains(productId))
                    {
                        Task.Delay(3000).Wait();
                        purchaseState = _api.GetUserPurchase(new BindAccountModel { bind_account_user_id = bindUserAccountId });
                    }
                    // For example, status "6001" with the product missing logs purchase_state
                    // "6001" and shows msgPurchaseUnsuccess followed by the 6001 text.
                    if (!purchaseState.Result.Data.Contains(productId))
                    {
                        var transaction = new TransactionFailLogModel();
                        transaction.payment_gateway_type_id = PaymentGatewayType.Alipay;
                        transaction.purchase_state = paymentResult;
                        _api.AddTransactionFailLog(transaction);
 
                        Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ShowMessageBoxPage(string.Concat(AppResources.msgPurchaseUnsuccess, result));
                            }
                        );
 
                        return;
                    }
 
                    // Unlike the WeChat handler, the profile refresh message is sent here only
                    // after a confirmed purchase.
                    data.IsUserVip = true;
                    _userData.SaveProfile(data);
                    //Refresh UserInfoProfile
                    MessagingCenter.Send(Constant.BackgroundTask, Constant.RefreshUserProfile);
 
                    Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ShowMessageBoxPage(AppResources.msgPurchaseSuccess);
                        }
                    );
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised inside the try are shown as their message; those from the
                // checks before it are not caught here.
                Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ShowMessageBoxPage(ex.Message);
                    }
                );
            }
        }
    }
}
