/*
 * Wraps Android's ClipboardManager for shared code. GetTextFromClipBoard only reports whether the
 * primary clip holds text and does not return the text. SetTextToClipBoard replaces the primary
 * clip with the given string as plain text.
 */
using Android.Content;
using EvroTro.Droid.DependencyServices;
using EvroTro.Interfaces;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(Clipboard))]
namespace EvroTro.Droid.DependencyServices
{
    public class Clipboard:IClipBoard
    {
        public bool GetTextFromClipBoard()
        {
            var clipBoard = (ClipboardManager)Forms.Context.GetSystemService(Context.ClipboardService);
            if (!clipBoard.HasPrimaryClip || !clipBoard.HasText)
            {
                return false;
            }
            return true;
        }

        public void SetTextToClipBoard(string url)
        {
            var clipboard = (ClipboardManager)Forms.Context.GetSystemService(Context.ClipboardService);
            // "Text" is the clip's label; the clip's content is url.
            var clip = ClipData.NewPlainText("Text", url);
            clipboard.PrimaryClip = clip;
        }
    }
}
