/*
 * Adds a bindable TintColor to the standard switch; this class only stores the value.
 */
using Xamarin.Forms;

namespace EvroTro.Views
{
	public class CustomSwitch : Switch
    {
        /// <summary>
        /// If unset, it reads blue; the property name comes from the lambda.
        /// </summary>
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create<CustomSwitch, Color>(
            p => p.TintColor,
            Color.Blue);

        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }
	}
}
