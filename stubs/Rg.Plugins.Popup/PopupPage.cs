// Stand-in for Rg.Plugins.Popup: PopupPage, a ContentPage shown over the app by PopupNavigation rather than on
// a Xamarin.Forms navigation stack. A background tap closes it when OnBackgroundClicked() says so (by default
// CloseWhenBackgroundIsClicked, true); the back button closes it unless OnBackButtonPressed() returns true.
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public PopupPage()
        {
            BackgroundColor = Color.FromHex("#80000000");
        }

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        // The tap on the dimmed background, as the device delivers it (the app has no caller; a host or a test
        // taps through here). Returns whether the popup was closed.
        public bool SendBackgroundClick()
        {
            var close = OnBackgroundClicked();
            if (close)
            {
                ((PopupNavigationImpl)PopupNavigation.Instance).Remove(this);
            }

            return close;
        }

        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }

        // Runs once the page is shown after an animated push.
        protected virtual void OnAppearingAnimationEnd()
        {
        }

        // False lets the back button close the popup (the page is not on a navigation stack to pop).
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        internal void SendAppearingAnimationEnd()
        {
            OnAppearingAnimationEnd();
        }
    }
}
