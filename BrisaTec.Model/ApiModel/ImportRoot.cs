/*
 * Result of an import call, nested under an "Import" key that maps by property name.
 */
using Newtonsoft.Json;

namespace BrisaTec.Model.ApiModel
{
    public class ImportRoot
    {
        public Import Import { get; set; }
    }

    public class Import
    {
        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("msg")]
        public string Message { get; set; }

        /// <summary>
        /// Nullable, so an "idalbum" value that is absent or null stays null instead of 0.
        /// </summary>
        [JsonProperty("idalbum")]
        public int? AlbumId { get; set; }

        [JsonProperty("idlocal")]
        public int? IdLocal { get; set; }
    }
}
