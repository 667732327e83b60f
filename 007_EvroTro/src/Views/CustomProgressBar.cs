/*
 * Adds a bindable TintColor to the standard progress bar; this class only stores the value.
 */
using Xamarin.Forms;

namespace EvroTro.Views
{
	public class CustomProgressBar : ProgressBar
    {
        /// <summary>
        /// If unset, the colour reads as green.
        /// </summary>
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create<CustomProgressBar, Color>(
            p => p.TintColor,
            Color.Green);

        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }
	}
}
