using System;

namespace com.peltatec.IP_Hubspot
{
    /// <summary>
    /// A call refused by HubSpot; the message starts "Error code: " and the HTTP status name.
    /// </summary>
    public class HubspotException : Exception
    {
        public HubspotException(string message) : base(message)
        {
        }
    }
}
