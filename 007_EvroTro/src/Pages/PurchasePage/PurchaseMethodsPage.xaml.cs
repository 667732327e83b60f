/*
 * Code-behind for a compiled XAML page, plus a page model whose back navigation animates the
 * tapped image around closing the modal.
 */
using EvroTro.Core;
using EvroTro.Pages.Abstractions;
using FFImageLoading.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using EvroTro.ViewModels;

namespace EvroTro.Pages.PurchasePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseMethodsPage : ContentPageBase
    {
        public PurchaseMethodsPage()
        {
            InitializeComponent();
        }
    }

    public class PurchaseMethodsPageModel : PageModelBase
    {
        protected override async void NavigateBack(CachedImage image)
        {
            // Fades the image to half opacity over 100 ms, closes this modal page model, then
            // restores full opacity after the pop completes.
            await Task.WhenAll(image.FadeTo(0.5, 100));
            await CoreMethods.PopPageModel(modal: true, animate: true);
            await Task.WhenAll(image.FadeTo(1, 100));
        }
    }
}
