/*
 * Welcome screen page model that lets a user continue as a guest, with an agreement checkbox shown
 * only in Chinese-market builds. Init finds the checkbox and its layout on the bound page and
 * hooks CheckedChanged, which ViewIsDisappearing unhooks. GuestLoginCommand runs GuestLogin, which
 * checks agreement and connectivity, registers a guest through the API, and stores the returned
 * token and id in AppConstants and the saved profile. It then shows the learning-language popup
 * and switches the root navigation only if that popup completes with true. The terms and privacy
 * commands show agreement text in a popup with the same image fade feedback.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Enums;
using EvroTro.Interfaces;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.ViewModels;
using FFImageLoading.Forms;
using FreshMvvm;
using Plugin.DeviceInfo;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Xamarin.Forms;

namespace EvroTro.Pages.WelcomePage
{
    public class WelcomePageModel2 : PageModelBase
    {
        /// <summary>
        /// These placeholder instances are replaced in Init with the controls found on the page, so
        /// GuestLogin reads the real checkbox only after Init has run.
        /// </summary>
        public CheckBox agreeCheckBox=new CheckBox();
        public StackLayout CheckBoxStackLayout=new StackLayout();
        private bool _displayAuthMethods;
        private readonly IEvroTroApi _evroTroApi;
        private readonly IUserData _userData;
        private readonly ILocaleInfo _localeInfo;

        private readonly ReactiveProperty<bool> _showNoticeUserAgreePolicy = new ReactiveProperty<bool>();
        public WelcomePageModel2(IEvroTroApi evroTroApi, IUserData userData, ILocaleInfo localeInfo)
        {
            _evroTroApi = evroTroApi;
            _userData = userData;
            _localeInfo = localeInfo;
            // The canExecute source is always true, but an AsyncReactiveCommand also disables
            // itself while a subscribed task is running, so repeated taps during a login are
            // ignored.
            _guestLoginCommand = new AsyncReactiveCommand<CachedImage>(new ReactiveProperty<bool>(true));
            // AddTo ties the subscription's lifetime to the page model's Disposables collection.
            _guestLoginCommand.Subscribe(GuestLogin).AddTo(Disposables);
        }

        private readonly AsyncReactiveCommand<CachedImage> _guestLoginCommand;
        public AsyncReactiveCommand<CachedImage> GuestLoginCommand => _guestLoginCommand;

        public ReactiveProperty<bool> ShowNoticeUserAgreePolicy   => _showNoticeUserAgreePolicy;


        public override void Init(object initData)
        {
            base.Init(initData);
            ShowNoticeUserAgreePolicy.Value = false;
            IsShowAgreementCheckBox.Value = Helpers.Settings.IsChineseMarket ? true:false;
            // FindByName needs CurrentPage to be bound already; if no element named AgreeCheckBox
            // exists it returns null, and the handler subscription below would throw.
            agreeCheckBox=CurrentPage.FindByName<CheckBox>("AgreeCheckBox");
            CheckBoxStackLayout=CurrentPage.FindByName<StackLayout>("CheckBoxLayout");
            agreeCheckBox.CheckedChanged += AgreeCheckBox_CheckedChanged;
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
            agreeCheckBox.CheckedChanged -= AgreeCheckBox_CheckedChanged;
        }

        private void AgreeCheckBox_CheckedChanged(object e, CheckedChangedEventArgs x)
        {
            // Only checking the box hides the notice; unchecking does not show it again, and it
            // reappears only on the next blocked login attempt.
            if(x.Value)
            {
                ShowNoticeUserAgreePolicy.Value =false;
            }
        }
        private readonly ReactiveProperty<bool> _isShowAgreementCheckBox=new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsShowAgreementCheckBox => _isShowAgreementCheckBox;
        public bool DisplayAuthMethods
        {
            get => _displayAuthMethods;
            set
            {
                _displayAuthMethods = value;
                RaisePropertyChanged("DisplayAuthMethods");
            }
        }

        private async Task GuestLogin(CachedImage image)
        {
            // Login is blocked only when the checkbox is visible and unchecked; in other markets
            // the checkbox state is ignored.
            if (!agreeCheckBox.IsChecked&&IsShowAgreementCheckBox.Value)
            {
                ShowNoticeUserAgreePolicy.Value = true;
                await ShakeAnimation(CheckBoxStackLayout);
                return;
            }

            PlayBubbleSoundEffect();
            // With no connectivity the method returns before the image is dimmed, so there is
            // nothing to restore.
            if ((await Helpers.Common.ConnectivityHandler()).Equals(false))
            {
                return;
            }

            // Dims the tapped image to half opacity over 100 ms as press feedback; the fade after
            // the try block restores it.
            await Task.WhenAll(image.FadeTo(0.5, 100));
            IProgressDialog progressDialog = null;
            try
            {
                progressDialog = UserDialogs.Instance.Loading(AppResources.Loading);
                string localeCode;
                // localeCode holds the platform name, not a locale; every platform other than iOS
                // sends the Android value.
                if(Device.RuntimePlatform==Device.iOS)
                {
                    localeCode = Device.iOS;
                }
                else
                {
                    localeCode = Device.Android;
                }
                int isChineseMarket;
                // On Android the flag comes from the device locale, so a code such as "zh-CN"
                // gives 1 and "en-US" gives 0; other platforms use the stored setting.
                if(Device.RuntimePlatform==Device.Android)
                {
                    isChineseMarket = _localeInfo.GetLocaleCode().Contains("CN") ? 1 : 0;
                }
                else
                {
                    isChineseMarket = Helpers.Settings.IsChineseMarket ? 1 : 0;
                }

                var newGuestModel = await _evroTroApi.AddNewGuest(localeCode, AppConstants.DeviceId,
                    isChineseMarket);
                var apiResponse = await Helpers.Common.ApiErrorHandler(newGuestModel);
                if (apiResponse.Equals(ApiErrorCode.TokenInvalid))
                {
                    await LogOut();
                    return;
                }

                if (apiResponse.Equals(ApiErrorCode.ApiNull))
                {
                    return;
                }

                if (newGuestModel.Success)
                {
                    AppConstants.EvroTroApiToken = newGuestModel.Data.token;
                    AppConstants.GuestId = newGuestModel.Data.guest_Id;
                    AppConstants.DeviceId=CrossDeviceInfo.Current.Id;
                    var user = new UserProfileV2
                    {
                        GuestId = newGuestModel.Data.guest_Id,
                        AccessToken = newGuestModel.Data.token,
                        RegistrationMethod = RegistrationMethod.Guest
                    };
                    _userData.SaveProfile(user);
                    // Navigation is posted to the main thread and not awaited, so the progress
                    // dialog is disposed and the image restored while the language popup is still
                    // open.
                    Device.BeginInvokeOnMainThread( async () =>
                    {
                        var isSuccess =await ToNextPage();
                        // If the popup completes with false, the user stays on this page even
                        // though the guest profile is already saved.
                        if (isSuccess)
                        {
                            ((App)Application.Current).Login();
                            
                            CoreMethods.SwitchOutRootNavigation("MenuAndMainPage");
                        }
                    });
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // progressDialog stays null if Loading throws before assignment, hence the
                // null-conditional dispose.
                progressDialog?.Dispose();
            }

            await Task.WhenAll(image.FadeTo(1, 100));
        }

        public Command OpenTosCommand => new Command<CachedImage>(async  image =>
        {
            PlayBubbleSoundEffect();
            await Task.WhenAll(image.FadeTo(0.5, 100));
           // The tapped image stays dimmed until the popup task completes.
           await ShowAgreementPopupPage(AppConstants.TermOfServieText, false, false);
            await Task.WhenAll(image.FadeTo(1, 100));
        });

        public Command OpenPrivacyCommand =>new Command<CachedImage>(async image =>
        {
            PlayBubbleSoundEffect();
            await Task.WhenAll(image.FadeTo(0.5, 100));
            await ShowAgreementPopupPage(AppConstants.PrivacyPolicyText, false, false);
            await Task.WhenAll(image.FadeTo(1, 100));
        });

        /// <summary>
        /// Resolves the language popup through FreshMvvm and pushes it. The returned task finishes
        /// only when that popup's model sets a result on its taskCompletion source, which is what
        /// GuestLogin waits on before switching navigation.
        /// </summary>
        private async Task<bool> ToNextPage()
        {
            var page = FreshPageModelResolver.ResolvePageModel<PopUpPage.ChooseLearningLanguagePageModel>() as Rg.Plugins.Popup.Pages.PopupPage;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(page);
            return await ((page.GetModel() as PopUpPage.ChooseLearningLanguagePageModel).taskCompletion.Task);
        }
    }
}
