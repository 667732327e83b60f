/*
 * A popup lets the user pick one of three app cultures, held as three boolean reactive flags. Init
 * sets the flags from the stored culture, SelectCommand turns on one flag for a recognised
 * culture, and OK writes the chosen culture to Settings, shows a restart alert, then runs the base
 * OK handling. The flags are the only state these steps share, and the code-behind page only loads
 * its XAML.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvroTro.Pages.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Reactive.Bindings;
using EvroTro.Helpers;
using System.Runtime.CompilerServices;

namespace EvroTro.Pages.PopUpPage
{
    public partial class ChooseAppCulturePage : OkCancelPopupPage
    {
        public ChooseAppCulturePage()
        {
            InitializeComponent();
        }
    }

    public class ChooseAppCulturePageModel : OkCancelPopupPageModel
    {
        /// <summary>
        /// At most one of these flags is meant to be true; if the stored culture matches none of
        /// the three, all stay false.
        /// </summary>
        readonly ReactiveProperty<bool> _isEnglishSelected = new ReactiveProperty<bool>(false);
        readonly ReactiveProperty<bool> _isChineseSelected = new ReactiveProperty<bool>(false);
        readonly ReactiveProperty<bool> _isIndonesianSelected = new ReactiveProperty<bool>(false);

        public ChooseAppCulturePageModel()
        {
            SelectCommand = new Command<string>(SelectCulture);
        }

        public ReactiveProperty<bool> IsEnglishSelected { get => _isEnglishSelected; }
        public ReactiveProperty<bool> IsChineseSelected { get => _isChineseSelected; }
        public ReactiveProperty<bool> IsIndonesianSelected { get => _isIndonesianSelected; }
        public Command<string> SelectCommand { get; set; }

        public override void Init(object initData)
        {
            base.Init(initData);
            // The flags are recomputed from the stored setting on each Init, so a selection that
            // was never confirmed with OK is dropped.
            IsChineseSelected.Value = Settings.ApplicationCulture == AppCulture.Chinese;
            IsEnglishSelected.Value = Settings.ApplicationCulture == AppCulture.English;
            IsIndonesianSelected.Value = Settings.ApplicationCulture == AppCulture.Indonesian;
        }

        protected override Task OnOk()
        {
            // The checks run Chinese, English, Indonesian, so if more than one flag were true the
            // first in that order wins; if none is true the setting stays unchanged.
            if (IsChineseSelected.Value)
            {
                Settings.ApplicationCulture = AppCulture.Chinese;
            }
            else if (IsEnglishSelected.Value)
            {
                Settings.ApplicationCulture = AppCulture.English;
            }
            else if (IsIndonesianSelected.Value)
            {
                Settings.ApplicationCulture = AppCulture.Indonesian;
            }
            // The alert is shown even when no flag was set and the stored culture did not change.
            CoreMethods.DisplayAlert(AppResources.restartrequest, AppResources.pleaserestartapp, AppResources.ok);
            return base.OnOk();
        }

        /// <summary>
        /// SelectCommand passes the view's culture string here; a string matching none of the three
        /// cultures leaves every flag as it was, and each branch sets all three flags so only one
        /// stays true.
        /// </summary>
        public void SelectCulture(string culture)
        {
            if (culture == AppCulture.Chinese)
            {
                IsChineseSelected.Value = true;
                IsEnglishSelected.Value = false;
                IsIndonesianSelected.Value = false;
                return;
            }
            if (culture == AppCulture.English)
            {
                IsChineseSelected.Value = false;
                IsEnglishSelected.Value = true;
                IsIndonesianSelected.Value = false;
                return;
            }
            if (culture == AppCulture.Indonesian)
            {
                IsChineseSelected.Value = false;
                IsEnglishSelected.Value = false;
                IsIndonesianSelected.Value = true;
                return;
            }
        }
    }
}
