/*
 * Code-behind for a compiled XAML page on ContentPageBase, adding nothing beyond loading its
 * markup.
 */
using EvroTro.Pages.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.CreatorPackagesPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreatorPackagesPage3 : ContentPageBase
    {
        public CreatorPackagesPage3()
        {
            // Builds the controls declared in the page's XAML; they exist only after this call.
            InitializeComponent();
        }
    }
}
