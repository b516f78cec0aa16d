/*
 * Sage CRM 7.2 connector on SQL Server. It inherits everything from the SQL Server CRM connector
 * except its key, its ID and its data dictionary. That dictionary is a second AccPacDDDatabase
 * built with true, and getDatabaseDef returns it in place of the parent's.
 */
using com.peltatec.inaport.db.accpac;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;
using com.peltatec.utils.config;


namespace com.peltatec.inaport.db.connectors
{
    /// <summary>
    /// ConnectorSCRM_72_SQL
    /// </summary>
    public class ConnectorSCRM_72_SQL : ConnectorAccPacSQL
    {

        private AccPacDDDatabase m_DataDic;

        public ConnectorSCRM_72_SQL() : base()
        {
            setKey("SCRM_72_SQL");            
            m_DataDic = new AccPacDDDatabase(true);
        }

        public override int getID()
        {
            return 1206;
        }

        public override DDDatabase getDatabaseDef()
        {
            return m_DataDic;
        }

    }
}
