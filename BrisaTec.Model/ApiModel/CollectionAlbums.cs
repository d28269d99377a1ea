/*
 * Response listing collection albums, with the server's count and message next to the list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrisaTec.Model.ApiModel
{
    public class CollectionAlbums
    {
        [JsonProperty("Message")]
        public string Message { get; set; }

        [JsonProperty("Count")]
        public int Count { get; set; }

        [JsonProperty("Albums")]
        public List<Album> Albums { get; set; }
    }
}
