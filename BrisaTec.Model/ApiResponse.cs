/*
 * Carries a Message and a Status string; there are no attributes, so keys bind by property name.
 */
using Newtonsoft.Json;

namespace BrisaTec.Model
{
    public class ApiResponse
    {
        public string Message { get; set; }
        public string Status { get; set; }
    }
}
