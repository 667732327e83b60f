/*
 * Declares a plain share-text-and-URL holder and a popup page that reveals its share buttons in
 * stages. Before the popup shows, the four buttons are made invisible and zero-sized. Once the
 * popup's own appearing animation ends, SocialContentFrame scales and fades in, and then the
 * buttons grow in two pairs, one pair after the other.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PopUpPage
{
    /// <summary>
    /// Holds a text and a URL to share, and the setters store each value unchanged.
    /// </summary>
    public class ShareContent
    {
        string _shareText;
        public string ShareText
        {
            get => _shareText;
            set
            {
                _shareText = value;
            }
        }

        string _shareUrl;
        public string ShareUrl
        {
            get => _shareUrl;
            set
            {
                _shareUrl = value;
            }
        }

    }
    public partial class SharingPage : PopupPage
    {
        public SharingPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Zero opacity and zero scale keep the buttons from showing at full size before the
            // animations grow them to 1.
            this.ShareWhatsapp.Opacity = 0;
            this.ShareWhatsapp.Scale = 0;
            this.ShareTiwtter.Opacity = 0;
            this.ShareTiwtter.Scale = 0;
            this.ShareMessage.Opacity = 0;
            this.ShareMessage.Scale = 0;
            this.ShareFacebook.Opacity = 0;
            this.ShareFacebook.Scale = 0;

            base.OnAppearing();
        }

        /// <summary>
        /// The frame's scale and fade run together for 250 ms, and the buttons wait until both have
        /// finished.
        /// </summary>
        protected override async void OnAppearingAnimationEnd()
        {
            await Task.WhenAll(new Task[]{
                SocialContentFrame.ScaleTo(1,250,Easing.SpringOut)  ,
                 SocialContentFrame.FadeTo(1,250,null)  ,
            });

            await AnimateShareButtons();
        }

        private async Task AnimateShareButtons()
        {
            // ShareWhatsapp and ShareTiwtter animate together, then ShareMessage and ShareFacebook
            // follow, so the buttons take about 500 ms in all.
            await Task.WhenAll(new Task[]{
                ShareWhatsapp.ScaleTo(1,250,Easing.SpringOut)  ,
                 ShareWhatsapp.FadeTo(1,250,null)  ,

                ShareTiwtter.ScaleTo(1,250,Easing.CubicIn)  ,
                 ShareTiwtter.FadeTo(1,250,null)  ,
            });

            await Task.WhenAll(new Task[]{
                ShareMessage.ScaleTo(1,250,Easing.CubicOut)  ,
                 ShareMessage.FadeTo(1,250,null)  ,

                ShareFacebook.ScaleTo(1,250,Easing.SpringOut)  ,
                 ShareFacebook.FadeTo(1,250,null)  ,
            });
        }



    }
}
