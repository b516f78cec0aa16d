/*
 * A single property-name/value pair with lowercase property and value keys, as
 * HSRecord.GetPropertyVals builds it.
 */
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    /// <summary>
    /// Internal to HSRecord
    /// </summary>
    internal class PropertyVal
    {
        [JsonProperty("property")]
        public string Property { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
