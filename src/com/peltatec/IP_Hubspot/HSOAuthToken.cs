using System;

namespace com.peltatec.IP_Hubspot
{
    /// <summary>
    /// The OAuth state of a portal: the authorization code the app was given, and the access and
    /// refresh tokens Hubspot_Adapter gets for it (and renews when Expires has passed).
    /// </summary>
    public class HSOAuthToken
    {
        public string Code { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime Expires { get; set; }
    }
}
