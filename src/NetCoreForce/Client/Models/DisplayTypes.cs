/*
 * Defines four named display modes with fixed integer values from zero to three.
 */
namespace NetCoreForce.Client.Models {
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    
    
    public enum DisplayTypes {
        
        Page = 0,
        
        Popup = 1,
        
        Touch = 2,
        
        Mobile = 3,
    }
}
