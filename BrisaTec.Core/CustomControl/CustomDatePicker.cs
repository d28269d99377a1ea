/*
 * A Xamarin.Forms DatePicker with a two-way NullableDate property. A non-null value set on
 * NullableDate moves the picker's Date, and a date the user selects is written back into
 * NullableDate.
 */
using System;
using Xamarin.Forms;

namespace BrisaTec.Core.CustomControl
{
    /// <summary>
    /// A date picker whose date stays empty (null) until the user picks one.
    /// </summary>
    public class CustomDatePicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(CustomDatePicker), null, BindingMode.TwoWay,
            propertyChanged: (picker, oldValue, newValue) =>
            {
                // Null leaves Date as it was, because DatePicker.Date cannot hold null.
                if (newValue is DateTime date)
                    ((CustomDatePicker)picker).Date = date;
            });

        public CustomDatePicker()
        {
            DateSelected += (sender, e) => NullableDate = e.NewDate;
        }

        public DateTime? NullableDate
        {
            get => (DateTime?)GetValue(NullableDateProperty);
            set => SetValue(NullableDateProperty, value);
        }
    }
}
