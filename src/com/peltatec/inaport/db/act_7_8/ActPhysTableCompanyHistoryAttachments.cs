/*
 * Configures a history table that reads only AttachmentArchived history records, using SQL
 * aggregation, and uses the same type as its default history type. Its first manager flag is
 * false, whereas the document table passes true.
 */
using Act.Framework.ComponentModel;
using Act.Framework.Histories;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;


namespace com.peltatec.inaport.db.act_7_8
{
    public class ActPhysTableCompanyHistoryAttachments : ActPhysTableHistory
    {
       public ActPhysTableCompanyHistoryAttachments(Act.Framework.ActFramework fw) : base(fw)
        {
            // this class gets only the History types which are Attachments.
            // 101 = eMergeAttachment

            m_mgr = new ActManagerHistory(fw,
                    new int[]{ (int)SystemHistoryType.AttachmentArchived }, 
                    false, false,  AggregationType.SQL
                    );

            DefaultHistType =  new HistoryType(SystemHistoryType.AttachmentArchived);
        }
 
        /// <summary>
        /// Builds the same manager and default type as the constructor above, with the table node
        /// and connector passed on to the base.
        /// </summary>
        public ActPhysTableCompanyHistoryAttachments(Act.Framework.ActFramework fw, IPTableNode node, ConnectorBase con)
            : base(fw, node, con)
        {
            // this class gets only the History types which are Attachments.
            // 101 = eMergeAttachment

            m_mgr = new ActManagerHistory(fw,
                    new int[] { (int)SystemHistoryType.AttachmentArchived },
                    false, false,  AggregationType.SQL
                    );

            DefaultHistType = new HistoryType(SystemHistoryType.AttachmentArchived);
        }

    }  //*** End of ActPhysTableCompanyHistoryAttachments object ***

}
