using System.Data.Common;
using System.Data.SqlClient;
using com.peltatec.utils.config;
using com.peltatec.inaport.exceptions;
using com.peltatec.utils;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.sfdc;


namespace com.peltatec.inaport.db.connectors
{
    /// <summary>
    /// SQL Server based connector using the Salesforce physical database layer.
    /// </summary>
    public class ConnectorSFDC_sql : ConnectorMSSQL
    {


        /// <summary>
        /// All MSSQL parameters, connection strings and the provider are inherited; only the
        /// physical DB differs.
        /// </summary>
        public ConnectorSFDC_sql()
            : base()
        {

        }


        public override bool supportsGetUserInfo()
        {
            return true;
        }

        /// <summary>
        /// Get the physical database object
        /// </summary>
        public override PhysDB getPhysDB()
        {
            if (m_physDB == null)
            {
                // Created once and cached in m_physDB.
                m_physDB = new SFDCPhysDB(this);
            }
            return m_physDB;
        }


    }
}
