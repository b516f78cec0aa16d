/*
 * A record as a field-to-string map; each entry serializes as a top-level JSON property.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace com.peltatec.IP_Sfdc.Models
{
    public class SfdcRecord
    {
        public SfdcRecord()
        {
            fields = new Dictionary<string, string>();
        }

        [JsonExtensionData]
        public Dictionary<string, string> fields { get; set; }
    }
}
