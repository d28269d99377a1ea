/*
 * Treats a value as true when its text is exactly "1". ConvertBack writes "1" or "0".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ToString is used, so an integer 1 is also true; a null value throws here.
            return value.ToString () == "1";
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool, or the cast throws.
            return (bool) value ? "1" : "0";
        }
    }
}
