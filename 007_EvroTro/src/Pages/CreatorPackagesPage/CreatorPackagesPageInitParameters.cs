/*
 * Carries a level number and a home page tab as one immutable value, fixed when constructed.
 */
using EvroTro.Enums;

namespace EvroTro.Pages.CreatorPackagesPage
{
    public class CreatorPackagesPageInitParameters
    {
        public readonly int Level;
        public readonly HomePage2Tab HomePageTab;

        /// <summary>
        /// Stores both arguments as given, without checking the level's range.
        /// </summary>
        public CreatorPackagesPageInitParameters(int level, HomePage2Tab homePageTab)
        {
            Level = level;
            HomePageTab = homePageTab;
        }
    }
}
