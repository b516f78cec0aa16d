/*
 * Generic page of query results: the total count, the records deserialized as T, and the paging
 * fields Done and NextRecordsUrl as the API returns them.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace com.peltatec.IP_Sfdc.Models
{
    public class IPQueryResult<T>
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "nextRecordsUrl")]
        public string NextRecordsUrl { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "totalSize")]
        public int TotalSize { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "done")]
        public bool Done { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "records")]
        public List<T> Records { get; set; }
    }
}
