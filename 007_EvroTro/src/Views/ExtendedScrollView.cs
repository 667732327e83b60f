using Xamarin.Forms;

namespace EvroTro.Views
{
    /// <summary>
    /// A scroll view whose Android renderer hides the horizontal scroll bar.
    /// </summary>
    public class ExtendedScrollView : ScrollView
    {
    }
}
