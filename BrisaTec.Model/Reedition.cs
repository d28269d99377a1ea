/*
 * JSON shape of one album edition, with cover, page and verso images, legal deposit, publishing
 * details, authors and rating. Most numeric-looking fields such as page count, price and
 * dimensions stay strings as the server sends them. ToString and Tome format the edition number
 * for display, and InCollection is a local flag that is never read from the JSON.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BrisaTec.Model
{
    public class Reedition
    {
        [JsonProperty("IdSerie")]
        public long SerieId { get; set; }

        [JsonProperty("Serie")]
        public string Serie { get; set; }

        /// <summary>
        /// AlbumId is numeric while EOAlbumId below is a string.
        /// </summary>
        [JsonProperty("IdAlbum")]
        public long AlbumId { get; set; }

        /// <summary>
        /// Refers to the album that is the original edition of this one.
        /// </summary>
        [JsonProperty("IdAlbumEO")]
        public string EOAlbumId { get; set; }

        [JsonProperty("Titre")]
        public string Title { get; set; }

        [JsonProperty("Num")]
        public string Num { get; set; }

        [JsonProperty("NumA")]
        public string NumA { get; set; }

        /// <summary>
        /// The "Small" image fields sit beside full-size ones; both are kept as strings.
        /// </summary>
        [JsonProperty("CouvertureSmall")]
        public string SmallCover { get; set; }

        [JsonProperty("PlancheSmall")]
        public string SmallBoard { get; set; }

        [JsonProperty("VersoSmall")]
        public string SmallVerso { get; set; }

        [JsonProperty("Couverture")]
        public string Cover { get; set; }

        [JsonProperty("Planche")]
        public string Board { get; set; }

        [JsonProperty("Verso")]
        public string Verso { get; set; }

        [JsonProperty("AutreImage")]
        public string OtherPicture { get; set; }

        [JsonProperty("TypeAutre")]
        public string OtherType { get; set; }

        [JsonProperty("DossierPresse")]
        public string PressKit { get; set; }

        /// <summary>
        /// The only date parsed by Newtonsoft. It stays null when absent or null, and ToString
        /// relies on that.
        /// </summary>
        [JsonProperty("DL")]
        public DateTime? LegalDeposit { get; set; }

        [JsonProperty("AI")]
        public string AI { get; set; }

        /// <summary>
        /// Release, creation and modification dates stay raw strings and are not parsed.
        /// </summary>
        [JsonProperty("DateParution")]
        public string ReleaseDate { get; set; }

        [JsonProperty("CoteActuelle")]
        public string ActualCotation { get; set; }

        [JsonProperty("Editeur")]
        public string Editor { get; set; }

        [JsonProperty("Collection")]
        public string Collection { get; set; }

        /// <summary>
        /// Counts such as NbAvis, NbPages and NbReed are strings, so callers must parse them before
        /// doing arithmetic.
        /// </summary>
        [JsonProperty("NbAvis")]
        public string NbOpinion { get; set; }

        [JsonProperty("Format")]
        public string Format { get; set; }

        [JsonProperty("ISBN")]
        public string ISBN { get; set; }

        [JsonProperty("NbPages")]
        public string NbPages { get; set; }

        /// <summary>
        /// Price and cotation are strings, with no numeric format enforced.
        /// </summary>
        [JsonProperty("Prix")]
        public string Price { get; set; }

        [JsonProperty("Valide")]
        public string Valid { get; set; }

        [JsonProperty("ValideInsert")]
        public string ValidInsert { get; set; }

        /// <summary>
        /// Flag-like fields (EO, Integrale, EditionLimitee, Valide, Adulte) are kept as strings,
        /// not bools.
        /// </summary>
        [JsonProperty("EO")]
        public string OriginalEdition { get; set; }

        [JsonProperty("Integrale")]
        public string Integral { get; set; }

        [JsonProperty("EditionLimitee")]
        public string LimitedEdition { get; set; }

        [JsonProperty("DateCre")]
        public string CreationDate { get; set; }

        [JsonProperty("DatMod")]
        public string ModificationDate { get; set; }

        [JsonProperty("UserMod")]
        public string ModifierUser { get; set; }

        [JsonProperty("InfoEdition")]
        public string EditionInfo { get; set; }

        [JsonProperty("Resume")]
        public string Summary { get; set; }

        [JsonProperty("NbReed")]
        public string NbReed { get; set; }

        [JsonProperty("Annee")]
        public string Year { get; set; }

        [JsonProperty("IdIzneo")]
        public string IzneoId { get; set; }

        [JsonProperty("IdBDBuzz")]
        public string BDBuzzId { get; set; }

        [JsonProperty("IdBDFugue")]
        public string BDFugueId { get; set; }

        [JsonProperty("Url")]
        public string Url { get; set; }

        [JsonProperty("AuteursCopyright")]
        public string CopyrightAutors { get; set; }

        [JsonProperty("Time")]
        public string Time { get; set; }

        [JsonProperty("Cycle")]
        public string Cycle { get; set; }

        [JsonProperty("Style")]
        public string Style { get; set; }

        [JsonProperty("Adulte")]
        public string Adult { get; set; }

        [JsonProperty("DejaParu")]
        public string AlreadyReleased { get; set; }

        [JsonProperty("AltTitle")]
        public string TitleAlt { get; set; }

        [JsonProperty("Langue")]
        public string Language { get; set; }

        [JsonProperty("CodeLangue")]
        public string LanguageCode { get; set; }

        [JsonProperty("Origine")]
        public string Origin { get; set; }

        /// <summary>
        /// Image dimensions are strings as received.
        /// </summary>
        [JsonProperty("hVignette")]
        public string VignetteHeight { get; set; }

        [JsonProperty("wCouv")]
        public string CoverWidth { get; set; }

        [JsonProperty("hCouv")]
        public string CoverHeight { get; set; }

        /// <summary>
        /// Null when the key is absent.
        /// </summary>
        [JsonProperty("Auteurs")]
        public List<Autor> Autors { get; set; }

        [JsonProperty("Rater")]
        public Rater Rater { get; set; }

        /// <summary>
        /// Shows "month/year - number+suffix - editor" when the legal deposit is set, otherwise
        /// drops the date part.
        /// </summary>
        public override string ToString()
        {
            if (LegalDeposit.HasValue)
            {
                // Deposit March 2010, Num "12", NumA "B" and editor "E" give "03/2010 - 12B - E".
                // Num and NumA are joined with no space here.
                return LegalDeposit.Value.ToString("MM/yyyy") + " - " + Num + NumA + " - " + Editor;
            }

            // Without a deposit the same values give "12B - E".
            return Num + NumA + " - " + Editor;
        }

        /// <summary>
        /// Unlike ToString, this puts a space between the parts: "12" and "B" give "12 B", and a
        /// null NumA leaves "12 ".
        /// </summary>
        [JsonIgnore]
        public string Tome => Num + " " + NumA;

        /// <summary>
        /// Set locally after loading; JSON never fills it.
        /// </summary>
        [JsonIgnore]
        public bool InCollection { get; set; }
    }
}
