// Stand-in for FreshMvvm: CoreMethods, the navigation and alert calls a page model makes. A model navigates
// on the container whose name it carries (stamped by the container on its root model and passed on to every
// model pushed from it); a model without a name uses the container registered under the default name.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    public interface IPageModelCoreMethods
    {
        Task DisplayAlert(string title, string message, string cancel);

        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);

        Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel;

        Task PushPageModel<T>(bool animate = true) where T : FreshBasePageModel;

        Task PopPageModel(bool modal = false, bool animate = true);

        void SwitchOutRootNavigation(string navigationServiceName);
    }

    internal sealed class PageModelCoreMethods : IPageModelCoreMethods
    {
        private readonly Page _page;
        private readonly FreshBasePageModel _model;

        public PageModelCoreMethods(Page page, FreshBasePageModel model)
        {
            _page = page;
            _model = model;
        }

        private IFreshNavigationService NavigationService => (IFreshNavigationService)FreshIOC.Engine.Resolve(
            typeof(IFreshNavigationService), _model.CurrentNavigationServiceName ?? Constants.DefaultNavigationServiceName);

        // Shown on the model's page; the platform answers it (Xamarin.Forms holds it until the page is
        // platform-enabled and sends it as Page.AlertSignalName).
        public Task DisplayAlert(string title, string message, string cancel)
        {
            return _page.DisplayAlert(title, message, cancel);
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return _page.DisplayAlert(title, message, accept, cancel);
        }

        public Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel(typeof(T), data, _model.CurrentNavigationServiceName);
            return NavigationService.PushPage(page, page.GetModel(), modal, animate);
        }

        public Task PushPageModel<T>(bool animate = true) where T : FreshBasePageModel
        {
            return PushPageModel<T>(null, false, animate);
        }

        // Removes this model's page: from the modal stack when asked to or when the page sits on top of it
        // (pages opened with a raw PushModalAsync), otherwise from the container's stack.
        public Task PopPageModel(bool modal = false, bool animate = true)
        {
            var service = NavigationService;
            var modalStack = ((Page)service).Navigation.ModalStack;
            return service.PopPage(modal || (modalStack.Count > 0 && modalStack[modalStack.Count - 1] == _page), animate);
        }

        // The container registered under that name becomes the app's root page and is shown in the old one's place.
        public void SwitchOutRootNavigation(string navigationServiceName)
        {
            var root = (Page)FreshIOC.Engine.Resolve(typeof(IFreshNavigationService), navigationServiceName);
            var old = Application.Current.MainPage;
            Application.Current.MainPage = root;
            old?.SendDisappearing();
            root.SendAppearing();
        }
    }
}
