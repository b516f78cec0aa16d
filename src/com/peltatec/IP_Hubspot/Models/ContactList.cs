using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    /// <summary>
    /// A contact list of the portal; a dynamic (smart) list is kept by its filters, so contacts
    /// can only be added to or removed from a static one.
    /// </summary>
    public class ContactList
    {
        [JsonProperty("listId")]
        public int ListId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("dynamic")]
        public bool IsDynamic { get; set; }

        [JsonProperty("deleted")]
        public bool IsDeleted { get; set; }
    }

    public class ContactListQueryResponse
    {
        [JsonProperty("lists")]
        public List<ContactList> Lists { get; set; }

        [JsonProperty("has-more")]
        public bool HasMore { get; set; }

        [JsonProperty("offset")]
        public int Offset { get; set; }
    }
}
