/*
 * Models the owner list, each owner and its remote-list entries, mapped from JSON by Newtonsoft.
 * Owner divides its createdAt and updatedAt numbers by 1000 and hands the result to Utils for a
 * DateTime, and ToString prints a fixed-width one-line summary.
 */
using System;
using System.Collections.Generic;
using com.peltatec.utils;
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    public class OwnerRemoteListItem
    {
        [JsonProperty("portalId")]
        public int PortalId { get; set; }

        [JsonProperty("ownerId")]
        public int OwnerId { get; set; }

        [JsonProperty("remoteId")]
        public string RemoteId { get; set; }

        [JsonProperty("remoteType")]
        public string RemoteType { get; set; }

        [JsonProperty("active")]
        public bool IsActive { get; set; }
    }

    public class Owner
    {
        [JsonProperty("portalId")]
        public int portalId { get; set; }

        [JsonProperty("ownerId")]
        public int OwnerId { get; set; }

        [JsonProperty("type")]
        public string OwnerType { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        // Is JSON 13 digit timestamp, dividing by 1000 converts to 10 digits for .net library
        [JsonProperty("updatedAt")]
        public long UpdatedAtJson { get; set; }
        /// <summary>
        /// Integer division drops the last three digits, so 1700000000123 becomes 1700000000 and
        /// any sub-second part is lost before conversion.
        /// </summary>
        public DateTime UpdatedAtDT { get { return Utils.UnixTimeStampToDateTime(UpdatedAtJson / 1000L); } }

        // Is JSON 13 digit timestamp, dividing by 1000 converts to 10 digits for .net library
        [JsonProperty("createdAt")]
        public long CreatedAtJson { get; set; }
        public DateTime CreatedAtDT { get { return Utils.UnixTimeStampToDateTime(CreatedAtJson / 1000L); } }

        [JsonProperty("remoteList")]
        public List<OwnerRemoteListItem> RemoteList { get; set; }


        public override string ToString()
        {
            // Null names or email print as empty text; {OwnerId,10} right-aligns the id in ten
            // characters, so 42 becomes eight spaces then 42.
            return $"Owner: {OwnerId,10} : {(FirstName == null ? "" : FirstName)} {(LastName == null ? "" : LastName)} : {(Email == null ? "" : Email)}";
        }
    }

    public class OwnerRequestResponse
    {
        /// <summary>
        /// OwnerList is a public field without JsonProperty, so Newtonsoft binds it to an OwnerList
        /// key by name.
        /// </summary>
        public List<Owner> OwnerList;
    }
}
