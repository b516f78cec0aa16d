/*
 * A query record in which the attributes object binds by name and every other JSON property lands
 * in fields as a string value.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace com.peltatec.IP_Sfdc.Models
{
    public class QueryRecord
    {
        public QueryRecordAttributes attributes { get; set; }
        [JsonExtensionData]
        public Dictionary<string, string> fields { get; set; }
    }

    public class QueryRecordAttributes
    {
        public string type { get; set; }
        public string url { get; set; }
    }
}
