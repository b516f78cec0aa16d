/*
 * Configures a history table that reads history records of every type code in one long list, using
 * SQL aggregation and the logic inherited from ActPhysTableHistory. Both constructors pass
 * identical lists and flags, and no default history type is set.
 */
using Act.Framework.ComponentModel;
using Act.Framework.Histories;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;


namespace com.peltatec.inaport.db.act_7_8
{
    public class ActPhysTableCompanyHistoryAll : ActPhysTableHistory
    {
       public ActPhysTableCompanyHistoryAll(Act.Framework.ActFramework fw) : base(fw)
        {
            // these are all of the possible History types
    
              m_mgr = new ActManagerHistory(fw,
                   new int[]{0,  1,  2,  5,  6,  7,  8,  9, 10, 11, 12, 13, 14, 15, 16,
                             17, 24, 25, 26, 27, 32, 33, 34, 50, 51, 52, 53, 54, 55, 56, 57, 58,
                             59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 101, 102, 103, 104,
                             110, 111, 112}, 
                    true, false,  AggregationType.SQL
                    );
        }

        public ActPhysTableCompanyHistoryAll(Act.Framework.ActFramework fw, IPTableNode node, ConnectorBase con)
            : base(fw, node, con)
        {
              // This list must stay identical to the one above; the two constructors differ only
              // in passing a table node and connector to the base.
              m_mgr = new ActManagerHistory(fw,
                   new int[]{0,  1,  2,  5,  6,  7,  8,  9, 10, 11, 12, 13, 14, 15, 16,
                             17, 24, 25, 26, 27, 32, 33, 34, 50, 51, 52, 53, 54, 55, 56, 57, 58,
                             59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 101, 102, 103, 104,
                             110, 111, 112},
                    true, false,  AggregationType.SQL
                    );
        }
    }  //*** End of ActPhysTableCompanyHistoryAll object ***

}
