using System;
using System.Globalization;
using Xamarin.Forms;

namespace EvroTro.Converters
{
    /// <summary>
    /// Lays list items out in a zigzag: an even position (PackagesSequence) to the start, an odd
    /// one to the end.
    /// </summary>
    public class ListViewAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var n = System.Convert.ToDouble(value, culture);
            return n % 2 == 0 ? LayoutOptions.Start : LayoutOptions.End;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: the shown value cannot be mapped back.
            throw new NotSupportedException();
        }
    }
}
