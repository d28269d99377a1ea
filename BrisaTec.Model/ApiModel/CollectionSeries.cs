/*
 * Response listing collection series, with the server's count and message next to the list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrisaTec.Model.ApiModel
{
    public class CollectionSeries
    {
        [JsonProperty("Message")]
        public string Message { get; set; }

        [JsonProperty("Count")]
        public int Count { get; set; }

        [JsonProperty("Series")]
        public List<Serie> Series { get; set; }
    }
}
