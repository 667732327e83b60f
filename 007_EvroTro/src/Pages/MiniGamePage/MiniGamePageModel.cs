/*
 * Shows a mini-game in a web view. Init takes a Minigame from the navigation data, pushes its URL
 * and orientation into bound reactive properties, and hooks the page's "webView" navigation events
 * to drive a loading indicator. Appearing turns background music off. Disappearing unhooks the
 * events, restarts music only if the close command re-allowed it and music is enabled, and may ask
 * for a rating. The close command steps back through web history before it notifies the server and
 * pops the page.
 */
using System;
using System.Threading.Tasks;
using EvroTro.Helpers;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using EvroTro.ViewModels;
using FreshMvvm;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Xamarin.Forms;

namespace EvroTro.Pages.MiniGamePage
{
    public class MiniGamePageModel : PageModelBase
    {
        #region Fields

        readonly AsyncReactiveCommand _closeWebViewCommand = new AsyncReactiveCommand();
        readonly ReactiveProperty<string> _minigameUri = new ReactiveProperty<string>();
        readonly ReactiveProperty<string> _gameOrientation = new ReactiveProperty<string>();
        private WebView webView = new WebView();
        readonly ReactiveProperty<bool> _isActivityIndicatorRunning = new ReactiveProperty<bool>();
        private Minigame _miniGame = new Minigame();

        #endregion

        #region Constructors

        public MiniGamePageModel()
        {
            CloseWebViewCommand.Subscribe(CloseWebView).AddTo(Disposables);
        }
        #endregion

        #region Properties

        public AsyncReactiveCommand CloseWebViewCommand => _closeWebViewCommand;

        public ReactiveProperty<string> MinigameUri => _minigameUri;

        public ReactiveProperty<string> GameOrientation => _gameOrientation;

        public ReactiveProperty<bool> IsActivityIndicatorRunning => _isActivityIndicatorRunning;

        #endregion

        #region Methods

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData != null)
            {
                // A non-Minigame argument throws InvalidCastException here; when initData is null
                // the default empty Minigame is kept.
                _miniGame = (Minigame)initData;
            }

            MinigameUri.Value = _miniGame.MinigameURL;
            GameOrientation.Value = _miniGame.GameOrientation;
            // Needs CurrentPage already set and a control named exactly "webView"; if FindByName
            // returns null, the next line throws.
            webView = CurrentPage.FindByName<WebView>("webView");
            webView.Navigating += OnWebViewNavigating;
            webView.Navigated += OnWebViewNavigated;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Only CloseWebView sets this back to true, so leaving the page any other way does not
            // restart music on disappearing.
            Settings.IsAllowPlayBgMusic = false;
            StopBackgroundMusic();
        }

        protected override async void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);

            webView.Navigating -= OnWebViewNavigating;
            webView.Navigated -= OnWebViewNavigated;

            if (Settings.IsAllowPlayBgMusic && Settings.IsBgMusicOn)
            {
                StartBackgroundMusic();
            }

            // Exact equality, so the rating prompt appears only when the count is exactly 10.
            if (Settings.UserOpenMiniGameCount == 10)
            {
                await AskForRating();
            }
        }

        async Task CloseWebView()
        {
            // Back navigation inside the game comes first; the page closes only once there is no
            // web history left.
            if (webView.CanGoBack)
            {
                webView.GoBack();
            }
            else
            {
                NotifyServer(NotifyServerType.CloseWebView, JsonConvert.SerializeObject(new { GameName = _miniGame.Log_name }));
                Settings.IsAllowPlayBgMusic = true;
                await CoreMethods.PopPageModel(false);
            }
        }

        public void OnWebViewNavigating(object sender, WebNavigatingEventArgs args)
        {
            IsActivityIndicatorRunning.Value = true;
        }

        public async void OnWebViewNavigated(object sender, WebNavigatedEventArgs args)
        {
            // Keeps the spinner for 2 seconds after a load finishes; if another navigation starts
            // within that time, this call still clears the indicator when it resumes.
            await Task.Delay(2000);
            IsActivityIndicatorRunning.Value = false;
        }
        #endregion
    }
}
