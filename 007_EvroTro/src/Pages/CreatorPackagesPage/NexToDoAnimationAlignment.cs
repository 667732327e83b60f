/*
 * Turns a number into a horizontal layout option, so bound items can alternate sides: even values
 * align to the start and odd ones to the end.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace EvroTro.Pages.CreatorPackagesPage
{
    public partial class NexToDoAnimationAlignment : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // The value must be a boxed float; an int, null or any other type makes this cast
            // throw.
            var n = (float) value;
            // For example 4 gives Start, 3 gives End, and 2.5 leaves a remainder of 0.5, so it
            // also gives End.
            return n % 2 == 0 ? LayoutOptions.Start : LayoutOptions.End;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: the shown value cannot be mapped back.
            throw new System.NotSupportedException();
        }
    }
}
