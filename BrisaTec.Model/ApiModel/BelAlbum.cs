/*
 * Data shape of a single-album response, read with Newtonsoft.Json. It carries the album, its
 * reeditions, its reviews, its previews and two flags for whether the album is in the user's
 * collection or wishlist.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrisaTec.Model.ApiModel
{
    public class BelAlbum
    {
        [JsonProperty("Message")]
        public string Message { get; set; }

        [JsonProperty("Album")]
        public AlbumGeneric Album { get; set; }

        [JsonProperty("Reeditions")]
        public List<Reedition> Reeditions { get; set; }

        /// <summary>
        /// The JSON keys "Avis" and "Chronique" differ from the property names, so the JsonProperty
        /// attributes must stay when these properties are renamed.
        /// </summary>
        [JsonProperty("Avis")]
        public List<Opinion> Opinions { get; set; }

        [JsonProperty("Chronique")]
        public List<Chronicle> Chronicles { get; set; }

        [JsonProperty("Preview")]
        public List<Preview> Previews { get; set; }

        [JsonProperty("InCollection")]
        public bool InCollection { get; set; }

        [JsonProperty("InWishlist")]
        public bool InWishlist { get; set; }

        /// <summary>
        /// Builds "deposit month/year - number+suffix - editor", for example "03/2010 - 12B -
        /// Editor". A null deposit gives an empty first field, because string.Format writes null as
        /// empty.
        /// </summary>
        public override string ToString() => string.Format("{0} - {1}{2} - {3}", Album?.LegalDeposit?.ToString("MM/yyyy"), Album.Numero, Album.NumeroA, Album.Editor);
    }
}
