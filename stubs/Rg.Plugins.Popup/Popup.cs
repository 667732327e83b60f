// Stand-in for Rg.Plugins.Popup: the platform entry points the Android head calls (its Activity and Bundle
// are plain objects here, since this shared assembly can't reference Android), and the namespaces the app
// only imports.
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        // Nothing to attach headlessly: popups are kept by PopupNavigation alone.
        public static void Init(object context, object bundle)
        {
        }

        // The Android back button: the top popup decides (OnBackButtonPressed true keeps it, false closes it);
        // with no popup open, the activity's own handler runs. Returns whether a popup took the press.
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var top = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (top == null)
            {
                backPressedHandler?.Invoke();
                return false;
            }

            if (!top.SendBackButtonPressed())
            {
                ((PopupNavigationImpl)PopupNavigation.Instance).Remove(top);
            }

            return true;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    // The app imports this namespace but calls nothing in it.
    internal static class NamespaceMarker
    {
    }
}

namespace Rg.Plugins.Popup.Events
{
    // The app imports this namespace but calls nothing in it.
    internal static class NamespaceMarker
    {
    }
}
