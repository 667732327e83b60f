/*
 * iOS subscription page code-behind that builds the XAML layout and clears list selections so rows
 * behave like taps.
 */
using FreshMvvm;
using Lottie.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvroTro.Pages.Abstractions;
using Plugin.Connectivity;
using EvroTro.Helpers;
using EvroTro.Services.Data;
using FFImageLoading.Forms;

namespace EvroTro.Pages.PurchasePage
{
    public partial class VIPSubscriptionPage_IOS : ContentPageBase
    {
        public VIPSubscriptionPage_IOS()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resetting SelectedItem to null removes the highlight, so tapping the same row again
        /// raises selection again.
        /// </summary>
        void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
