using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    /// <summary>
    /// hubspot Contact record: its id (vid), its properties by name and its identity profiles
    /// (emails and lead guids that point at it).
    /// </summary>
    public class Contact
    {
        [JsonProperty("vid")]
        public int Vid { get; set; }

        [JsonProperty("portal-id")]
        public int PortalId { get; set; }

        [JsonProperty("properties")]
        public Dictionary<string, Property> Properties { get; set; }

        [JsonProperty("identity-profiles")]
        public IdentityProfile[] IdentityProfiles { get; set; }
    }

    /// <summary>
    /// One page of contacts; the all-contacts and list pages go on from VidOffset, a search page
    /// from Offset.
    /// </summary>
    public class ContactQueryResponse
    {
        [JsonProperty("contacts")]
        public List<Contact> Contacts { get; set; }

        [JsonProperty("has-more")]
        public bool HasMore { get; set; }

        [JsonProperty("vid-offset")]
        public int VidOffset { get; set; }

        [JsonProperty("offset")]
        public int Offset { get; set; }
    }
}
