/*
 * Maps one entry of AlbumGeneric's Auteurs list, binding the French keys Nom and Metier to Name
 * and Job; Type is an int.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;

namespace BrisaTec.Model
{
    public class Autor
    {
        [JsonProperty("Nom")]
        public string Name { get; set; }

        [JsonProperty("Id")]
        public long Id { get; set; }

        [JsonProperty("Url")]
        public string Url { get; set; }

        [JsonProperty("Metier")]
        public string Job { get; set; }

        [JsonProperty("Type")]
        public int Type { get; set; }
    }
}
