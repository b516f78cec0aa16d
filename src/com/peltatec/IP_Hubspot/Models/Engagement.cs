using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    /// <summary>
    /// An engagement (note, email, call, meeting or task) with the records it is linked to.
    /// </summary>
    public class Engagement
    {
        [JsonProperty("engagement")]
        public EngagementHeader Header { get; set; }

        [JsonProperty("associations")]
        public EngagementAssociations Associations { get; set; }

        [JsonProperty("metadata")]
        public EngagementMetadata Metadata { get; set; }
    }
}
