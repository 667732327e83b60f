/*
 * Code-behind for a compiled XAML page whose constructor only builds the layout defined in markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Lottie.Forms;
using EvroTro.Pages.Abstractions;

namespace EvroTro.Pages.CreatorPackagesPage {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IPAPackagePage : ContentPageBase {
		public IPAPackagePage () {
			// Generated from the XAML; named controls are unset until this runs.
			InitializeComponent ();
		}
	}
}
