/*
 * Deserializes a record, keeping unmatched JSON properties as raw tokens, then
 * ConvertToQueryRecord flattens those tokens into strings for a QueryRecord.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace com.peltatec.IP_Sfdc.Models
{
    /// <summary>
    /// Reads records with raw JToken values, then flattens them into string maps.
    /// </summary>
    public class QueryRecordSerializer
    {
        public QueryRecordAttributes attributes { get; set; }
        /// <summary>
        /// Newtonsoft gathers every JSON property other than attributes into this dictionary.
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, JToken> fields { get; set; }
        public QueryRecord ConvertToQueryRecord()
        {
            // Objects and arrays become compact JSON text, while scalars convert through
            // ToObject<string>, so a JSON null becomes null.
            return new QueryRecord
            {
                attributes = this.attributes,
                fields = this.fields.ToDictionary(item => item.Key, pair => pair.Value is JContainer ? pair.Value.ToString(Formatting.None) : pair.Value.ToObject<string>())
            };
        }
    }
}
