/*
 * Converts a bool into an image height that depends on the flag, the device idiom and, on tablets,
 * whether the platform is iOS. A true flag picks the smaller height for each device class.
 * Non-bool input and idioms other than phone or tablet give 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace EvroTro.Pages.HomePage
{
    public partial class SetImageHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays 0 for non-bool values and for desktop, TV, watch or unknown idioms.
            double height = 0.0;
            if (value is bool)
            {
                var flag = (bool)value;
                
                // Example: true on a phone gives 150, while false on a phone gives 250.
                if (flag && Device.Idiom == TargetIdiom.Phone)
                {
                    height = 150;
                }
                else if (flag && Device.Idiom == TargetIdiom.Tablet)
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        height = 250;
                    }
                    else
                    {
                        height = 350;
                    }
                }
                else if (Device.Idiom == TargetIdiom.Phone)
                {
                    // Only reached with a false flag, because a true flag on a phone was handled
                    // above.
                    height = 250;
                }
                else if (Device.Idiom == TargetIdiom.Tablet)
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        height = 350;
                    }
                    else
                    {
                        height = 500;
                    }
                }
            }
            // Returned as a boxed double, so the binding target must accept a double.
            return height;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a height cannot be mapped back to the flag.
            throw new NotSupportedException();
        }
    }
}
