/*
 * Code-behind for a home page built from compiled XAML: the constructor only loads the markup, a
 * list handler undoes each selection, and the hardware back button is swallowed.
 */
using System.Web;
using EvroTro.Services.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using EvroTro.Services;
using EvroTro.Services.Network;
using FFImageLoading.Forms;
using EvroTro.Services.VoiceRecorder;
using EvroTro.Services.LoessInterpolator;
using System.Net.Http;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.DeviceInfo;
using EvroTro.Services.VoiceSpeaker;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using FreshMvvm;
using Plugin.StoreReview;
using System.Reactive.Linq;
using System.Reactive.Disposables;

namespace EvroTro.Pages.HomePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage3 : EvroTro.Pages.Abstractions.ContentPageBase
    {
        public HomePage3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is here to fix iOS Investigation crash.
        /// </summary>
        public void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var s = (sender as ListView);
            // Resetting to null leaves no row highlighted; the list raises ItemSelected again with
            // a null item, and this handler just sets null again.
            s.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button does not
            // pop or close this page.
            return true;
        }
    }
}
