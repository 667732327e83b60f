/*
 * Drives a popup that shows either the privacy policy or the terms of service, and handles the
 * user's answer. Init takes the named checkbox and layout from the page and reads the init
 * parameters. It then chooses the message text by agreement type and market and sets the
 * visibility flags the view binds to. Agree and disagree act differently in the bind-account flow
 * than in the ordinary flow. Init must run before any command fires, because the agree logic reads
 * the checkbox and animates the layout that Init looked up.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using EvroTro.Core;
using EvroTro.Helpers;
using EvroTro.Interfaces;
using EvroTro.Pages.WelcomePage;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using FreshMvvm;
using Xamarin.Forms;

namespace EvroTro.Pages.PopUpPage
{
    /// <summary>
    /// View model behind the agreement popup; its state lives in reactive properties exposed
    /// through bindable wrappers.
    /// </summary>
    public class AgreementPopupBasePageModel : ViewModels.PageModelBase
    {
        public AgreementPopupBasePageModel(IUmengAnalytics umengAnalytics)
        {
            // Commands are wired once here and added to Disposables, so the subscriptions end when
            // the page model is disposed.
            AgreeCommand.Subscribe(_ => AgreeCommandExecute()).AddTo(Disposables);
            DisagreeCommand.Subscribe(_ => DisagreeCommandExecute()).AddTo(Disposables);
            ClosePopUpCommand.Subscribe(_ => ClosePopUpCommandExecute()).AddTo(Disposables);

            _umengAnalytics = umengAnalytics;
        }

        readonly IUmengAnalytics _umengAnalytics;

        /// <summary>
        /// The messages.
        /// </summary>
        readonly ReactiveProperty<IEnumerable<string>> messages =
            new ReactiveProperty<IEnumerable<string>>();

        readonly ReactiveProperty<string> agreementTitleText =
            new ReactiveProperty<string>();

        readonly ReactiveProperty<bool> showAgreementTextPopup =
            new ReactiveProperty<bool>();

        readonly ReactiveProperty<bool> showDisagreeAgreementTextPopup =
            new ReactiveProperty<bool>();

        readonly ReactiveProperty<bool> showCloseButton =
            new ReactiveProperty<bool>();

        readonly ReactiveProperty<bool> isBindAccountAgreementPage = new ReactiveProperty<bool>();

        readonly ReactiveProperty<bool> showNoticeUserAgreePolicy = new ReactiveProperty<bool>();

        readonly AsyncReactiveCommand agreeCommand = new AsyncReactiveCommand();

        readonly ReactiveCommand disagreeCommand = new ReactiveCommand();

        readonly AsyncReactiveCommand closePopUpCommand = new AsyncReactiveCommand();

        /// <summary>
        /// Stays empty unless Init receives parameters; if it matches neither agreement constant,
        /// no message is added and the title is left unset.
        /// </summary>
        string typeOfAgreement = string.Empty;

        List<string> agreeMessageList = new List<string>();

        /// <summary>
        /// Placeholder instances; Init swaps them for the controls named in the page markup.
        /// </summary>
        CheckBox chkInit = new CheckBox();

        StackLayout stackViewToAnimate = new StackLayout();

        #region binding properties and commands

        public ReactiveProperty<IEnumerable<string>> agreementTextList => messages;

        public ReactiveProperty<string> agreementTitle => agreementTitleText;

        public ReactiveProperty<bool> ShowAgreementTextPopup => showAgreementTextPopup;

        public ReactiveProperty<bool> ShowDisagreeAgreementTextPopup => showDisagreeAgreementTextPopup;

        public ReactiveProperty<bool> ShowCloseButton => showCloseButton;

        public ReactiveProperty<bool> IsBindAccountAgreementPage => isBindAccountAgreementPage;

        public ReactiveProperty<bool> ShowNoticeUserAgreePolicy => showNoticeUserAgreePolicy;

        public AsyncReactiveCommand AgreeCommand => agreeCommand;

        public ReactiveCommand DisagreeCommand => disagreeCommand;

        public AsyncReactiveCommand ClosePopUpCommand => closePopUpCommand;
        #endregion

        public override void Init(object initData)
        {
            try
            {
                base.Init(initData);

                // These names must match the x:Name values in the page; the agree logic relies on
                // the real checkbox and layout.
                chkInit = CurrentPage.FindByName<CheckBox>("checkNoticeAgreement");
                stackViewToAnimate = CurrentPage.FindByName<StackLayout>("stackViewToAnimate");

                chkInit.CheckedChanged += ChkInit_CheckedChanged;

                if (initData is AgreementPopupBasePageInitParameters agreementData)
                {
                    typeOfAgreement = agreementData.TypeOfAgreement;

                    // The close button shows only when neither flag is set; for example, a popup
                    // opened with (false, false) shows it, while a first-launch or bind-account
                    // popup hides it so the user has to answer.
                    ShowCloseButton.Value = !agreementData.FirstLaunchAgreement
                                            && !agreementData.IsShowBindAccountAgreement;

                    isBindAccountAgreementPage.Value = agreementData.IsShowBindAccountAgreement;
                }

                // Always starts on the agreement text view; DisagreeCommand switches between this
                // view and the disagree view.
                ShowAgreementTextPopup.Value = true;

                ShowDisagreeAgreementTextPopup.Value = false;

                // An ordinal comparison, so the type string must match the constant exactly,
                // including case.
                if (string.Equals(typeOfAgreement, AppConstants.PrivacyPolicyText))
                {
                    if (Settings.IsChineseMarket)
                    {
                        agreeMessageList.Add(AppResources.msgPrivacyPolicyCN);
                    }
                    else
                    {
                        agreeMessageList.Add(AppResources.msgPrivacyPolicyINTL);
                    }

                    agreementTitle.Value = AppResources.labelPrivacyPolicyTitle;
                }
                else if (string.Equals(typeOfAgreement, AppConstants.TermOfServieText))
                {
                    if (Settings.IsChineseMarket)
                    {
                        agreeMessageList.Add(AppResources.msgTermOfServiceCN);
                    }
                    else
                    {
                        agreeMessageList.Add(AppResources.msgTermOfServiceINTL);
                    }

                    agreementTitle.Value = AppResources.labelTermOfServiceTitle;
                }

                // Publishes the whole list in one step so the bound view refreshes once.
                agreementTextList.Value = agreeMessageList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Checking the box clears the "please agree" notice; unchecking does not bring it back.
        /// </summary>
        void ChkInit_CheckedChanged(
            object sender,
            CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                ShowNoticeUserAgreePolicy.Value = false;
            }
        }

        async Task AgreeCommandExecute()
        {
            try
            {
                // In the bind-account flow, agreeing counts only when the checkbox is ticked;
                // otherwise the notice is shown and the layout shakes to draw attention.
                if (isBindAccountAgreementPage.Value)
                {
                    if (chkInit.IsChecked)
                    {
                        // The agreement popup is removed first, so the chooser popup replaces it
                        // rather than stacking on top of it.
                        await ClosePopUpCommandExecute();

                        var chooseBindAccountPage = (PopupPage)FreshPageModelResolver.ResolvePageModel<ChooseBindAccountPageModel>();

                        await PopupNavigation.Instance.PushAsync(chooseBindAccountPage, true);
                    }
                    else
                    {
                        ShowNoticeUserAgreePolicy.Value = true;

                        await ShakeAnimation(stackViewToAnimate);
                    }
                }
                else
                {
                    // The phone permission step runs only for Android builds in the Chinese
                    // market.
                    if (Device.RuntimePlatform == Device.Android &&
                        Settings.IsChineseMarket == true)
                    {
                        var phonePermission = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Phone);
                        // A request is made only when the permission isn't already granted; if the
                        // result dictionary has no Phone entry, the earlier status is kept.
                        if (phonePermission != PermissionStatus.Granted)
                        {
                            var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Phone);
                            if (results.ContainsKey(Permission.Phone))
                                phonePermission = results[Permission.Phone];
                        }

                        // Analytics starts only when the final status is Granted; Denied, and any
                        // other status, skip it, and navigation continues either way.
                        if (phonePermission != PermissionStatus.Denied)
                        {
                            if (phonePermission == PermissionStatus.Granted)
                            {
                                _umengAnalytics.InitializeUmengAnalytics();
                            }
                        }
                    }

                    // Non-modal, animated pop of the current page, followed by a push of the
                    // welcome page, so the agreement page no longer sits on the back stack.
                    await CoreMethods.PopPageModel(false, true);

                    await CoreMethods.PushPageModel<WelcomePageModel2>(true);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        void DisagreeCommandExecute()
        {
            try
            {
                // In the bind-account flow, disagreeing just dismisses the popup.
                if (isBindAccountAgreementPage.Value)
                {
                    ClosePopUpCommandExecute();
                }
                else
                {
                    // Swaps between the two views: true/false becomes false/true, and pressing
                    // again restores true/false. If both flags ever match, neither branch runs and
                    // nothing changes.
                    if (ShowAgreementTextPopup.Value == true
                        && ShowDisagreeAgreementTextPopup.Value == false)
                    {
                        ShowAgreementTextPopup.Value = false;

                        ShowDisagreeAgreementTextPopup.Value = true;
                    }
                    else if (ShowAgreementTextPopup.Value == false
                             && ShowDisagreeAgreementTextPopup.Value == true)
                    {
                        ShowAgreementTextPopup.Value = true;

                        ShowDisagreeAgreementTextPopup.Value = false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Pops the topmost Rg popup with animation, whichever popup that is.
        /// </summary>
        async Task ClosePopUpCommandExecute()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
        #region Methods
        /// <summary>
        /// Packs the three values Init reads into one parameter object for navigation.
        /// </summary>
        public static AgreementPopupBasePageInitParameters CreateAgreementPopupNavigationParameters(
            string typeOfAgreement,
            bool firstLaunchAgreement,
            bool isShowBindaccountAgreement)
        {
            return new AgreementPopupBasePageInitParameters(
                typeOfAgreement,
                firstLaunchAgreement,
                isShowBindaccountAgreement);
        }
        #endregion

        #region Commands

        /// <summary>
        /// A new Command is created on each get, so the binding receives a fresh instance every
        /// time it reads the property.
        /// </summary>
        public Command OpenTosCommand
        {
            get
            {
                return new Command(OpenTosCommandExecute);
            }
        }

        public Command OpenPrivacyCommand
        {
            get
            {
                return new Command(OpenPrivacyCmdExecute);
            }
        }

        /// <summary>
        /// Plays the click sound, then opens the terms popup with both flags false.
        /// </summary>
        async void OpenTosCommandExecute(object parameter)
        {
            PlayBubbleSoundEffect();
            await ShowAgreementPopupPage(AppConstants.TermOfServieText, false, false);
        }

        /// <summary>
        /// Same as the terms handler, but for the privacy policy.
        /// </summary>
        async void OpenPrivacyCmdExecute(object parameter)
        {
            PlayBubbleSoundEffect();
            await ShowAgreementPopupPage(AppConstants.PrivacyPolicyText, false, false);
        }
        #endregion

    }
}
