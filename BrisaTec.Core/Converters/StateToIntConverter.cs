/*
 * Converts both ways between an album condition code "0" to "4" and its French label, from "Etat
 * neuf" to "Mauvais état". Unknown, null or non-string input falls back to "Etat neuf" one way and
 * to "0" the other. An unknown code therefore reads as "0" after a round trip.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class StateToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only string codes are matched; a boxed integer takes the fallback label.
            if (value is string state)
                switch (state)
                {
                    case "0":
                        return "Etat neuf";

                    case "1":
                        return "Très bon état";

                    case "2":
                        return "Bon état";

                    case "3":
                        return "Etat moyen";

                    case "4":
                        return "Mauvais état";

                    // Unknown codes show as the code "0" label, so they cannot be told apart from
                    // a real "0" in the UI.
                    default:
                        return "Etat neuf";
                }

            return "Etat neuf";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Labels must match exactly, with case and accents, e.g. "très bon état" in lower case
            // does not match and gives "0".
            if (value is string state)
                switch (state)
                {
                    case "Etat neuf":
                        return "0";

                    case "Très bon état":
                        return "1";

                    case "Bon état":
                        return "2";

                    case "Etat moyen":
                        return "3";

                    case "Mauvais état":
                        return "4";

                    // Any unmatched label maps back to "0".
                    default:
                        return "0";
                }

            return "0";
        }
    }
}
