/*
 * Body for a token refresh: only refresh_token is set per call, while client_id and grant_type
 * come preset as fields.
 */
using Newtonsoft.Json;

namespace com.peltatec.IP_Hubspot.Models
{
    public class OAuthRefreshRequest
    {
        public string refresh_token { get; set; }
        public string client_id = "YOUR_HUBSPOT_CLIENT_ID";
        public string grant_type = "refresh_token";
    }
}
