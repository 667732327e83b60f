/*
 * Bundles a level number and a home-page tab into one object whose fields cannot change after the
 * constructor sets them.
 */
using EvroTro.Enums;

namespace EvroTro.Pages.CreatorPackagesPage
{
    public class IPAPackagesPageInitParameters
    {
        public readonly int Level;
        public readonly HomePage2Tab HomePageTab;

        public IPAPackagesPageInitParameters(int level, HomePage2Tab homePageTab)
        {
            Level = level;
            HomePageTab = homePageTab;
        }
    }
}
