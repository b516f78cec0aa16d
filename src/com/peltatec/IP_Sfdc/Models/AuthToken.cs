/*
 * Holds the JSON token returned by authentication, and derives a readable issue time and a short
 * summary string from it.
 */
using Newtonsoft.Json;
using com.peltatec.utils;
using System;

namespace com.peltatec.IP_Sfdc.Models
{
    public class AuthToken
    {
        [JsonProperty(PropertyName = "id")]
        public string Id;

        [JsonProperty(PropertyName = "issued_at")]
        public string IssuedAt;

        [JsonProperty(PropertyName = "instance_url")]
        public string InstanceUrl;

        [JsonProperty(PropertyName = "signature")]
        public string Signature;

        [JsonProperty(PropertyName = "access_token")]
        public string AccessToken;

        [JsonProperty(PropertyName = "refresh_token")]
        public string RefreshToken;

        [JsonProperty(PropertyName = "scope")]
        public string Scope;

        /// <summary>
        /// IssuedAt is read as milliseconds, converted to Int64 and integer-divided by 1000 before
        /// conversion, so 1500000000123 becomes 1500000000 seconds and the milliseconds are
        /// dropped; non-numeric text makes Convert.ToInt64 throw.
        /// </summary>
        public DateTime IssuedAtDT
        {
            get
            {
                return Utils.UnixTimeStampToDateTime(Convert.ToInt64(IssuedAt) / 1000);
            }
        }

        /// <summary>
        /// Reports only whether a refresh token is present, never its value.
        /// </summary>
        public override string ToString()
        {
            return
                string.Format("Token: InstanceUrl={0}  IssuedAt={1} UTC  HasRefresh={2}",
                              InstanceUrl, IssuedAtDT, string.IsNullOrEmpty(RefreshToken) ? "No" : "Yes");
        }
    }
}
