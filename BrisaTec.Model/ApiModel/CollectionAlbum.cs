/*
 * Response wrapping one full collection album together with a server message.
 */
using Newtonsoft.Json;

namespace BrisaTec.Model.ApiModel
{
    public class CollectionAlbum
    {
        [JsonProperty("Message")]
        public string Message { get; set; }

        [JsonProperty("Album")]
        public AlbumFull Album { get; set; }
    }
}
