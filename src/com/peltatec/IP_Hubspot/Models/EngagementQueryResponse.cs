/*
 * One page of engagement results; Offset stays null when the key is absent, and HasMore reads the
 * hyphenated has-more key.
 */
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    public class EngagementQueryResponse
    {
        [JsonProperty("results")]
        public Engagement[] Engagements { get; set; }
        [JsonProperty("offset")]
        public int? Offset { get; set; }
        [JsonProperty("has-more")]
        public bool HasMore { get; set; }
    }
}
