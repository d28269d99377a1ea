/*
 * JSON shape of one series, using one-letter keys, which also satisfies ISerieEntity so it can be
 * copied to and from the SQLite SerieEntity.
 */
using BrisaTec.Model.Interfaces;
using Newtonsoft.Json;

namespace BrisaTec.Model
{
    public class Serie : ISerieEntity
    {
        public Serie()
        {
        }

        /// <summary>
        /// Assigns everything except Id, which stays 0.
        /// </summary>
        public Serie(long serieId, string serieName, int nbAlbums, string followed, string origin, string style, string status, string index, string letter)
        {
            SerieId = serieId;
            SerieName = serieName;
            NbAlbums = nbAlbums;
            Followed = followed;
            Origin = origin;
            Style = style;
            Status = status;
            Index = index;
            Letter = letter;
        }

        /// <summary>
        /// Copies all values but the Id, even when the source is a stored SerieEntity with a real
        /// row key.
        /// </summary>
        public Serie(ISerieEntity serieEntity) : this(serieEntity.SerieId, serieEntity.SerieName, serieEntity.NbAlbums, serieEntity.Followed, serieEntity.Origin, serieEntity.Style, serieEntity.Status, serieEntity.Index, serieEntity.Letter)
        {
        }

        /// <summary>
        /// The one-letter JSON keys must match the server exactly; renaming a property is safe only
        /// while its attribute stays.
        /// </summary>
        [JsonProperty("i")]
        public long SerieId { get; set; }

        [JsonProperty("s")]
        public string SerieName { get; set; } = null;

        /// <summary>
        /// The only integer field after the id; "u", "o", "y", "e", "x" and "l" are read as
        /// strings.
        /// </summary>
        [JsonProperty("n")]
        public int NbAlbums { get; set; }

        [JsonProperty("u")]
        public string Followed { get; set; }

        [JsonProperty("o")]
        public string Origin { get; set; }

        [JsonProperty("y")]
        public string Style { get; set; }

        [JsonProperty("e")]
        public string Status { get; set; }

        [JsonProperty("x")]
        public string Index { get; set; }

        [JsonProperty("l")]
        public string Letter { get; set; }

        /// <summary>
        /// Local key, never serialized. Only code that sets it directly gives it a value other than
        /// 0.
        /// </summary>
        [JsonIgnore]
        public long Id { get; set; }
    }
}
