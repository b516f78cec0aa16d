/*
 * Generic holder for a global describe response: the encoding, the maximum batch size and the
 * object list, with each element deserialized as T.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace com.peltatec.IP_Sfdc.Models
{
    public class DescribeGlobalResult<T>
    {
        [JsonProperty(PropertyName = "encoding")]
        public string Encoding { get; set; }

        [JsonProperty(PropertyName = "maxBatchSize")]
        public int MaxBatchSize { get; set; }

        [JsonProperty(PropertyName = "sobjects")]
        public List<T> SObjects { get; set; }
    }
}
