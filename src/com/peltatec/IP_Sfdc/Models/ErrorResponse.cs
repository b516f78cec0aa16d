/*
 * One error entry from an API response, with its message and code.
 */
using Newtonsoft.Json;

namespace com.peltatec.IP_Sfdc.Models
{
    public class ErrorResponse
    {
        [JsonProperty(PropertyName = "message")]
        public string Message;
        [JsonProperty(PropertyName = "errorCode")]
        public string ErrorCode;
    }
}
