/*
 * Confirmation popup for a VIP package. On OK it opens a parent verification popup, and when that
 * reports completion it pushes the iOS or Android subscription page. The page model takes the
 * package through Init and exposes it as a reactive property for binding. Cancel instead sends a
 * "DismissParentVerification" message before closing.
 */
using System;
using System.Threading.Tasks;
using EvroTro.Pages.Abstractions;
using EvroTro.Pages.PopUpPage;
using EvroTro.Pages.PurchasePage;
using EvroTro.Services.Data;
using FreshMvvm;
using Reactive.Bindings;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.VipPage
{
    public partial class VIPSubscriptionPopupPage : OkCancelPopupPage
    {
        public VIPSubscriptionPopupPage()
        {
            InitializeComponent();
        }
    }

    public class VIPSubscriptionPopupPageModel : OkCancelPopupPageModel
    {
        private readonly IUserData userData;
        private readonly ReactiveProperty<HomePage.PackageItemViewModel> item = new ReactiveProperty<HomePage.PackageItemViewModel>();

        public VIPSubscriptionPopupPageModel(IUserData userData)
        {
            this.userData = userData;
        }

        public ReactiveProperty<HomePage.PackageItemViewModel> Item => item;

        public override void Init(object initData)
        {
            // Any other init data, including null, leaves Item at its previous value.
            if (initData is HomePage.PackageItemViewModel)
            {
                Item.Value = (HomePage.PackageItemViewModel)initData;
            }
        }

        public event EventHandler TaskIsCompleted;

        protected override Task OnOk()
        {
            base.OnOk();
            // Resolving the page model also creates the verification page, so its model can be
            // subscribed to before the popup is shown.
            PopupPage popUpPage = (PopupPage)FreshPageModelResolver.ResolvePageModel<ParentVerificationPageModel>();
            (popUpPage.GetModel() as ParentVerificationPageModel).TaskCompleted += TaskIsCompleted1;
            return Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popUpPage);
        }

        private void TaskIsCompleted1(object sender, EventArgs e)
        {
            // A platform string other than "iOS" falls through to the Android page.
            if (Device.RuntimePlatform == "iOS")
            {
                CoreMethods.PushPageModel<VIPSubscriptionPageModel_IOS>(true);
                return;
            }
            CoreMethods.PushPageModel<VIPSubscriptionPageModel_Android>(true);
        }

        protected override Task OnCancel()
        {
            MessagingCenter.Send(this, "DismissParentVerification");
            return base.OnCancel();
        }
    }
}
