/*
 * Maps one album search result with lower-case French keys, keeping every value, page count and
 * dates included, as a string except SerieId. Three computed members, ignored by JSON, build
 * display text from the number fields, the title and a few others.
 */
using Newtonsoft.Json;

namespace BrisaTec.Model
{
    public class AlbumSearch
    {
        [JsonProperty("serie")]
        public string Serie { get; set; }
        [JsonProperty("id_serie")]
        public long SerieId { get; set; }
        [JsonProperty("id_album")]
        public string AlbumId { get; set; }
        [JsonProperty("id_eo")]
        public string OriginalEditionId { get; set; }
        [JsonProperty("eo")]
        public string OriginaleEdition { get; set; }
        [JsonProperty("integrale")]
        public string Integral { get; set; }
        [JsonProperty("num")]
        public string Num { get; set; }
        [JsonProperty("numa")]
        public string NumA { get; set; }
        [JsonProperty("titre")]
        public string Title { get; set; }
        [JsonProperty("couverture")]
        public string Cover { get; set; }
        [JsonProperty("couverture_large")]
        public string LargeCover { get; set; }
        [JsonProperty("planche")]
        public string Board { get; set; }
        [JsonProperty("planche_large")]
        public string LargeBoard { get; set; }
        [JsonProperty("verso")]
        public string Message { get; set; }
        [JsonProperty("verso_large")]
        public string LargeVerso { get; set; }
        [JsonProperty("dl")]
        public string LegalDeposit { get; set; }
        [JsonProperty("ai")]
        public string AI { get; set; }
        [JsonProperty("pages")]
        public string NbPages { get; set; }
        [JsonProperty("date_parution")]
        public string ReleaseDate { get; set; }
        [JsonProperty("editeur")]
        public string Editor { get; set; }
        [JsonProperty("collection")]
        public string Collection { get; set; }
        [JsonProperty("prix")]
        public string Price { get; set; }
        [JsonProperty("cote")]
        public string Cotation { get; set; }
        [JsonProperty("isbn")]
        public string ISBN { get; set; }
        [JsonProperty("url_serie")]
        public string SerieUrl { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("titre_affiche")]
        public string DisplayedTitle { get; set; }
        [JsonProperty("flag")]
        public string Flag { get; set; }
        [JsonProperty("info_edition")]
        public string EditionInfo { get; set; }
        [JsonProperty("resume")]
        public string Summary { get; set; }
        [JsonProperty("present")]
        public string Existing { get; set; }

        /// <summary>
        /// Joins the non-empty parts with " - ": Num "12", NumA "b", Title "Red" give "12 - b -
        /// Red"; with Num empty it starts at NumA, with both empty it is just Title, and a null
        /// Title after a number leaves a trailing " - ".
        /// </summary>
        [JsonIgnore]
        public string FormattedTitle
        {
            get
            {
                var result = "";
                if (!string.IsNullOrEmpty(Num))
                {
                    result = Num;
                }
                if (!string.IsNullOrEmpty(NumA))
                {
                    result += (string.IsNullOrEmpty(result) ? NumA : " - " + NumA);
                }
                result += (string.IsNullOrEmpty(result) ? Title : " - " + Title);
                return result;
            }
        }

        /// <summary>
        /// Null parts concatenate as empty, so both null give a single space; no emptiness checks
        /// as in FormattedTitle.
        /// </summary>
        [JsonIgnore]
        public string Tome => Num + " " + NumA;

        /// <summary>
        /// Num and NumA are joined with no gap, e.g. "03/2010 - 12b - " followed by Editor.
        /// </summary>
        public override string ToString()
        {
            return LegalDeposit + " - " + Num + NumA + " - " + Editor;
        }
    }
}
