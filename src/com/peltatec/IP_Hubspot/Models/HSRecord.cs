/*
 * Holds a record's keys in Fields, marked as JSON extension data with each value a Property, and
 * flattens them into a list of name/value pairs.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace com.peltatec.IP_Hubspot.Models
{

    /// <summary>
    /// This class is used for generically consuming inbound HubSpot records.
    /// </summary>
    public class HSRecord
    {

        [JsonExtensionData]
        public Dictionary<string, Property> Fields { get; set; }

        public HSRecord()
        {
            Fields = new Dictionary<string, Property>();
        }

        internal List<PropertyVal> GetPropertyVals()
        {
            List<PropertyVal> lstProps = new List<PropertyVal>();

            foreach (KeyValuePair<string, Property> kvp in Fields)
            {
                // Skips the vid key, and keeps only each property's current Value, dropping its
                // timestamp, source and versions.
                if (kvp.Key != "vid")
                {
                    lstProps.Add(new PropertyVal() { Property = kvp.Key, Value = kvp.Value.Value });
                }
            }

            return lstProps;
        }
    }
}
