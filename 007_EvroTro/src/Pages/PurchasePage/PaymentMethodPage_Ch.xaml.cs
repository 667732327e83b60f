/*
 * Code-behind for a compiled XAML page; its constructor only loads the page's markup, and
 * behaviour comes from ContentPageBase.
 */
using EvroTro.Pages.Abstractions;
using EvroTro.ViewModels;
using FFImageLoading.Forms;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PurchasePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentMethodPage_Ch : ContentPageBase
    {
        public PaymentMethodPage_Ch()
        {
            InitializeComponent();
        }
    }
}
