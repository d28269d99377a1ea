/*
 * Maps the Id, Width, Note, Count, Voted and Sum keys onto properties of the same names; Width
 * stays a string while Note is a double.
 */
using Newtonsoft.Json;

namespace BrisaTec.Model
{
    public class Rater
    {
        [JsonProperty("Id")]
        public long Id { get; set; }

        [JsonProperty("Width")]
        public string Width { get; set; }

        [JsonProperty("Note")]
        public double Note { get; set; }

        [JsonProperty("Count")]
        public int Count { get; set; }

        [JsonProperty("Voted")]
        public bool Voted { get; set; }

        [JsonProperty("Sum")]
        public int Sum { get; set; }
    }
}
