/*
 * Copies version, label and URL from a NetCoreForce version object into a flat class whose fields
 * serialize under lowercase JSON names.
 */
using Newtonsoft.Json;
using NetCoreForce.Client.Models;

namespace com.peltatec.IP_Sfdc.Models
{
    public class ApiVersion
    {
        [JsonProperty(PropertyName = "version")]
        public string Version;

        [JsonProperty(PropertyName = "label")]
        public string Label;

        [JsonProperty(PropertyName = "url")]
        public string Url;

        public ApiVersion(SalesforceVersion sfv)
        {
            Version = sfv.Version;
            Label = sfv.Label;
            Url = sfv.Url;
        }
    }
}
