using Xamarin.Forms;

namespace EvroTro.Views
{
    /// <summary>
    /// A label whose Android renderer shows it on four lines.
    /// </summary>
    public class MultiDotsLabel : Label
    {
    }
}
