// Stand-in for Rg.Plugins.Popup: PopupNavigation, a LIFO stack of popup pages over the app. A push parents the
// page to the Application (so its resources resolve) and raises its Appearing; a pop raises the page's
// Disappearing and completes once it is off the stack. Pushing a page already on the stack, or popping an
// empty stack, throws. Headless there is nothing to animate, so a push or pop is done when its task returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        [Obsolete("Use PopupNavigation.Instance.PushAsync")]
        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            return Instance.PushAsync(page, animate);
        }

        [Obsolete("Use PopupNavigation.Instance.PopAsync")]
        public static Task PopAsync(bool animate = true)
        {
            return Instance.PopAsync(animate);
        }

        [Obsolete("Use PopupNavigation.Instance.PopAllAsync")]
        public static Task PopAllAsync(bool animate = true)
        {
            return Instance.PopAllAsync(animate);
        }
    }

    internal sealed class PopupNavigationImpl : IPopupNavigation
    {
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (_stack)
                {
                    return _stack.ToArray();
                }
            }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (_stack)
            {
                if (_stack.Contains(page ?? throw new ArgumentNullException(nameof(page))))
                {
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before pushing it again.");
                }
            }

            // Parented before it is on the stack, where a pop may take it at once.
            var application = Application.Current;
            if (page.Parent == null && application != null)
            {
                page.Parent = application;
            }

            lock (_stack)
            {
                _stack.Add(page);
            }

            page.SendAppearing();
            if (animate)
            {
                page.SendAppearingAnimationEnd();
            }

            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (_stack)
            {
                page = _stack.LastOrDefault() ?? throw new InvalidOperationException("No page in the popup stack.");
            }

            Remove(page);
            return Task.CompletedTask;
        }

        public Task PopAllAsync(bool animate = true)
        {
            PopupPage[] pages;
            lock (_stack)
            {
                pages = _stack.AsEnumerable().Reverse().ToArray();
            }

            if (pages.Length == 0)
            {
                throw new InvalidOperationException("No page in the popup stack.");
            }

            foreach (var page in pages)
            {
                Remove(page);
            }

            return Task.CompletedTask;
        }

        internal void Remove(PopupPage page)
        {
            lock (_stack)
            {
                if (!_stack.Remove(page))
                {
                    return;
                }
            }

            page.SendDisappearing();
            if (page.Parent == Application.Current)
            {
                page.Parent = null;
            }
        }
    }
}
