/*
 * Android subscription page code-behind; its constructor only builds the XAML layout, and
 * FreshMvvm shows it when VIPSubscriptionPageModel_Android is pushed.
 */
using EvroTro.Pages.Abstractions;
using Xamarin.Forms.Xaml;
using EvroTro.Helpers;
using Xamarin.Forms;
using FreshMvvm;
using Lottie.Forms;
using EvroTro.Services.Data;
using FFImageLoading.Forms;

namespace EvroTro.Pages.PurchasePage
{
	public partial class VIPSubscriptionPage_Android : ContentPageBase
	{
		public VIPSubscriptionPage_Android()
		{
			InitializeComponent();
        }
	}
}
