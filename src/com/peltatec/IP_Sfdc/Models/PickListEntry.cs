/*
 * Flattens one picklist value from a field describe into label, value, active and default flags
 * under lowercase property names.
 */
using NetCoreForce.Client.Models;

namespace com.peltatec.IP_Sfdc.Models
{
    public class PickListEntry
    {
        public PickListEntry(PickListValue pv)
        {
            label = pv.Label;
            value = pv.Value;
            isActive = pv.Active;
            isDefaultValue = pv.DefaultValue;
        }
        public string label { get; set; }
        public string value { get; set; }
        public bool isActive { get; set; }
        public bool isDefaultValue { get; set; }
    }
}
