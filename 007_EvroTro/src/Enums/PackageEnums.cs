/*
 * Defines download states and playback states, each numbered from zero in declared order.
 */
namespace EvroTro.Enums
{
    public enum DownloadState
	{
        NotDownloaded,
        Downloading,
        Downloaded
    }

    public enum PlayStatus
	{
		Play,
		Pause,
		Stop
	}
}
