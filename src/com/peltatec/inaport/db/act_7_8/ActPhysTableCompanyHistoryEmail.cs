using Act.Framework.ComponentModel;
using Act.Framework.Histories;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.db.act_7_8
{
    public class ActPhysTableCompanyHistoryEmail : ActPhysTableHistory
    {
       /// <summary>
       /// Reads type 16 plus the archived attachment and email types; new records default to
       /// EmailArchived.
       /// </summary>
       public ActPhysTableCompanyHistoryEmail(Act.Framework.ActFramework fw) : base(fw)
        {
            // these are the history types which are Emails and associated with the company

            // 16 - regular emails
            // 101 = eMergeAttachment
            // 102 = eMergeEmail

            m_mgr = new ActManagerHistory(fw,
                    new int[]{ 16, (int)SystemHistoryType.AttachmentArchived,
                                   (int)SystemHistoryType.EmailArchived },
                    false, false,  AggregationType.CRM
                    );
            DefaultHistType = new HistoryType(SystemHistoryType.EmailArchived);
        }
 
        public ActPhysTableCompanyHistoryEmail(Act.Framework.ActFramework fw, IPTableNode node, ConnectorBase con)
            : base(fw, node, con)
        {
            // these are the history types which are Emails and associated with the company

            // 16 - regular emails
            // 101 = eMergeAttachment
            // 102 = eMergeEmail

            m_mgr = new ActManagerHistory(fw,
                    new int[]{ 16, (int)SystemHistoryType.AttachmentArchived,
                                   (int)SystemHistoryType.EmailArchived },
                    false, false,  AggregationType.CRM
                    );
            DefaultHistType = new HistoryType(SystemHistoryType.EmailArchived);
        }

    }  //*** End of ActPhysTableCompanyHistoryEmail object ***

}
