using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    /// <summary>
    /// from Hubspot API, this is a list of source datavalues for a given field (property)
    /// </summary>
    public class PropertyVersion
    {
        /// <summary>
        /// Raw long timestamp, with no conversion here.
        /// </summary>
        public long Timestamp { get; set; }
        public bool Selected { get; set; }

        [JsonProperty("source-label")]
        public string SourceLabel { get; set; }
        public string Value { get; set; }

        [JsonProperty("source-type")]
        public string SourceType { get; set; }

        /// <summary>
        /// Non-nullable, so an absent sourceVid reads as 0.
        /// </summary>
        [JsonProperty("sourceVid")]
        public int SourceVid { get; set; }
    }
}
