/*
 * Declares internal get and set access to a ConnectorBase, and a separate public contract for a
 * parameterless run.
 */
using com.peltatec.inaport.db.connectors;

namespace com.peltatec.inaport.ui
{
    internal interface IConEdBase
    {
        void setConnectorBase(ConnectorBase con);
        ConnectorBase getConnectorBase();
    }

    public interface IRunner
    {
        void run();
    }
}
