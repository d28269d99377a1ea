/*
 * Maps one collection with its id, name, Default flag kept as a string, and album count. ToString
 * renders e.g. "Comics - 12 album(s)", using "album(s)" for any count.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BrisaTec.Model
{
    public class Collection
    {
        [JsonProperty("IdCollection")]
        public long CollectionId { get; set; }

        [JsonProperty("NomCollection")]
        public string CollectionName { get; set; }

        [JsonProperty("Defaut")]
        public string Default { get; set; }

        [JsonProperty("NbAlbums")]
        public int NbAlbums { get; set; }

        public override string ToString()
        {
            return $"{CollectionName} - {NbAlbums} album(s)";
        }

    }
}
