/*
 * Xamarin.Forms view whose code-behind exposes one reactive string, set once at construction to a
 * Chinese-language button image source chosen by Common.ImageSourceForChinaVersion.
 */
using EvroTro.Helpers;
using FFImageLoading.Forms;
using Reactive.Bindings;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.MiniGamePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MiniGameSelectionPage : ContentView
    {
        /// <summary>
        /// Readonly, so callers always get this one instance and only its Value changes.
        /// </summary>
        readonly ReactiveProperty<string> _btnChineseLanguageImageSource
            = new ReactiveProperty<string>();
        public ReactiveProperty<string> btnChineseLanguageImageSource
        {
            get { return _btnChineseLanguageImageSource; }
        }

        public MiniGameSelectionPage()
        {
            InitializeComponent();

            // Runs after InitializeComponent loads the XAML.
            btnChineseLanguageImageSource.Value
                = Common.ImageSourceForChinaVersion(AppResources.btnChineseLanguage);
        }
    }
}
