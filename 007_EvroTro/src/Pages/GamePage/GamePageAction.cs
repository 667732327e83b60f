/*
 * Lists game page actions, with All declared after the individual ones.
 */
namespace EvroTro.Pages.GamePage
{
    public enum GamePageAction
    {
        Speak,
        Listen,
        Next,
        Previous,
        Playback,
        All
    }
}
