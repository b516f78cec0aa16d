/*
 * Configures a history table that reads only history records whose type code appears in a fixed
 * list, using CRM aggregation and the logic inherited from ActPhysTableHistory. Unlike the
 * document and attachment tables, it sets no default history type.
 */
using Act.Framework.ComponentModel;
using Act.Framework.Database;
using Act.Framework.Histories;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;


namespace com.peltatec.inaport.db.act_7_8
{
    public class ActPhysTableCompanyHistory : ActPhysTableHistory
    {
       public ActPhysTableCompanyHistory(Act.Framework.ActFramework fw) : base(fw)
        {
            // these are all of the History types which are not Documents.
            // 110 = EmailArchive  111 = EmailAttachmentArchive 112 = DocumentArchive
            m_mgr = new ActManagerHistory(fw,
                    new int[]{ 0,  1,  2,  5,  6,  7,  8,  9, 
                               17, 24, 25, 26, 27, 32, 33, 34, 50, 64,
                               110, 111, 112 }, 
                    true, false,  AggregationType.CRM
                    );
        }
 
        public ActPhysTableCompanyHistory(Act.Framework.ActFramework fw, IPTableNode node, ConnectorBase con)
            : base(fw, node, con)
        {
            // This list ends at 64, so unlike the constructor above it leaves out types 110, 111
            // and 112.
            m_mgr = new ActManagerHistory(fw,
                    new int[]{ 0,  1,  2,  5,  6,  7,  8,  9, 
                               17, 24, 25, 26, 27, 32, 33, 34, 50, 64 },
                    true, false,  AggregationType.CRM
                    );
        }
    }  //*** End of ActPhysTableCompanyHistory object ***

}
