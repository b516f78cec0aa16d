using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    /// <summary>
    /// One identity of a contact's profile, e.g. type EMAIL with the address as value.
    /// </summary>
    public class Identity
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }

        [JsonProperty("is-primary")]
        public bool IsPrimary { get; set; }
    }
}
