/*
 * Picks a French caption for an album action button from a bound boolean. True gives the "transfer
 * into the collection" text and false gives the "add to the collection" text. Only one-way binding
 * is supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class AlbumInWishListToTitleConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool; null or any other type makes this unboxing cast
            // throw.
            var isInWish = (bool)value;
            return isInWish ? "Transférer dans la collection" : "Ajouter à la collection";

        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException ();
        }
    }
}
