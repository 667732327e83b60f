/*
 * Code-behind for a XAML page whose list view clears each selection as soon as it is made, so
 * tapped rows stay unhighlighted.
 */
using EvroTro.Pages.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PackageDetailsPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyPackageDetailsPage2 : ContentPageBase
    {
		public MyPackageDetailsPage2 ()
		{
			InitializeComponent ();
		}

        /// <summary>
        /// Clearing the selection here raises this event again with a null item; setting null again
        /// changes nothing, so it stops there.
        /// </summary>
        void Wordslist2_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
