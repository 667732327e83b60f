/*
 * Code-behind for a page compiled from XAML at build time; its constructor only builds the page
 * from that markup.
 */
using EvroTro.Pages.SettingsPage;
using FFImageLoading.Forms;
using FreshMvvm;
using Lottie.Forms;
using Plugin.Multilingual;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.CreatorPackagesPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPAMainPage : Pages.Abstractions.ContentPageBase
    {
        public IPAMainPage()
        {
            // Creates the XAML-declared elements, so any constructor code that touches named
            // elements must come after this call.
            InitializeComponent();
        }
    }
}
