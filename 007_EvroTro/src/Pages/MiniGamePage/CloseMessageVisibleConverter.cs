/*
 * Inverts a boolean for bindings, so a false flag yields true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace EvroTro.Pages.MiniGamePage
{
	public partial class CloseMessageVisibleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null or non-bool value throws on this cast.
			return !(bool)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The same inversion maps the flag back.
			return !(bool)value;
		}
	}
}
