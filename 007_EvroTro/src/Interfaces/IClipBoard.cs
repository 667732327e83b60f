/*
 * Puts text on the clipboard; the getter returns only a bool, not the text.
 */
namespace EvroTro.Interfaces
{
    public interface IClipBoard
    {
        void SetTextToClipBoard(string url);

        bool GetTextFromClipBoard();
    }
}
