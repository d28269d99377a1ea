/*
 * Response shapes for album searches that share Count and Message and differ only in what the
 * "Albums" key holds.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrisaTec.Model.ApiModel
{
    public class BelSearchBase
    {
        [JsonProperty("Count")]
        public int Count { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }
    }

    public class BelSearchList : BelSearchBase
    {
        [JsonProperty("Albums")]
        public List<AlbumSearch> Albums { get; set; }
    }

    /// <summary>
    /// Used when "Albums" holds a boolean instead of a list. The caller has to choose this type or
    /// BelSearchList before deserializing.
    /// </summary>
    public class BelSearchBool : BelSearchBase
    {
        [JsonProperty("Albums")]
        public bool Albums { get; set; }
    }
}
