/*
 * Describes a detailed album payload as two nested blocks: AlbumOnline is filled from the online
 * key and AlbumGeneric from the generique key, each with French-named fields. Date keys go through
 * DateFormatConverter with a per-field pattern into nullable DateTime properties. Most other
 * values, including prices, cotations and flags, stay strings so no numeric parsing can fail.
 * Authors arrive as a list of Autor objects, and the rating block is read through RaterConverter.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;
using BrisaTec.Model.JsonConverter;

namespace BrisaTec.Model
{
    /// <summary>
    /// Root object; with default Newtonsoft settings, either nested block stays null when its key
    /// is absent from the JSON.
    /// </summary>
    public class AlbumFull
    {
        [JsonProperty("online")]
        public AlbumOnline Online { get; set; }
        [JsonProperty("generique")]
        public AlbumGeneric Generic { get; set; }
        /// <summary>
        /// JsonIgnore takes precedence over JsonProperty, so the dedicace key is neither read nor
        /// written and this Dedication stays null; the Dedicace key inside the online block fills
        /// AlbumOnline.Dedication instead.
        /// </summary>
        [JsonProperty("dedicace")]
        [JsonIgnore]
        public string Dedication { get; set; }
    }

    /// <summary>
    /// All identifiers in this block are strings, unlike AlbumGeneric where AlbumId and SerieId are
    /// long, so ids here pass through unparsed.
    /// </summary>
    public class AlbumOnline
    {
        [JsonProperty("IdLocal")]
        public string LocalId { get; set; }

        [JsonProperty("IdAlbum")]
        public string AlbumId { get; set; }

        [JsonProperty("IdCollection")]
        public string CollectionId { get; set; }

        [JsonProperty("EO")]
        public string OriginalState { get; set; }

        /// <summary>
        /// The pattern is passed to DateFormatConverter's constructor; in .NET custom date formats
        /// the escaped slash is a literal slash rather than the culture separator, so a value looks
        /// like 03/2015 (month and year only), and a null value leaves the property null.
        /// </summary>
        [JsonProperty("DL"), JsonConverter(typeof(DateFormatConverter), "MM\\/yyyy")]
        public DateTime? LegalDeposit { get; set; }

        [JsonProperty("Cote")]
        public string Cote { get; set; }

        [JsonProperty("Etat")]
        public string State { get; set; }

        /// <summary>
        /// Day-month-year pattern, e.g. 25/12/2019, unlike the month-year pattern of LegalDeposit
        /// and PrintDate.
        /// </summary>
        [JsonProperty("DateAchat"), JsonConverter(typeof(DateFormatConverter), "dd\\/MM\\/yyyy")]
        public DateTime? BuyingDate { get; set; }

        /// <summary>
        /// Stored as the raw string, so the text is kept unchanged, whatever decimal separator it
        /// uses.
        /// </summary>
        [JsonProperty("PrixAchat")]
        public string BuyingPrice { get; set; }

        [JsonProperty("DateImpression"), JsonConverter(typeof(DateFormatConverter), "MM\\/yyyy")]
        public DateTime? PrintDate { get; set; }

        [JsonProperty("Appreciation")]
        public string Appreciation { get; set; }

        /// <summary>
        /// Full timestamp with a 24-hour clock, e.g. 05/04/2021 14:30:00; SyncDate and CreationDate
        /// use the same pattern.
        /// </summary>
        [JsonProperty("DateMod"), JsonConverter(typeof(DateFormatConverter), "dd\\/MM\\/yyyy HH:mm:ss")]
        public DateTime? UpdateDate { get; set; }

        [JsonProperty("AVendre")]
        public string ToSell { get; set; }

        [JsonProperty("Prete")]
        public string Loan { get; set; }

        [JsonProperty("AAcheter")]
        public string ToBuy { get; set; }

        /// <summary>
        /// Perso1 to Perso4 bind to keys of the same names with no conversion.
        /// </summary>
        [JsonProperty("Perso1")]
        public string Perso1 { get; set; }

        [JsonProperty("Perso2")]
        public string Perso2 { get; set; }

        [JsonProperty("Perso3")]
        public string Perso3 { get; set; }

        [JsonProperty("Perso4")]
        public string Perso4 { get; set; }

        [JsonProperty("Commentaire")]
        public string Comment { get; set; }

        [JsonProperty("Reference")]
        public string Reference { get; set; }

        [JsonProperty("AlerteOccasion")]
        public string SecondHandAlert { get; set; }

        [JsonProperty("MajSerie")]
        public string SerieUpdate { get; set; }

        [JsonProperty("Dedicace")]
        public string Dedication { get; set; }

        [JsonProperty("IdDedicace")]
        public string IdDedicace { get; set; }
        /// <summary>
        /// Same day-month-year pattern as BuyingDate.
        /// </summary>
        [JsonProperty("DateDedicace"), JsonConverter(typeof(DateFormatConverter), "dd\\/MM\\/yyyy")]
        public DateTime? DedicationDate { get; set; }

        [JsonProperty("DateSynchro"), JsonConverter(typeof(DateFormatConverter), "dd\\/MM\\/yyyy HH:mm:ss")]
        public DateTime? SyncDate { get; set; }

        [JsonProperty("DateCre"), JsonConverter(typeof(DateFormatConverter), "dd\\/MM\\/yyyy HH:mm:ss")]
        public DateTime? CreationDate { get; set; }
    }
    /// <summary>
    /// Its ids are long, so a non-numeric IdAlbum or IdSerie value makes Newtonsoft throw during
    /// deserialization instead of storing text.
    /// </summary>
    public class AlbumGeneric
    {
        [JsonProperty("IdAlbum")]
        public long AlbumId { get; set; }

        [JsonProperty("IdAlbumEO")]
        public string EOAlbumId { get; set; }

        [JsonProperty("IdSerie")]
        public long SerieId { get; set; }

        [JsonProperty("Serie")]
        public string Serie { get; set; }

        [JsonProperty("Titre")]
        public string Title { get; set; }

        /// <summary>
        /// Nullable, so a null Num value deserializes to null rather than 0; together with NumeroA
        /// it feeds Tome.
        /// </summary>
        [JsonProperty("Num")]
        public int? Numero { get; set; }

        [JsonProperty("NumA")]
        public string NumeroA { get; set; }

        [JsonProperty("DateParution"), JsonConverter(typeof(DateFormatConverter), "dd\\/MM\\/yyyy")]
        public DateTime? ReleaseDate { get; set; }

        [JsonProperty("DL"), JsonConverter(typeof(DateFormatConverter), "MM\\/yyyy")]
        public DateTime? LegalDeposit { get; set; }

        /// <summary>
        /// Same month-year pattern as LegalDeposit.
        /// </summary>
        [JsonProperty("AI"), JsonConverter(typeof(DateFormatConverter), "MM\\/yyyy")]
        public DateTime? AI { get; set; }

        /// <summary>
        /// Price and the four cotation values below stay strings, so no number parsing happens on
        /// them.
        /// </summary>
        [JsonProperty("Prix")]
        public string Price { get; set; }

        [JsonProperty("CoteActuelle")]
        public string ActualCotation { get; set; }

        [JsonProperty("CotePlus")]
        public string MaxCotation { get; set; }

        [JsonProperty("CoteMoins")]
        public string MinCotation { get; set; }

        [JsonProperty("CoteNormal")]
        public string NormalCotation { get; set; }

        [JsonProperty("Tendance")]
        public string Trend { get; set; }

        [JsonProperty("Attendu")]
        public string Expected { get; set; }

        [JsonProperty("Integrale")]
        public string Integral { get; set; }

        [JsonProperty("IntegraleListe")]
        public string IntegralList { get; set; }

        [JsonProperty("EO")]
        public string OriginalEdition { get; set; }

        /// <summary>
        /// Non-nullable int: an absent NbAvis key leaves 0, while Numero and NbPages are nullable
        /// and stay null.
        /// </summary>
        [JsonProperty("NbAvis")]
        public int NbOpinion { get; set; }

        [JsonProperty("EditionLimitee")]
        public string LimitedEdition { get; set; }

        [JsonProperty("Broche")]
        public string Brooch { get; set; }

        [JsonProperty("Cycle")]
        public string Cycle { get; set; }

        [JsonProperty("Editeur")]
        public string Editor { get; set; }

        [JsonProperty("Collection")]
        public string Collection { get; set; }

        [JsonProperty("Couverture")]
        public string Cover { get; set; }

        [JsonProperty("Planche")]
        public string Board { get; set; }

        [JsonProperty("PlancheSerie")]
        public string SerieBoard { get; set; }

        [JsonProperty("CouvertureSmall")]
        public string SmallCover { get; set; }

        [JsonProperty("VersoSmall")]
        public string SmallVerso { get; set; }

        [JsonProperty("Verso")]
        public string Verso { get; set; }

        [JsonProperty("AutreImage")]
        public string OtherPicture { get; set; }

        [JsonProperty("TypeAutre")]
        public string OtherType { get; set; }

        [JsonProperty("DossierPresse")]
        public string PressKit { get; set; }

        [JsonProperty("URLEditeur")]
        public string EditorUrl { get; set; }

        /// <summary>
        /// The external ids in this group are kept as strings exactly as received.
        /// </summary>
        [JsonProperty("IdAveComics")]
        public string IdAvecComics { get; set; }

        [JsonProperty("IdBDFugue")]
        public string IdBDFugue { get; set; }

        [JsonProperty("IdIzneo")]
        public string IdIzneo { get; set; }

        [JsonProperty("IdBDBuzz")]
        public string IdBDBuzz { get; set; }

        [JsonProperty("NbPages")]
        public int? NbPages { get; set; }

        [JsonProperty("Commentaire")]
        public string Comment { get; set; }

        [JsonProperty("Resume")]
        public string Summary { get; set; }

        [JsonProperty("Format")]
        public string Format { get; set; }

        [JsonProperty("ISBN")]
        public string ISBN { get; set; }

        [JsonProperty("ASIN")]
        public string ASIN { get; set; }

        [JsonProperty("IdScenariste")]
        public string ScriptwriterId { get; set; }

        [JsonProperty("IdDessinateur")]
        public string DesignerId { get; set; }

        [JsonProperty("IdColoriste")]
        public string ColouristId { get; set; }

        [JsonProperty("Scenariste")]
        public string Scriptwriter { get; set; }

        [JsonProperty("Dessinateur")]
        public string Designer { get; set; }

        [JsonProperty("UserCre")]
        public string CreatorUser { get; set; }

        /// <summary>
        /// CreationDate and ModificationDate share the timestamp pattern; the modification key in
        /// this block is DatMod, while AlbumOnline reads DateMod.
        /// </summary>
        [JsonProperty("DateCre"), JsonConverter(typeof(DateFormatConverter), "dd\\/MM\\/yyyy HH:mm:ss")]
        public DateTime? CreationDate { get; set; }

        [JsonProperty("UserMod")]
        public string ModifierUser { get; set; }

        [JsonProperty("DatMod"), JsonConverter(typeof(DateFormatConverter), "dd\\/MM\\/yyyy HH:mm:ss")]
        public DateTime? ModificationDate { get; set; }

        [JsonProperty("Valide")]
        public string Valide { get; set; }

        [JsonProperty("ValideInsert")]
        public string ValideInsert { get; set; }

        [JsonProperty("NbReed")]
        public string NbReed { get; set; }

        [JsonProperty("Annee")]
        public string Year { get; set; }

        [JsonProperty("Style")]
        public string Style { get; set; }

        [JsonProperty("Adulte")]
        public string Adult { get; set; }

        [JsonProperty("Langue")]
        public string Language { get; set; }

        [JsonProperty("CodeLangue")]
        public string LanguageCode { get; set; }

        [JsonProperty("Drapeau")]
        public string Flag { get; set; }

        [JsonProperty("Origine")]
        public string Origin { get; set; }

        [JsonProperty("Parution")]
        public string Release { get; set; }

        [JsonProperty("Url")]
        public string Url { get; set; }

        /// <summary>
        /// The width, height and weight values for the cover, verso and board images are plain
        /// strings, stored without conversion.
        /// </summary>
        [JsonProperty("wCouv")]
        public string CoverWidth { get; set; }

        [JsonProperty("hCouv")]
        public string CoverHeight { get; set; }

        [JsonProperty("weightCouv")]
        public string CoverWeight { get; set; }

        [JsonProperty("wVerso")]
        public string VersoWidth { get; set; }

        [JsonProperty("hVerso")]
        public string VersoHeight { get; set; }

        [JsonProperty("weightVerso")]
        public string VersoWeight { get; set; }

        [JsonProperty("wPlanche")]
        public string BoardWidth { get; set; }

        [JsonProperty("hPlanche")]
        public string BoardHeight { get; set; }

        [JsonProperty("weightPlanche")]
        public string BoardWeight { get; set; }

        [JsonProperty("NbImages")]
        public string NbImages { get; set; }

        /// <summary>
        /// The whole object is read and written through RaterConverter rather than the default
        /// member-by-member mapping.
        /// </summary>
        [JsonProperty("Rater"), JsonConverter(typeof(RaterConverter))]
        public Rater Rater { get; set; }

        /// <summary>
        /// Null when the Auteurs key is absent, so code iterating Autors has to check for null
        /// first.
        /// </summary>
        [JsonProperty("Auteurs")]
        public List<Autor> Autors { get; set; }

        /// <summary>
        /// Interpolation prints a null int? as empty, so Numero 3 and NumeroA "b" give "3 b", and
        /// both null give a single space.
        /// </summary>
        [JsonIgnore]
        public string Tome => $"{Numero} {NumeroA}";
    }
}
