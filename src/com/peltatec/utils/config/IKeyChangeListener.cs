/*
 * Declares a listener told the old and new key of a ConfigBaseKeyed object.
 */
namespace com.peltatec.utils.config
{
    public interface IKeyChangeListener
    {
        void keyChanged(string oldKey, string newKey, ConfigBaseKeyed obj);
    }
}
