/*
 * Converts a string-valued record into JToken values, so that marked fields serialize as JSON null
 * instead of text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace com.peltatec.IP_Sfdc.Models
{
    public class SfdcRecordSerializer
    {
        public SfdcRecordSerializer()
        {
            fields = new Dictionary<string, JToken>();
        }

        public SfdcRecordSerializer(SfdcRecord rec)
        {
            fields = new Dictionary<string, JToken>();

            foreach (KeyValuePair<string, string> kvp in rec.fields)
            {
                // The texts null and NULL_VALUE, in any letter case, become a null token, so
                // "Null" is sent as null; a null string value throws NullReferenceException here.
                if (kvp.Value.Equals("null", StringComparison.InvariantCultureIgnoreCase) || 
                    kvp.Value.Equals("NULL_VALUE", StringComparison.InvariantCultureIgnoreCase))
                {
                    fields.Add(kvp.Key, null);
                }
                else
                { 
                    fields.Add(kvp.Key, kvp.Value);
                }
            }
        }

        [JsonExtensionData]
        public Dictionary<string, JToken> fields { get; set; }
    }
}
