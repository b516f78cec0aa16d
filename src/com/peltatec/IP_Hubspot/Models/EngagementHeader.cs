using System;
using com.peltatec.utils;
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    public class EngagementHeader
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// JSON key is hyphenated here, unlike "portalId" in the owner shapes.
        /// </summary>
        [JsonProperty("portal-id")]
        public int PortalId { get; set; }

        [JsonProperty("ownerid")]
        public int OwnerId { get; set; }

        [JsonProperty("active")]
        public bool IsActive { get; set; }

        [JsonProperty("type")]
        public string EngagementType { get; set; }



        // Is JSON 13 digit timestamp, dividing by 1000 converts to 10 digits for .net library
        [JsonProperty("lastUpdated")]
        public long UpdatedAtJson { get; set; }
        /// <summary>
        /// Integer division drops the milliseconds: 1500000000123 becomes 1500000000 seconds before
        /// conversion.
        /// </summary>
        public DateTime UpdatedAtDT { get { return Utils.UnixTimeStampToDateTime(UpdatedAtJson / 1000L); } }

        // Is JSON 13 digit timestamp, dividing by 1000 converts to 10 digits for .net library
        [JsonProperty("createdAt")]
        public long CreatedAtJson { get; set; }
        /// <summary>
        /// Same millisecond-to-second truncation as UpdatedAtDT; a missing field reads as 0 and
        /// converts from zero seconds.
        /// </summary>
        public DateTime CreatedAtDT { get { return Utils.UnixTimeStampToDateTime(CreatedAtJson / 1000L); } }
    }
}
