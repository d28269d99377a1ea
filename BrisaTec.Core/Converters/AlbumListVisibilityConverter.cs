/*
 * Yields true only when the bound value is an ObservableCollection of Reedition holding more than
 * one item. Null and every other type give false, so one item gives false and two items give true.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using BrisaTec.Model;
using Xamarin.Forms;

namespace BrisaTec.Core.Converters
{
    public class AlbumListVisibilityConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast yields null for any other type, so even a List of Reedition ends up as
            // false.
            var series = value as ObservableCollection<Reedition>;
            
            if (series == null)
                return false;

            return series?.Count > 1;
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException ();
        }
    }
}
