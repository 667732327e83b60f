/*
 * Lists kinds of server notification numbered from 1, so the default value 0 matches none of them.
 */
namespace EvroTro.Services.Network.Models
{
    public enum NotifyServerType
    {
        AddImage = 1,
        Rating = 2,
        Badge = 3,
        OpenApp = 4,
        Minigame = 5,
        Video = 6,
        Autoplay = 7,
        CloseWebView = 8
    }
}
