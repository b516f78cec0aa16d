/*
 * Declares a database that fills caller-supplied id lists per table and provides a pick list
 * manager.
 */
using System.Collections;

namespace com.peltatec.inaport.db.saleslogix
{
    public interface ISLXPhysDB
    {
        void buildIdList(ArrayList idList, string tableName, int count);
        PickListManager getPickListManager();
    }
}
