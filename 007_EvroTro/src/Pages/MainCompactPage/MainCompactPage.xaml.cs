/*
 * Compact content view that loads its XAML, then sets a reactive string to what
 * Helpers.Common.ImageSourceForChinaVersion returns for AppResources.btnChineseLanguage.
 */
using Reactive.Bindings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.MainCompactPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainCompactPage: ContentView
    {
        /// <summary>
        /// Readonly, so bindings keep one ReactiveProperty instance while only its Value changes.
        /// </summary>
        private readonly ReactiveProperty<string> _btnChineseLanguageImageSource = new ReactiveProperty<string>();
        public ReactiveProperty<string> btnChineseLanguageImageSource
        {
            get
            {
                return _btnChineseLanguageImageSource;
            }
        }

        public MainCompactPage()
        {
            InitializeComponent();

            btnChineseLanguageImageSource.Value = Helpers.Common.ImageSourceForChinaVersion(AppResources.btnChineseLanguage);
        }
    }
}
