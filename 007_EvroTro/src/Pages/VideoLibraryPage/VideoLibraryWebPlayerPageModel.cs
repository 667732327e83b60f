/*
 * Page model for a web page that plays a video library item. Init takes the item, finds the page's
 * webView and publishes the item's URL through videoUrl. Appearing turns off and stops background
 * music. The close command steps back in the web view, or, when there is no history, reports the
 * video id to the server, re-allows music and pops the page. Disappearing restarts music only if
 * both flags allow it.
 */
using System;
using EvroTro.Helpers;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using EvroTro.ViewModels;
using FreshMvvm;
using Newtonsoft.Json;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Xamarin.Forms;

namespace EvroTro.Pages.VideoLibraryPage
{
    public class VideoLibraryWebPlayerPageModel : PageModelBase
    {
		readonly AsyncReactiveCommand closeWebViewCommand = new AsyncReactiveCommand();
		WebView webView = new WebView();
		readonly ReactiveProperty<string> _videoUrl = new ReactiveProperty<string>();
        VideoLibrary videoLibrary = new VideoLibrary();
        VideoLibraryPageFunction pageFunction = new VideoLibraryPageFunction();

        public VideoLibraryWebPlayerPageModel()
        {
			CloseWebViewCommand.Subscribe(async () =>
			{
				if (webView.CanGoBack)
				{
					webView.GoBack();
				}
				else
				{
					NotifyServer(NotifyServerType.Video, JsonConvert.SerializeObject(new { videoid = videoLibrary.VideoID }));
                    // Set before the pop because ViewIsDisappearing restarts music only when this
                    // flag is true.
                    Settings.IsAllowPlayBgMusic = true;
					await CoreMethods.PopPageModel(false, true);
				}
			}).AddTo(Disposables);
        }

		public AsyncReactiveCommand CloseWebViewCommand
		{
			get
			{
				return closeWebViewCommand;
			}
		}

		public ReactiveProperty<string> videoUrl
		{
			get
			{
				return _videoUrl;
			}
		}

        public override void Init(object initData)
        {
			base.Init(initData);
			// Close steps back through the history of the web view on the page.
			webView = CurrentPage.FindByName<WebView>("webView");

			string url = "";
			try
			{
                // With null initData, the empty VideoLibrary from the field is used.
                if (initData != null)
				{
					videoLibrary = (VideoLibrary)initData;
				}
                url = pageFunction.GetVideoUrl(videoLibrary);
                // An empty URL leaves videoUrl at its previous value.
                if(!string.IsNullOrEmpty(url))
				{
					videoUrl.Value = url;
                }
			}
			catch (Exception e)
			{
				throw e;
			}
        }

		protected override void ViewIsAppearing(object sender, EventArgs e)
		{
			base.ViewIsAppearing(sender, e);
			Settings.IsAllowPlayBgMusic = false;
			StopBackgroundMusic();
		}

		protected override void ViewIsDisappearing(object sender, EventArgs e)
		{
			base.ViewIsDisappearing(sender, e);
			if (Settings.IsAllowPlayBgMusic)
			{
 				if (Settings.IsBgMusicOn)
				{
					StartBackgroundMusic();
				}
			}
		}
    }
}
