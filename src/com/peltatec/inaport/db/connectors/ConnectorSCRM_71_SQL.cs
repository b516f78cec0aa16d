using com.peltatec.inaport.db.accpac;
using com.peltatec.inaport.db.datadict;

namespace com.peltatec.inaport.db.connectors
{
    /// <summary>
    /// ConnectorSCRM_71_SQL: Sage CRM 7.1 on Microsoft SQL Server. Ids come from the id generator
    /// (not from IDENTITY as in 7.2); phones and e-mails go through the 7.1 link tables.
    /// </summary>
    public class ConnectorSCRM_71_SQL : ConnectorAccPacSQL
    {
        private AccPacDDDatabase m_DataDic;

        public ConnectorSCRM_71_SQL() : base()
        {
            setKey("SCRM_71_SQL");
            m_DataDic = new AccPacDDDatabase(true);
        }

        public override int getID()
        {
            return 1205;
        }

        public override DDDatabase getDatabaseDef()
        {
            return m_DataDic;
        }
    }
}
