/*
 * Turns a StarCount into the icon string to display, for one-way bindings. The four icon strings
 * are set through properties, and Convert picks one of them by star level. ConvertBack always
 * throws.
 */
using System;
using System.Globalization;
using EvroTro.Services.Data.Models;
using Xamarin.Forms;

namespace EvroTro.Pages.PackageDetailsPages
{
    public partial class PackageWordMarkValueConverter : IValueConverter
    {
        private string _star0Icon;

        public string Star0Icon
        {
            get => _star0Icon;
            set => _star0Icon = value;
        }

        private string _star1Icon;

        public string Star1Icon
        {
            get => _star1Icon;
            set => _star1Icon = value;
        }

        private string _star2Icon;

        public string Star2Icon
        {
            get => _star2Icon;
            set => _star2Icon = value;
        }

        private string _star3Icon;

        public string Star3Icon
        {
            get => _star3Icon;
            set => _star3Icon = value;
        }

        /// <summary>
        /// The value is unboxed straight to StarCount, so a null or a value of another type throws
        /// before the switch is reached. An icon property that was never set returns null. Any
        /// level other than the four listed falls to default and throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((StarCount) value)
            {
                case StarCount.None:
                    return Star0Icon;
                case StarCount.Star1:
                    return Star1Icon;
                case StarCount.Star2:
                    return Star2Icon;
                case StarCount.Star3:
                    return Star3Icon;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: the shown value cannot be mapped back.
            throw new System.NotSupportedException();
        }
    }
}
