using Newtonsoft.Json.Converters;

namespace BrisaTec.Model.JsonConverter
{
    /// <summary>
    /// Reads and writes a date in the given format, such as "MM\/yyyy".
    /// </summary>
    public class DateFormatConverter : IsoDateTimeConverter
    {
        public DateFormatConverter(string format)
        {
            DateTimeFormat = format;
        }
    }
}
