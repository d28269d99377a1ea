using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace BrisaTec.Model.JsonConverter
{
    /// <summary>
    /// Reads the rating block into a Rater; a value that is not an object (no rating) reads as null.
    /// </summary>
    public class RaterConverter : Newtonsoft.Json.JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(Rater);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            return token.Type == JTokenType.Object ? token.ToObject<Rater>(serializer) : null;
        }

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }
}
