/*
 * Maps a price string to a French price-band label. Text that does not parse, including null,
 * counts as 0 and reads "non coté". Every later band includes its lower bound and excludes its
 * upper bound, and anything from 1000 up reads "Plus de 1000 euros". One-way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class CotationConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // double.TryParse here uses the current thread culture, not the culture argument. A
            // non-string, non-null value makes the string cast throw.
            if (!double.TryParse ((string) value, out var number))
                number = 0;


            // Only an exact zero lands here. A tiny positive value such as 0.01 falls into the
            // under-5 band.
            if (number.CompareTo (0) == 0)
                return "non coté";

            // Negative numbers also land in this first band.
            if (number < 5)
                return "Moins de 5 euros";

            // The checks rely on their order. For example 10 fails "< 5" and "< 10" and stops at
            // "< 15", giving "De 10 à 15 euros", while 9.99 gives "De 5 à 10 euros".
            if (number < 10)
                return "De 5 à 10 euros";

            if (number < 15)
                return "De 10 à 15 euros";

            if (number < 20)
                return "De 15 à 20 euros";

            if (number < 25)
                return "De 20 à 25 euros";

            if (number < 30)
                return "De 25 à 30 euros";

            if (number < 50)
                return "De 30 à 50 euros";

            if (number < 75)
                return "De 50 à 75 euros";

            if (number < 100)
                return "De 75 à 100 euros";

            if (number < 150)
                return "De 100 à 150 euros";

            if (number < 200)
                return "De 150 à 200 euros";

            if (number < 300)
                return "De 200 à 300 euros";

            if (number < 400)
                return "De 300 à 400 euros";

            if (number < 500)
                return "De 400 à 500 euros";

            if (number < 750)
                return "De 500 à 750 euros";

            if (number < 1000)
                return "De 750 à 1000 euros";

            // Reached for values of 1000 or more, since 1000 fails "< 1000".
            return "Plus de 1000 euros";
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException ();
        }
    }
}
