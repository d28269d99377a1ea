/*
 * Server last-update value, which can be stored through ITimestampEntity.
 */
using BrisaTec.Model.Interfaces;
using Newtonsoft.Json;

namespace BrisaTec.Model.ApiModel
{
    public class Timstamp : ITimestampEntity
    {
        [JsonProperty("last_update")]
        public string LastUpdate { get; set; }

        /// <summary>
        /// Local key only, kept out of the JSON.
        /// </summary>
        [JsonIgnore]
        public long Id { get; set; }
    }
}
