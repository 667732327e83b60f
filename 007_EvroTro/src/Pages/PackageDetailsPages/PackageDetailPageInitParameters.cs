/*
 * Bundles the package and the home tab handed to the package detail page; neither field can change
 * once it is constructed.
 */
using EvroTro.Enums;
using EvroTro.Services.Data.Models;

namespace EvroTro.Pages.PackageDetailsPages
{
    public class PackageDetailPageInitParameters
    {
        public readonly Package PackageItem;
        public readonly HomePage2Tab HomePageTab;

        public PackageDetailPageInitParameters(Package packageItem, HomePage2Tab homePageTab)
        {
            PackageItem = packageItem;
            HomePageTab = homePageTab;
        }
    }
}
