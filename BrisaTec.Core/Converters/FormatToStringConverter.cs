/*
 * Maps an album format code, held as a string "0" to "6", to its French label. Any other string, a
 * null and any non-string value all give an empty string. One-way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class FormatToStringConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This pattern match only accepts strings, so a boxed integer 1 gives "" rather than
            // "Grand format".
            if (value is string number)
                switch (number)
                {
                    case "0":
                        return "Format normal";

                    case "1":
                        return "Grand format";

                    case "2":
                        return "A l'italienne";

                    case "3":
                        return "Autre format";

                    case "4":
                        return "Format comics";

                    case "5":
                        return "Format manga";

                    case "6":
                        return "Format poche";
                }

            // Also reached for strings such as " 1" or "7" that match no case.
            return "";
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException ();
        }
    }
}
