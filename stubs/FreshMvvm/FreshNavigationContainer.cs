// Stand-in for FreshMvvm: the navigation containers. Each registers itself in FreshIOC under its name (the
// last one built under a name wins) so page models and SwitchOutRootNavigation find it. Pushing shows the page
// on the Xamarin.Forms stack and completes once it is shown; popping removes the top page. While a container
// is on screen (it got Appearing) it raises Appearing/Disappearing on the pages it shows and covers, as the
// platform renderer would (Page.SendAppearing/SendDisappearing do nothing when repeated).
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    internal static class Constants
    {
        internal const string DefaultNavigationServiceName = "DefaultNavigationServiceName";
    }

    public interface IFreshNavigationService
    {
        string NavigationServiceName { get; }

        Task PushPage(Page page, FreshBasePageModel model, bool modal = false, bool animate = true);

        Task PopPage(bool modal = false, bool animate = true);
    }

    public class FreshNavigationContainer : NavigationPage, IFreshNavigationService
    {
        private bool _shown;

        public FreshNavigationContainer(Page page)
            : this(page, Constants.DefaultNavigationServiceName)
        {
        }

        public FreshNavigationContainer(Page page, string navigationPageName)
            : base(page)
        {
            NavigationServiceName = navigationPageName;
            if (page.GetModel() is FreshBasePageModel model)
            {
                model.CurrentNavigationServiceName = navigationPageName;
            }

            FreshIOC.Engine.Register(typeof(IFreshNavigationService), this, navigationPageName);
        }

        public string NavigationServiceName { get; }

        public async Task PushPage(Page page, FreshBasePageModel model, bool modal = false, bool animate = true)
        {
            if (model != null)
            {
                model.CurrentNavigationServiceName = NavigationServiceName;
            }

            var covered = modal ? null : CurrentPage;
            await (modal ? Navigation.PushModalAsync(page, animate) : PushAsync(page, animate));
            if (_shown)
            {
                covered?.SendDisappearing();
                page.SendAppearing();
            }
        }

        public async Task PopPage(bool modal = false, bool animate = true)
        {
            if (!modal && Navigation.NavigationStack.Count < 2)
            {
                return;
            }

            var popped = modal ? Navigation.ModalStack.LastOrDefault() : CurrentPage;
            await (modal ? Navigation.PopModalAsync(animate) : PopAsync(animate));
            popped?.SendDisappearing();
            if (_shown && !modal)
            {
                CurrentPage.SendAppearing();
            }
        }

        protected override void OnAppearing()
        {
            _shown = true;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            _shown = false;
            base.OnDisappearing();
        }
    }

    // Master and Detail are set by the app; navigation goes to the Detail page's stack, and the container's
    // Appearing/Disappearing reach the Detail page.
    public class FreshMasterDetailNavigationContainer : MasterDetailPage, IFreshNavigationService
    {
        public FreshMasterDetailNavigationContainer(string navigationServiceName)
        {
            NavigationServiceName = navigationServiceName;
            FreshIOC.Engine.Register(typeof(IFreshNavigationService), this, navigationServiceName);
        }

        public string NavigationServiceName { get; }

        public Task PushPage(Page page, FreshBasePageModel model, bool modal = false, bool animate = true)
        {
            if (Detail is IFreshNavigationService detail)
            {
                return detail.PushPage(page, model, modal, animate);
            }

            return modal ? Navigation.PushModalAsync(page, animate) : Detail.Navigation.PushAsync(page, animate);
        }

        public Task PopPage(bool modal = false, bool animate = true)
        {
            if (Detail is IFreshNavigationService detail)
            {
                return detail.PopPage(modal, animate);
            }

            return modal ? Navigation.PopModalAsync(animate) : Detail.Navigation.PopAsync(animate);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Detail?.SendAppearing();
        }

        protected override void OnDisappearing()
        {
            Detail?.SendDisappearing();
            base.OnDisappearing();
        }
    }
}
