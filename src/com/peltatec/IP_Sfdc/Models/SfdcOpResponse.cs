/*
 * Result of one record operation: the id, a success flag, and errors left as an untyped object.
 */
using Newtonsoft.Json;

namespace com.peltatec.IP_Sfdc.Models
{
    public class SfdcOpResponse
    {
        [JsonProperty(PropertyName = "id")]
        public string Id;
        [JsonProperty(PropertyName = "success")]
        public bool Success;
        [JsonProperty(PropertyName = "errors")]
        public object Errors;
    }
}
