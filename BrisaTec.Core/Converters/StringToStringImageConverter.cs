/*
 * Shows the converter parameter, such as an image source, only when the value's text is "1", and
 * otherwise returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class StringToStringImageConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws on ToString, and an integer 1 matches just as the string does.
            return value.ToString () == "1" ? parameter : null;
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-null value gives "1".
            return value == null ? "0" : "1";
        }
    }
}
