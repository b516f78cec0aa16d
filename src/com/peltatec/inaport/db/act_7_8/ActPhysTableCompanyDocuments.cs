/*
 * Configures a history table that reads only history records of type Document_From_eMerge, using
 * SQL aggregation and the reading and writing logic inherited from ActPhysTableHistory. Both
 * constructors build the same manager and set the same default history type; they differ only in
 * whether a table node and connector are passed to the base.
 */
using Act.Framework.ComponentModel;
using Act.Framework.Histories;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.act_7_8
{
    public class ActPhysTableCompanyDocuments : ActPhysTableHistory
    {
       public ActPhysTableCompanyDocuments(Act.Framework.ActFramework fw) : base(fw)
        {
            // this class gets only the SystemHistoryType.Document_From_eMerge history records

            m_mgr = new ActManagerHistory(fw,
                    new int[]{ (int)SystemHistoryType.Document_From_eMerge }, 
                    true, false,  AggregationType.SQL
                    );

            DefaultHistType =  new HistoryType(SystemHistoryType.Document_From_eMerge);
        }
 
        /// <summary>
        /// The type list and flags here must match the constructor above, or the two construction
        /// paths would read different records.
        /// </summary>
        public ActPhysTableCompanyDocuments(Act.Framework.ActFramework fw, IPTableNode node, ConnectorBase con)
            : base(fw, node, con)
        {
            // this class gets only the SystemHistoryType.Document_From_eMerge history records

            m_mgr = new ActManagerHistory(fw,
                     new int[] { (int)SystemHistoryType.Document_From_eMerge },
                      true, false, AggregationType.SQL
                    );

            DefaultHistType = new HistoryType(SystemHistoryType.Document_From_eMerge);
        }

    }  //*** End of ActPhysTableCompanyDocuments object ***

}
