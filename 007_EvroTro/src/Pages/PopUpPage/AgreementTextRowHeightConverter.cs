/*
 * Maps a bool binding to a grid row height, for one-way bindings only since converting back
 * throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace EvroTro.Pages.PopUpPage
{
    public class AgreementTextRowHeightConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws if the bound value is null or not a bool.
            if ((bool) value)
            {
                // True gives the row a star share, e.g. beside a 1* row this row gets 2.5/3.5 of
                // the spare height.
                return new GridLength(2.5,GridUnitType.Star);
            }

            return new GridLength(1,GridUnitType.Auto);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
