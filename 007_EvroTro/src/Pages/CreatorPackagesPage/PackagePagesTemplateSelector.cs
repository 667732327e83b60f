/*
 * Picks the data template for each item in a packages list from the item's tab type: the game tab
 * gets the game template and every other tab gets the learn template.
 */
using EvroTro.Enums;
using EvroTro.Pages.HomePage;
using Xamarin.Forms;

namespace EvroTro.Pages.CreatorPackagesPage
{
    public class PackagePagesTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GamePackagePageTemplate { get; set; }
        public DataTemplate LearnPackagePageTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Learn is the default, so any tab other than Game uses it.
            DataTemplate ret = LearnPackagePageTemplate;
            // The cast throws for any item that is not this view model type.
            if (((PackageSamanthaItemViewModel) item).HomePageTabType.Value == HomePage2Tab.Game)
            {
                ret = GamePackagePageTemplate;
            }
            return ret;
        }
    }
}
