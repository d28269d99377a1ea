/*
 * Picks a row background colour from a string code: "1" gives grey, "2" gives light green, and all
 * other input gives transparent. One-way only.
 */
using System;
using System.Globalization;
using BrisaTec.Model;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class InCollectionToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only string values are examined, so a boxed integer 2 gets the transparent colour.
            if (value is string number)
                switch (number)
                {
                    case "1":
                        return Color.FromHex("#CECECE"); // Grey 1

                    case "2":
                        return Color.FromHex("#79EAA0"); //light green

                    default:
                        return Color.Transparent;
                }

            // Covers null and every non-string value.
            return Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
