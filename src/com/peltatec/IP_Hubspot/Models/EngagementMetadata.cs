/*
 * Carries an engagement's duration in milliseconds and its body text, mapped from JSON.
 */
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    public class EngagementMetadata
    {
        [JsonProperty("durationMilliseconds")]
        public int DurationMilliseconds { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }
    }
}
