/*
 * Maps a series status code "0" to "4" to a French label for finished, ongoing, one-shot,
 * suspended or abandoned series. Other codes, null and non-strings give an empty string. One-way
 * only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
	public class StatusIntToStatusStringConverter : IValueConverter
	{
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
           
			// Only strings match here, so a boxed integer 1 gives "".
			if (value is string state)
				switch (state)
				{
					case "0":
						return "Série finie";

					case "1":
						return "Série en cours";

                    case "2":
                        return "Série one shot";

                    case "3":
                        return "Série suspendue";

                    case "4":
                        return "Série abandonnée";

                    default:
						return "";
				}

			return "";
        }

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException ();
		}
	}
}
