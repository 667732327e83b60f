using Xamarin.Forms;

namespace EvroTro.Views
{
    /// <summary>
    /// A badge card of the achievement grid: a content view the page animates (rotation and
    /// bounce) when its badge is reached.
    /// </summary>
    public class FlipView : ContentView
    {
    }
}
