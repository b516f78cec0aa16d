/*
 * Vid and Identities bind by member name, which Newtonsoft matches case-insensitively; the two
 * timestamps use hyphenated keys and stay raw long values.
 */
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    /// <summary>
    /// hubspot Contact record
    /// </summary>
    public class IdentityProfile
    {
        public int Vid { get; set; }

        [JsonProperty("saved-at-timestamp")]
        public long SaveAtTimestamp { get; set; }

        [JsonProperty("deleted-changed-timestamp")]
        public long DeletedChangedTimestamp { get; set; }

        public Identity[] Identities { get; set; }
    }
}
