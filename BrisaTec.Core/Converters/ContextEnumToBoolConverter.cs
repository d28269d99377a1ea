/*
 * Turns the bound ContextEnum into a bool, using the string converter parameter to choose the
 * test. "!Collection" is true for any context except Collection. "Scan" is true only for Scan.
 * "Collection" is true only for Collection. One-way only.
 */
using System;
using System.Globalization;
using BrisaTec.Model;
using BrisaTec.Model.Enums;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class ContextEnumToBoolConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed only after the parameter matches, because && short-circuits; a
            // null value with a matching parameter makes the cast throw.
            if ((string) parameter == "!Collection" && (ContextEnum) value != ContextEnum.Collection)
                return true;

            // Any context equal to Collection ends here, so the later checks never see a
            // "!Collection" parameter.
            if ((string) parameter == "!Collection")
                return false;

            if ((string) parameter == "Scan" && (ContextEnum) value == ContextEnum.Scan)
                return true;

            if ((string) parameter == "Scan")
                return false;

            // Any other parameter, including null, gives false without reading the value.
            return (string) parameter == "Collection" && (ContextEnum) value == ContextEnum.Collection;
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException ();
        }
    }
}
