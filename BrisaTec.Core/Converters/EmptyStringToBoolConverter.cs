/*
 * Reports whether the bound string has content: null and "" give false, and any other string, even
 * all whitespace, gives true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class EmptyStringToBoolConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A bound value that is neither null nor a string makes this cast throw.
            if (String.IsNullOrEmpty ((string) value))
                return false;

            return true;
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException ();
        }
    }
}
