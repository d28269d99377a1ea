/*
 * Sets search-result text colour from a string code: "1" and "2" both give grey, and every other
 * value, including null and non-strings, gives black. One-way only.
 */
using System;
using System.Globalization;
using BrisaTec.Model;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class SearchInCollectionWishlistTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only string codes are matched, so a boxed integer 1 stays black.
            if (value is string number)
                switch (number)
                {
                    case "1":
                    case "2":
                        return Color.FromHex("#7b7b7b");

                    default:
                        return Color.Black;
                }

            return Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
