/*
 * Code-behind for a page laid out in XAML, compiled at build time, whose constructor only builds
 * that layout.
 */
using EvroTro.Services.Data;
using EvroTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvroTro.Pages.Abstractions;


namespace EvroTro.Pages.VideoLibraryPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoLibraryCategoryViewPage : ContentPageBase
    {
        public VideoLibraryCategoryViewPage()
        {
            // Builds the controls declared in the paired XAML; without this call the page stays
            // empty.
            InitializeComponent();
        }
    }
}
