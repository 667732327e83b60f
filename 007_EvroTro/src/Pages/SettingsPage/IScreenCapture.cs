/*
 * Captures the screen and returns the result as a string.
 */
namespace EvroTro.Pages.SettingsPage
{
    public interface IScreenCapture
    {
        string ScreenCapture();
    }
}
