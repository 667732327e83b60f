/*
 * Defines tab selections for several pages and a screen orientation; only the level tabs and
 * orientations start at 1 instead of 0.
 */
namespace EvroTro.Enums
{
	public enum PackageActiveLevelTab
    {
		/// <summary>
		/// Values match level numbers, so level 3 casts to Level3.
		/// </summary>
		Level1 = 1,
		Level2 = 2,
		Level3 = 3,
		Level4 = 4,
		Level5 = 5,
	}

	public enum MyPackagesActiveTab
    {
		All,
		Favorite,
		Recent
	}

	public enum PracticeActiveTab
	{
		New,
		Main,
		RecentPlayed
	}

    public enum ScreenOrientation
    {
        Potrait=1,
        Landscape=2
    }
}
