/*
 * Holds the integer id lists linking one engagement to contacts, companies, deals, workflows and
 * owners; each is a JSON array, and a missing key leaves it null.
 */
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    public class EngagementAssociations
    {
        [JsonProperty("contactIds")]
        public int[] ContactIds { get; set; }

        [JsonProperty("companyIds")]
        public int[] CompanyIds { get; set; }

        [JsonProperty("dealIds")]
        public int[] DealIds { get; set; }

        [JsonProperty("workflowIds")]
        public int[] WorkflowIds { get; set; }

        [JsonProperty("ownerIds")]
        public int[] OwnerIds { get; set; }
    }
}
