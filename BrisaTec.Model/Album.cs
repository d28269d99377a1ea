/*
 * Maps a compact album record whose JSON keys are single letters onto readable properties. Every
 * value except the two long ids is a string, so nothing is parsed on read. Id and ListEnum come
 * from IAlbumEntity and are marked JsonIgnore, so they are never written or read and keep their
 * defaults after deserialization unless set afterwards.
 */
using System;
using Newtonsoft.Json;
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;

namespace BrisaTec.Model
{
    public class Album : IAlbumEntity
    {
        // Specific properties

        [JsonProperty("i")]
        public long SerieId { get; set; }
        [JsonProperty("l")]
        public long LocalId { get; set; }
        [JsonProperty("s")]
        public string Serie { get; set; }
        [JsonProperty("n")]
        public string AlbumNumber { get; set; }
        [JsonProperty("a")]
        public string AlbumAlphaNumber { get; set; }
        [JsonProperty("t")]
        public string Title { get; set; }
        [JsonProperty("e")]
        public string Editor { get; set; }
        [JsonProperty("o")]
        public string OriginaleEdition { get; set; }
        [JsonProperty("d")]
        public string LegalDeposit { get; set; }
        [JsonProperty("p")]
        public string ReleaseDate { get; set; }
        [JsonProperty("h")]
        public string PurchaseDate { get; set; }
        [JsonProperty("c")]
        public string Thumbnail { get; set; }
        [JsonProperty("x")]
        public string Index { get; set; }

        // Basic interface properties

        [JsonIgnore]
        public long Id { get; set; }

        [JsonIgnore]
        public ListEnum ListEnum { get; set; }
    }
}
