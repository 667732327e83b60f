// Stand-in for FreshMvvm: the page-model base class, the resolver that maps XxxPageModel to its XxxPage and
// wires the two together, and Page.GetModel().
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Xamarin.Forms;

namespace FreshMvvm
{
    public class FreshBasePageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public IPageModelCoreMethods CoreMethods { get; set; }

        public Page CurrentPage { get; set; }

        // Name of the navigation container this model pushes and pops on; null means the default one.
        internal string CurrentNavigationServiceName { get; set; }

        public virtual void Init(object initData)
        {
        }

        public virtual void ReverseInit(object returnedData)
        {
        }

        protected virtual void ViewIsAppearing(object sender, EventArgs e)
        {
        }

        protected virtual void ViewIsDisappearing(object sender, EventArgs e)
        {
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void Attach(Page page)
        {
            page.Appearing += (sender, e) => ViewIsAppearing(sender, e);
            page.Disappearing += (sender, e) => ViewIsDisappearing(sender, e);
            CurrentPage = page;
            CoreMethods = new PageModelCoreMethods(page, this);
        }
    }

    public static class FreshPageModelResolver
    {
        public static Page ResolvePageModel<T>() where T : FreshBasePageModel
        {
            return ResolvePageModel(typeof(T), null, null);
        }

        public static Page ResolvePageModel<T>(object initData) where T : FreshBasePageModel
        {
            return ResolvePageModel(typeof(T), initData, null);
        }

        // A new model every call (constructor injection through FreshIOC), shown on a new page built with its
        // parameterless constructor. Init runs before the page gets the model as BindingContext.
        internal static Page ResolvePageModel(Type modelType, object initData, string navigationServiceName)
        {
            var model = (FreshBasePageModel)FreshIOC.Engine.Resolve(modelType);
            var pageType = GetPageType(modelType);
            Page page;
            try
            {
                page = (Page)Activator.CreateInstance(pageType);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }

            model.CurrentNavigationServiceName = navigationServiceName;
            model.Attach(page);
            model.Init(initData);
            page.BindingContext = model;
            return page;
        }

        // XxxPageModel -> XxxPage, XxxPageModel3 -> XxxPage3, XxxPageModel_Android -> XxxPage_Android, in the
        // model's assembly and namespace.
        private static Type GetPageType(Type modelType)
        {
            var name = modelType.Name;
            var index = name.LastIndexOf("PageModel", StringComparison.Ordinal);
            var pageName = index < 0 ? null : modelType.Namespace + "." + name.Remove(index, "PageModel".Length).Insert(index, "Page");
            var pageType = pageName == null ? null : modelType.Assembly.GetType(pageName);
            if (pageType == null || !typeof(Page).IsAssignableFrom(pageType))
            {
                throw new InvalidOperationException($"No page found for {modelType.FullName} (looked for {pageName ?? "a name with PageModel"}).");
            }

            return pageType;
        }
    }

    public static class PageExtensions
    {
        public static FreshBasePageModel GetModel(this Page page)
        {
            return page.BindingContext as FreshBasePageModel;
        }
    }
}
