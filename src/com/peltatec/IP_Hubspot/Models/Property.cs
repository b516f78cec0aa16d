namespace com.peltatec.IP_Hubspot.Models
{
    /// <summary>
    /// from Hubspot API, this is a list of values for a given field (property)
    /// </summary>
    public class Property
    {
        /// <summary>
        /// Value stays a string whatever the field's type, so callers parse it themselves.
        /// </summary>
        public string Value { get; set; }
        public long Timestamp { get; set; }
        public string Source { get; set; }
        public string SourceId { get; set; }
        /// <summary>
        /// Version history of this field; null when the JSON omits it.
        /// </summary>
        public PropertyVersion[] Version { get; set; }
    }
}
