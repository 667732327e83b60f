using Acr.UserDialogs;
using FreshMvvm;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Extensions;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace EvroTro.Pages.PopUpPage
{
#if AGREEMENT_POPUP_XAML_VARIANT
    public partial class AgreementPopupBasePage
    {
        private StackLayout _RootStackLayout;
        private CheckBox AggreBox;
        private Label AgreementInfo;

        /// <summary>
        /// Field lookups depend on LoadFromXaml running first; FindByName returns null if the XAML
        /// lacks an element with that exact x:Name, so renaming one in XAML leaves the field null.
        /// </summary>
        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(AgreementPopupBasePage));
            _RootStackLayout = this.FindByName<StackLayout>("RootStackLayout");
            AggreBox = this.FindByName<CheckBox>("AggreBox");
            AgreementInfo = this.FindByName<Label>("AgreementInfo");
        }
    }
#endif

    public class AgreementPopupBasePageInitParameters
    {
        public readonly string TypeOfAgreement;
        public readonly bool FirstLaunchAgreement;
        public readonly bool IsShowBindAccountAgreement;
        /// <summary>
        /// Fields are readonly, so settings are fixed once the page receives them.
        /// </summary>
        public AgreementPopupBasePageInitParameters(string typeOfAgreement, bool firstLaunchAgreement, bool isBindAccount)
        {
            TypeOfAgreement = typeOfAgreement;
            FirstLaunchAgreement = firstLaunchAgreement;
            IsShowBindAccountAgreement = isBindAccount;
        }
    }
}
