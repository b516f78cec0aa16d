/*
 * Holds the error and error_description values from a failed authentication response body.
 */
using Newtonsoft.Json;

namespace com.peltatec.IP_Sfdc.Models
{
    public class AuthErrorResponse
    {
        [JsonProperty(PropertyName = "error_description")]
        public string ErrorDescription;

        [JsonProperty(PropertyName = "error")]
        public string Error;
    }
}
