/*
 * Identifies the client's mobile platform, with Android as 0 and iOS as 1.
 */
namespace EvroTro.Services.Network.Models
{
    public enum MobilePlatformEnum
    {
        Android = 0,
        iOS = 1,
    }
}
