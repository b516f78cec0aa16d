/*
 * Maps an error reply's status, message and error fields; the JSON error key lands in ErrorCode.
 */
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    public class ErrorResponse
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("error")]
        public string ErrorCode { get; set; }
    }
}
