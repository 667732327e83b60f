/*
 * Adds three shared flows to the page-model base: signing in with WeChat and binding that account
 * to the stored profile, opening a language package after buying or downloading what it needs, and
 * guiding the user through a denied runtime permission. Results reach the user as Acr.UserDialogs
 * toasts, mostly posted to the main thread with Device.BeginInvokeOnMainThread. The flows share
 * the profile from _userData, the API client _evroTroApi and selectedLearningLanguagePackagesList,
 * which WechatLogin clears and reloads and GoToPackagesDetailPage filters. The progress ring
 * values are set by the download loop and reset when it ends or when any exception is caught.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using EvroTro.Core;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages;
using EvroTro.Pages.CreatorPackagesPage;
using EvroTro.Pages.HomePage;
using EvroTro.Pages.PurchasePage;
using EvroTro.Services;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using EvroTro.Services.VoiceRecorder;
using EvroTro.Services.VoiceSpeaker;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using FreshMvvm;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using static Rg.Plugins.Popup.Services.PopupNavigation;
using static EvroTro.Helpers.Common;

using Xamarin.Forms;
using Acr.UserDialogs;
namespace EvroTro.ViewModels
{
    public abstract partial class PageModelBase : FreshBasePageModel, IDisposable
    {

        /// <summary>
        /// Logs in through the WeChat endpoint, then binds the returned account with BindAccount; a
        /// restored account replaces the saved profile and API token, otherwise the current profile
        /// just gains the WeChat binding. The catch turns every exception into a toast, so callers
        /// never see one thrown.
        /// </summary>
        public async Task WechatLogin()
        {

            // When offline only the toast is shown, and no loading overlay is created.
            if (!CrossConnectivity.Current.IsConnected)
            {
                UserDialogs.Instance.Toast($"{AppResources.pleasecheckyourinternetconnection}");
            }else{

            // The overlay is disposed in the finally block, so it closes on every path, including
            // the early return when WeChat is missing.
            var p = UserDialogs.Instance.Loading(AppResources.loggingin);
            
            try
            {
                if (_weixin.CheckWeChatInstalled() == false)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UserDialogs.Instance.Toast($"{AppResources.WechatNotInstalled}");
                    });
                    return;
                }

                // Two waits of 1500 ms each, about three seconds in all;
                // AppConstants.WeChatAccessCode is read only after both have finished.
                await Task.Run(async () =>
                {
                    await Task.Delay(1500); //Simulated delay (because wechat will be received)
                });
                await Task.Delay(1500);

                var wechatUserData = await _evroTroApi.WechatLogin(new WechatLoginModel
                {
                    Wechat_access_code = AppConstants.WeChatAccessCode
                });
                // DataNull and ApiNull are thrown as exceptions here, so they end in the catch
                // below, which shows the generic somethingwentwrong toast.
                var bindCode = await ApiErrorHandler(wechatUserData);

                if (bindCode == ApiErrorCode.DataNull)
                    throw new ArgumentNullException($"{AppResources.wechatbindnull}");

                if (bindCode == ApiErrorCode.ApiNull)
                    throw new ArgumentNullException($"{AppResources.apinull}");

                // Loaded before the success check: the restore branch replaces this profile, while
                // the non-restore branch edits and saves it.
                var profile = _userData.LoadProfile();

                if (wechatUserData.Success)
                {

                    // Serialized into bind_account_info, tagging the raw WeChat data with the enum
                    // name "Wechat" alongside the numeric type id sent separately.
                    var wechatBindData = new
                    {
                        Type = BindAccountType.Wechat.ToString(),
                        Data = wechatUserData.Data
                    };

                    var model = await _evroTroApi.BindAccount(new BindAccountModel
                    {
                        bind_account_access_token = wechatUserData.Data.AccessTokenModel.Access_token,
                        bind_account_user_id = wechatUserData.Data.Openid,
                        bind_account_username = wechatUserData.Data.Nickname,
                        bind_account_type_id = (int) BindAccountType.Wechat,
                        bind_account_info = JsonConvert.SerializeObject(wechatBindData)
                    });

                    // Error codes other than TokenInvalid and ApiNull fall through to the
                    // model.Success check.
                    var modelCode = await ApiErrorHandler(model);
                    // termination code, token invalid but success
                    if (modelCode.Equals(ApiErrorCode.TokenInvalid))
                    {

                        await LogOut();
                        return;
                    }

                    // termination code, api null
                    if (modelCode.Equals(ApiErrorCode.ApiNull))
                        return;


                    if (model.Success)
                    {
                        // IsRestore means the server returned an existing player for this WeChat
                        // account; if PlayerInfo is null nothing is saved and no toast appears.
                        if (model.Data.IsRestore)
                        {
                            if (model.Data.PlayerInfo != null)
                            {
                                //If user tries to WECHAT SIGN-IN but Guest upon LAUNCHING the app

                                var playerData = model.Data.PlayerInfo;

                                // Any stored account info is dropped, and both the global API
                                // token and the saved profile switch to the restored player.
                                if (_userData.LoadAccountInfo() != null)
                                {
                                    _userData.RemoveAccountInfo();
                                }
                                
                                AppConstants.EvroTroApiToken = playerData.Token;

                                // A new profile is built, so nothing from the previous one,
                                // IsUserVip included, carries over; VIP is set again only when the
                                // player's product_id contains the VIP product id.
                                profile = new UserProfileV2
                                {
                                    // incase user opens the app for the first time,
                                    // got restore user, and then hit sign in
                                    // profile == null
                                    AccessToken = playerData.Token,
                                    GuestId = playerData.GuestId,
                                    BindAccountTypeId = (BindAccountType) playerData.bind_account_type_id,
                                    BindAccountUserId = playerData.bind_account_user_id,
                                    BindAccountUsername = playerData.bind_account_username,
                                };
                                if (playerData.product_id.Contains(AppConstants.VIPAccountProductId))
                                {
                                    profile.IsUserVip = true;
                                }

                                _userData.SaveProfile(profile);

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    UserDialogs.Instance.Toast($"{AppResources.LoginSuccess}");
                                });


                            }
                        }
                        else
                        {
                            // The existing profile keeps its token and only gains the WeChat
                            // openid, nickname and binding type.
                            profile.BindAccountUserId = wechatUserData.Data.Openid;
                            profile.BindAccountUsername = wechatUserData.Data.Nickname;
                            profile.BindAccountTypeId = BindAccountType.Wechat;

                            _userData.SaveProfile(profile);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The list is cleared so LoadSelectedLearningLanguagePackages
                                // rebuilds it for the updated profile.
                                selectedLearningLanguagePackagesList = null;
                                LoadSelectedLearningLanguagePackages();
                            });
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UserDialogs.Instance.Toast($"{AppResources.savewechatbindfailed}");
                        });
                    }
                }
                else
                {
                    // Reached when the WeChat login response itself reported failure.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UserDialogs.Instance.Toast($"{AppResources.profilewasnotupdated}");
                    });
                }


            }
            catch (Exception e)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserDialogs.Instance.Toast($"{AppResources.somethingwentwrong}");
                });
            }
            finally
            {
                p.Dispose();
            }

            }
        }

        /// <summary>
        /// VIP packages the profile has not bought open the purchase popup; otherwise every
        /// undownloaded level of the item's language is downloaded with a progress ring, and then
        /// the IPA or creator packages page is pushed.
        /// </summary>
        public async Task GoToPackagesDetailPage(LanguageLevelPackageViewModel item)
        {
            PlayBubbleSoundEffect();

            try
            {
                // The profile's ProductId must contain the item's product id; otherwise
                // PurchasePageModel is resolved with the item as init data and shown as a popup.
                if (item.IsPackageVip.Value && !_userData.LoadProfile().ProductId.Contains(
                        item.ProdutId.Value))
                {
                    await PopupNavigation.Instance.PushAsync(
                        (PopupPage) FreshPageModelResolver.ResolvePageModel<PurchasePageModel>(item));

                }
                else
                {
                    // A deferred query, so later calls to Any, Count and foreach re-run it against
                    // the list's contents at that moment.
                    var wordStarCounts = selectedLearningLanguagePackagesList.Where(e => e.Id == item.LanguageId.Value);

                    // Opening any package turns the homepage tutorial flag off for good.
                    if (EvroTro.Helpers.Settings.ShowHomepageTutorial)
                    {
                        EvroTro.Helpers.Settings.ShowHomepageTutorial = false;
                    }

                    // If the list has no entry for this language, selecting it as a learning
                    // language at the item's level fills the list, and the filter is then built
                    // again.
                    if (wordStarCounts == null || !wordStarCounts.Any())
                    {
                        await LearningLanguageSelected(new LanguageIdAndLevelModel
                        {
                            LanguageId = item.LanguageId.Value,
                            PackageLevel = item.Level.Value,
                            IsNavigateFromIpa = false
                        });

                        wordStarCounts = selectedLearningLanguagePackagesList.Where(e => e.Id == item.LanguageId.Value);
                    }

                   

                    // Also deferred: each enumeration re-reads every entry's Downloaded flag.
                    var packages = wordStarCounts.Where(e => !e.Downloaded);


                    if (packages.Any())
                    {
                        // ConnectivityHandler decides reachability; on false the method returns
                        // without navigating.
                        if (await ConnectivityHandler()) // connection is okay
                        {
                            if (packages.Count() > 0)
                            {     
                                var numDone = 0;
                                // totalToDo is counted once before the loop, so the percentages
                                // use the pending count at the start.
                                var totalToDo = packages.Count();

                                IsShowProgressRing.Value = true;
                                ProgressPercentage.Value = "0%";
                                ProgressValue.Value = 0;

                                // First picks the first undownloaded entry with the same Level as
                                // the current one; when levels are unique this is the current
                                // package.
                                foreach (var package in packages)
                                {
                                    // download shit
                                    await
                                        SaveStorePackagesDetails(new PackageItemViewModel(
                                            packages.First(e => e.Level.Equals(package.Level)),
                                            DownloadState.NotDownloaded,
                                            false));

                                    numDone += 1;
                                    // Decimal division rounded with Math.Round's default banker's
                                    // rounding: 1 of 3 gives 33.33, shown as "33%", 2 of 3 gives
                                    // "67%", and 1 of 8 gives 12.5, shown as "12%".
                                    this.ProgressPercentage.Value = $"{Math.Round((100 * numDone) / ((decimal)totalToDo), 0)}%";


                                    // The sweep value for numDone of totalToDo is rounded to two
                                    // decimals before the ring animates to it.
                                    var roundedRatio = Math.Round(progressComputeResult.getSweepAngle(totalToDo, numDone), 2);
                                    await AnimateProgress(roundedRatio);
                                    PlayProgressSoundEffect();

                                }

                                // Keeps the finished ring on screen for one second before it is
                                // reset and hidden.
                                await Task.Delay(1000);
                                ProgressValue.Value = 0;
                                ProgressPercentage.Value = "0%";
                                IsShowProgressRing.Value = false;




                            }
                        }
                        else
                        {
                            return;
                        }


                    }


                    // IsIPA selects the destination; both pages get the item's level and the
                    // current tab.
                    if (item.IsIPA.Value)
                    {
                        await CoreMethods.PushPageModel<IPAPackagePageModel>(
                            IPAPackagePageModel.CreateIPAPackagesInitParameters(item.Level.Value,
                                CurrentPresentedTab.Value));
                    }
                    else
                    {
                        await CoreMethods.PushPageModel<CreatorPackagesPageModel3>(
                            CreatorPackagesPageModel3.CreateInitParameters(item.Level.Value,
                                CurrentPresentedTab.Value));
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including during the purchase popup or navigation, resets the ring
                // so it does not stay visible.
                ProgressValue.Value = 0;
                ProgressPercentage.Value = "0%";
                IsShowProgressRing.Value = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserDialogs.Instance.Toast($"{AppResources.somethingwentwrong}");
                });
            }
        }

        /// <summary>
        /// Checks the permission's status, explains a denial or offers app settings, and always
        /// requests the permission afterwards; if the user accepted the rationale dialog, the whole
        /// flow runs again.
        /// </summary>
        public async Task ChangePermissionDialog(Permission permission)
        {
            var shouldRepromptOnPermission = false;
            var request = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            var shouldAsk =
                await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(permission);
            // Only Denied triggers a dialog; other statuses go straight to the request.
            if (request == PermissionStatus.Denied)
            {
                // When the platform says a rationale should be shown, accepting the dialog only
                // marks the flow to run again after the request.
                if (shouldAsk)
                {
                    var s = await UserDialogs.Instance.ConfirmAsync($"{AppResources.pleasegopermission}",
                        $"{AppResources.permissionrequired}",
                        $"{AppResources.okknow}", $"{AppResources.cancel}");
                    if (s)
                    {
                        // reprompt system permission
                        shouldRepromptOnPermission = true;
                    }
                }
                else
                {
                    // Without a rationale the system prompt may not appear again, so the user is
                    // offered the app settings instead.
                    var s = await UserDialogs.Instance.ConfirmAsync($"{AppResources.repeatlypopuppermissions}",
                        $"{AppResources.permissionrequired}",
                        $"{AppResources.okknow}", $"{AppResources.cancel}");
                    if (s)
                    {
                         CrossPermissions.Current.OpenAppSettings();
                    }
                }
            }

            // Requested whatever the dialogs returned; despite the variable name, this is
            // whichever permission was passed in.
            var takeCameraPermission = await CrossPermissions.Current.
                RequestPermissionsAsync(permission);

            // Only a Storage entry in the result is examined; other permissions get no follow-up
            // here.
            if (takeCameraPermission.ContainsKey(Permission.Storage))
            {
                if (takeCameraPermission.First(e => e.Key == Permission.Storage).Value ==
                    PermissionStatus.Denied)
                {
                    // The status is read again, and settings are offered only if Storage is still
                    // Denied.
                    var updatedPermssion =
                        await
                            CrossPermissions.Current.CheckPermissionStatusAsync(
                                Permission.Storage);

                    if (updatedPermssion == PermissionStatus.Denied)
                    {
                        var s = await UserDialogs.Instance.ConfirmAsync(
                            $"{AppResources.repeatlypopuppermissions}",
                            $"{AppResources.permissionrequired}",
                            $"{AppResources.okknow}", $"{AppResources.cancel}");
                        if (s)
                        {
                             CrossPermissions.Current.OpenAppSettings();
                            // Opening settings cancels the pending reprompt, so the recursion
                            // below does not run.
                            shouldRepromptOnPermission = false;
                        }
                    }
                }
            }

            // if user select ok to reprompt user permission 
            if (shouldRepromptOnPermission)
            {
                // Recursion continues for as long as the permission stays denied with a rationale
                // and the user keeps accepting that dialog.
                await ChangePermissionDialog(permission);
                shouldRepromptOnPermission = false;
            }
        }
    }
}
