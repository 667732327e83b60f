/*
 * Popup view model that lets the user link the current profile to WeChat or an Apple ID. Init
 * decides which of the two options to offer from the market setting, the platform and whether
 * WeChat is installed. Each bind command dims the tapped image, runs its binding flow and, when
 * that flow finishes, raises TaskIsCompleted, broadcasts a "TaskCompleted" message and pops this
 * popup. The Apple flow sends the Apple identity to the server through _evroTroApi.BindAccount and
 * then either replaces the stored profile with the restored account or adds the Apple fields to
 * the current profile.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Reactive.Bindings;
using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Services.Data;
using EvroTro.Pages.WeChat;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using EvroTro.Services.Network.Models;
using EvroTro.Enums;
using EvroTro.Services.Data.Models;
using EvroTro.Helpers;
using EvroTro.Interfaces;

namespace EvroTro.Pages.PopUpPage
{
    public partial class ChooseBindAccountPageModel : ViewModels.PageModelBase
    {
        protected readonly IWeixin _weixin;
        protected readonly IUserData _userData;
        protected readonly IAppleSignInService _appleSignInService;

        public ChooseBindAccountPageModel(IWeixin weixin,IUserData userData, IAppleSignInService appleSignInService)
        {
            _weixin = weixin;
            _userData = userData;
            _appleSignInService = appleSignInService;
        }
        /// <summary>
        /// Raised with a null sender and null args after a bind flow completes, alongside the
        /// MessagingCenter broadcast, so listeners can use either mechanism.
        /// </summary>
        public event EventHandler TaskIsCompleted;

        /// <summary>
        /// Set only in Init; true when the WeChat bind option should be offered.
        /// </summary>
        private readonly ReactiveProperty<bool> _showBindWechat = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> showBindWechat => _showBindWechat;

        /// <summary>
        /// Set only in Init; true when the Apple sign-in option should be offered.
        /// </summary>
        private readonly ReactiveProperty<bool> _showApple = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> showApple => _showApple;

        public override void Init(object initData)
        {
            base.Init(initData);

            // In the Chinese market WeChat is always offered and Apple never is, and the early
            // return skips the installed-app check below.
            if(Settings.IsChineseMarket)
            {
                showApple.Value = false;
                showBindWechat.Value = true;
                return;
            }

            // Outside the Chinese market, WeChat is offered only when the app is installed and the
            // device is not Android.
            if (!_weixin.CheckWeChatInstalled())
            {
                showBindWechat.Value = false;
            }
            else
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    showBindWechat.Value = false;
                }
                else
                {
                    showBindWechat.Value = true;
                }
            }

            // Apple sign-in is hidden on Android and shown on every other platform.
            if (Device.RuntimePlatform == Device.Android)
            {
                showApple.Value = false;
            }
            else
            {
                showApple.Value = true;
            }
        }


        public Command CloseCommand => new Command(async () =>
        {
            await CloseChoosePage();
        });

        /// <summary>
        /// The tapped image is dimmed to half opacity for 100 ms as feedback and restored after the
        /// popup has been closed.
        /// </summary>
        public Command BindWechatCommand => new Command<CachedImage>(async (e) =>
        {
            await e.FadeTo(0.5, 100);
            await BindWechat();
            TaskIsCompleted?.Invoke(null, null);
            MessagingCenter.Send<string>("TaskCompleted", "TaskCompleted");
            await CloseChoosePage();
            await e.FadeTo(1, 100);
        });

        public Command BindAppleCommand => new Command<CachedImage>(async (e) =>
        {
            await e.FadeTo(0.5, 100);

            try
            {
                // The loading dialog is disposed when this block exits, including on return or
                // exception.
                using (UserDialogs.Instance.Loading(AppResources.loggingin))
                {
                    var appleAccount = await _appleSignInService.SignInAsync();
                    if (appleAccount is null)
                    {
                        await ShowMessageBoxPage("Authentication Failed");
                        return;
                    }
                    else
                    {
                        if (appleAccount != null && string.IsNullOrEmpty(appleAccount.Error))
                        {
                            var profile = _userData.LoadProfile();

                            var name = appleAccount.Name;
                            var uuid = appleAccount.UserId;

                            // Serialized as JSON shaped like
                            // {"accountType":"AppleId","appleAccount":{...}}, so the server
                            // receives the full Apple result next to the type name.
                            var accountInfo = new { accountType = BindAccountType.AppleId.ToString(), appleAccount };

                            var result = await _evroTroApi.BindAccount(new BindAccountModel
                            {
                                bind_account_user_id = uuid,
                                bind_account_username = name,
                                bind_account_type_id = (int)BindAccountType.AppleId,
                                bind_account_info = JsonConvert.SerializeObject(accountInfo),
                            });

                            // An invalid token logs the user out; an ApiNull result ends the flow
                            // quietly without closing the popup.
                            var errorCode = await Helpers.Common.ApiErrorHandler(result);
                            if(errorCode.Equals(ApiErrorCode.TokenInvalid))
                            {
                                await LogOut();
                                return;
                            }
                            else if (errorCode.Equals(ApiErrorCode.ApiNull))
                            {
                                return;
                            }
                            else if (result.Success)
                            {
                                var body = result.Data;

                                // IsRestore means the server matched an existing account; its
                                // player info replaces the local identity.
                                if (body.IsRestore)
                                {
                                    if (body.PlayerInfo != null)
                                    {
                                        var api = body.PlayerInfo;

                                        // The global API token is switched before saving so later
                                        // calls run as the restored account.
                                        AppConstants.EvroTroApiToken = api.Token;

                                        // A fresh profile is built, so fields of the previously
                                        // loaded profile that are not listed here are not carried
                                        // over.
                                        profile = new UserProfileV2
                                        {
                                            AccessToken = api.Token,
                                            GuestId = api.GuestId,
                                            BindAccountAccessToken = api.bind_account_access_token,
                                            BindAccountTypeId = (BindAccountType)api.bind_account_type_id,
                                            BindAccountUserId = api.bind_account_user_id,
                                            BindAccountUsername = api.bind_account_username,
                                        };

                                        _userData.SaveProfile(profile);

                                        // The message box is posted to the main thread without
                                        // awaiting it, so completion and closing proceed at once.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await ShowMessageBoxPage(AppResources.RestoreUserInfoSuccess);
                                        });
                                    }
                                }
                                else
                                {
                                    // Non-restore case: the loaded profile keeps its existing data
                                    // and only gains the Apple id, type and name.
                                    profile.BindAccountUserId = uuid;
                                    profile.BindAccountTypeId = BindAccountType.AppleId;
                                    profile.BindAccountUsername = name;

                                    _userData.SaveProfile(profile);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await ShowMessageBoxPage(AppResources.msgAppleSignInSuccess ?? string.Empty);
                                    });
                                }

                                // Reached on any successful response, including a restore whose
                                // PlayerInfo was null and therefore saved nothing.
                                TaskIsCompleted?.Invoke(null, null);
                                MessagingCenter.Send<string>("TaskCompleted", "TaskCompleted");
                                await CloseChoosePage();
                            }

                            profile = null;
                            name = null;
                            uuid = null;
                            result = null;
                        }
                        else
                        {
                            // A non-null account carrying an Error string is shown to the user,
                            // with null mapped to an empty message.
                            await ShowMessageBoxPage(appleAccount.Error ?? string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
              // Any exception from sign-in, the API call or saving is shown as its message; the
              // image opacity is then restored below.
              await ShowMessageBoxPage(ex.Message ?? string.Empty);
            }

            await e.FadeTo(1, 100);

        });

        /// <summary>
        /// Pops the topmost popup with animation, which is expected to be this page.
        /// </summary>
        async Task CloseChoosePage()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
