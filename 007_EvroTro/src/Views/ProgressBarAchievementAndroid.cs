using Xamarin.Forms;

namespace EvroTro.Views
{
	/// <summary>
	/// The achievement progress bar on Android (drawn by ProgressBarAchievementAndroidRenderer); the
	/// page sets its Progress.
	/// </summary>
	public class ProgressBarAchievementAndroid : ProgressBar
	{
	}
}
