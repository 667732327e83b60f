/*
 * Shows the videos of one category and opens a chosen one. Init stores the category id passed in,
 * each appearance reloads the list through VideoLibraryPageFunction into a bindable property, and
 * the open command plays a sound, checks connectivity, reports the video to the server and pushes
 * the web player page with it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Reactive.Bindings;
using EvroTro.Core;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using EvroTro.ViewModels;
using EvroTro.Helpers;
using Newtonsoft.Json;
using Reactive.Bindings.Extensions;
using Xamarin.Forms;

namespace EvroTro.Pages.VideoLibraryPage
{
    public class VideoLibraryCategoryViewPageModel
        : PageModelBase
    {
        /// <summary>
        /// Stays 0 if Init gets null, and that is the id the list is then loaded for.
        /// </summary>
        private int _categoryId;
        private readonly ReactiveProperty<IEnumerable<VideoLibrary>> _videolibraryProperty = new ReactiveProperty<IEnumerable<VideoLibrary>>();
        private readonly AsyncReactiveCommand<VideoLibrary> _openUrlCommand = new AsyncReactiveCommand<VideoLibrary>();
        private readonly VideoLibraryPageFunction _vs = new VideoLibraryPageFunction();

        public VideoLibraryCategoryViewPageModel()
        {
            // The subscription is disposed with the page model's Disposables.
            _openUrlCommand.Subscribe(async (video) =>
            {
                PlayBubbleSoundEffect();
                // Without connectivity only the sound plays; nothing is reported or opened.
                if (await EvroTro.Helpers.Common.ConnectivityHandler())
                {
                    this.NotifyServer(NotifyServerType.Video, JsonConvert.SerializeObject(new{ VideoId = video.VideoID}));
                    await CoreMethods.PushPageModel<VideoLibraryWebPlayerPageModel>(video);
                }
            })
            .AddTo(Disposables);
        }

        public ReactiveProperty<IEnumerable<VideoLibrary>> VideoLibraryCategoryDataItem
        { get { return _videolibraryProperty; } }

        public AsyncReactiveCommand<VideoLibrary> OpenVideoUrlCommand
        { get { return _openUrlCommand; } }

        public override void Init(object initData)
        {
            try
            {
                if (initData != null)
                {
                    // A boxed int or a numeric string works, e.g. "7" becomes 7; any other value
                    // throws, and the catch rethrows it.
                    _categoryId = Convert.ToInt32(initData);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected override void ViewIsAppearing(object sender, System.EventArgs e)
        {
            // Called on every appearance, so returning to this page reloads the list.
            RefreshVideoCategoriesAsync(_categoryId);
            base.ViewIsAppearing(sender, e);
        }

        private async Task RefreshVideoCategoriesAsync(int categoryId)
        {
            try
            {
                this.VideoLibraryCategoryDataItem.Value = _vs.GetVideoLibraries(categoryId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
