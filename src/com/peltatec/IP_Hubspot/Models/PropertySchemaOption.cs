/*
 * Describes one allowed option of a schema property: its value, label, description, display order
 * and flags. Hidden, ReadOnly and DoubleData are nullable, so a missing key stays null rather than
 * false or zero, while DisplayOrder defaults to 0.
 */
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    /// <summary>
    /// Internal to HSRecord. Works with recordTypeSchema
    /// Used to Map HubSpot properties to corresponding App Internal values. 
    /// </summary>
    internal class PropertySchemaOption
    {
        [JsonProperty("hidden")]
        public bool? Hidden { get; set; }

        [JsonProperty("readOnly")]
        public bool? ReadOnly { get; set; }

        [JsonProperty("doubleData")]
        public double? DoubleData { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("displayOrder")]
        public int DisplayOrder { get; set; }


        public override string ToString()
        {
            // Null flags format as empty text, giving output like hidden:  readOnly: with nothing
            // after the colons.
            return string.Format("value: '{0}'  label: '{1}'  hidden: {2}  readOnly: {3}  description: '{4}' "
                               , Value, Label, Hidden, ReadOnly, Description);
        }

    }
}
