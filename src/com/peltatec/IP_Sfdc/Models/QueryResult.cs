/*
 * Pairs the field schemas of a queried object with the records returned.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace com.peltatec.IP_Sfdc.Models
{
    public class QueryResult
    {
        public List<SfdcFieldMetadata> FieldSchemas { get; set; }

        public List<QueryRecord> Records { get; set; }
    }
}
