/*
 * Chooses the full, half or empty star image for one star position, given by the integer
 * parameter, from a rating value. The rating is cut to two decimals. A star is full when its
 * position is at or below the rating. It is half when the rating falls short of it by less than
 * one and the rating's fractional part is at least 0.5. Otherwise it is empty.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class NoteToImageConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            double cote;

            // A numeric string is parsed with the current culture. A non-string value makes the
            // string cast throw, and the catch then unboxes it as a double, so only strings and
            // boxed doubles work. An unparseable string makes the fallback cast throw.
            try
            {
                cote = double.Parse( (string)value);
            }
            catch (Exception)
            {
              cote= (double)value;
            }

            // The parameter must be an integer string such as "3"; anything else throws here.
            var parameterInt = int.Parse ((string)parameter);

            // Cuts the rating to two decimals, e.g. 3.459 becomes 3.45.
            cote = Math.Truncate(cote * 100) / 100;
            
            // For a rating of 3.5, stars 1 to 3 are full.
            if (parameterInt <= cote)
            {
                return  "resource://BrisaTec.Core.Resources.star_full.svg";
            }

            // For a rating of 3.5, star 5 is 1.5 away and is empty.
            if (parameterInt - cote > 1)
            {
                return "resource://BrisaTec.Core.Resources.star_empty.svg";
            }

            // For a rating of 3.5, star 4 is 0.5 away, and 3.5 % 1 is 0.5, so it is half.
            if (parameterInt > cote && cote < parameterInt + 1 && cote % 1 >= 0.5)
            {
                return "resource://BrisaTec.Core.Resources.star_half.svg";
            }

            // Reached when the gap is at most one but the fraction is below 0.5. For example, with
            // a rating of 3.4, star 4 is empty.
            return  "resource://BrisaTec.Core.Resources.star_empty.svg";

        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException ();
        }
    }
}
