/*
 * Newtonsoft converter that turns a dedicace field into a string. Any JSON object becomes "1", a
 * JSON string is kept as it is, and every other token becomes "0".
 */
using Newtonsoft.Json;
using System;

namespace BrisaTec.Model.JsonConverter
{
    public class DedicaceConverter : Newtonsoft.Json.JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Also claims plain string, so if it is registered globally it handles every string
            // property.
            return objectType == typeof(Dedicace) || objectType == typeof(string);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loading the token consumes the whole value, nested objects included, so the reader
            // ends on the right position.
            var jsonObject = Newtonsoft.Json.Linq.JToken.Load(reader);

            if (jsonObject.Type == Newtonsoft.Json.Linq.JTokenType.Object)
            {
                // The object's contents are discarded; only its presence is recorded as "1".
                return "1";
            }
            else if (jsonObject.Type == Newtonsoft.Json.Linq.JTokenType.String)
            {
                // After the load the reader still sits on that string token, so its value is the
                // string itself.
                return reader.Value;
            }

            // Null, numbers, booleans and arrays all become "0".
            return "0";
        }

        /// <summary>
        /// Writing is not reversed: the value is serialized as it is, not converted back into an
        /// object.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
