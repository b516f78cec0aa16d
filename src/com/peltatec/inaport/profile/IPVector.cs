using com.peltatec.utils.config;
namespace com.peltatec.inaport.profile
{
    /// <summary>
    /// Peltatec specific ConfigVector subclass.
    /// </summary>
    public class IPVector : ConfigVector
    {
        public IPVector()
        {
        }
    }
}
