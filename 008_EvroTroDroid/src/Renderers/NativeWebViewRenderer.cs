/*
 * Shows a NativeWebView full screen. When an element is attached, it sets the activity's
 * orientation from the element's GameOrientation, hides the system bars in immersive mode and
 * loads the element's Uri. Fullscreen is reapplied whenever the window regains focus. Disposal
 * returns the activity to portrait with visible system bars.
 */
using System;
using Android.Content.PM;
using Android.Views;
using EvroTro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Views.View;

[assembly: ExportRenderer(typeof(NativeWebView), typeof(EvroTro.Droid.Renderers.NativeWebViewRenderer))]
namespace EvroTro.Droid.Renderers
{
    public class NativeWebViewRenderer : WebViewRenderer
    {
        private Android.App.Activity activity;
        public NativeWebViewRenderer(Android.Content.Context context) : base(context)
        {
            // The renderer changes orientation and system UI through the hosting Activity, so the
            // context passed in must be an Activity.
            activity = (Android.App.Activity)context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                var webView = (NativeWebView)Element;

                // An empty orientation lets the device choose. A value that matches neither enum
                // name leaves the current orientation unchanged.
                if (string.IsNullOrEmpty(webView.GameOrientation))
                {
                    activity.RequestedOrientation = ScreenOrientation.Unspecified;
                }
                else
                {
                    if (string.Equals(webView.GameOrientation, Enums.ScreenOrientation.Potrait.ToString()))
                    {
                        activity.RequestedOrientation = ScreenOrientation.Portrait;
                    }
                    else if (string.Equals(webView.GameOrientation, Enums.ScreenOrientation.Landscape.ToString()))
                    {
                        activity.RequestedOrientation = ScreenOrientation.Landscape;
                    }
                }

                enableFullscreenMode();
                Control.LoadUrl(webView.Uri);
            }
        }

        public override void OnWindowFocusChanged(bool hasWindowFocus)
        {
            base.OnWindowFocusChanged(hasWindowFocus);
            if (hasWindowFocus)
            {
                // System bars hidden in immersive mode can reappear while the window lacks focus,
                // so immersive mode is restored whenever focus returns.
                enableFullscreenMode();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                activity.RequestedOrientation = ScreenOrientation.Portrait;
                activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
            }

            base.Dispose(disposing);
        }

        void enableFullscreenMode()
        {
            // ImmersiveSticky with HideNavigation and Fullscreen hides the navigation and status
            // bars, and a swipe shows them only briefly. The layout flags keep content laid out as
            // if the bars were hidden.
            activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutStable |
                    (StatusBarVisibility)SystemUiFlags.LayoutFullscreen |
                    (StatusBarVisibility)SystemUiFlags.HideNavigation | (StatusBarVisibility)SystemUiFlags.Fullscreen | (StatusBarVisibility)SystemUiFlags.ImmersiveSticky;
        }
    }
}
