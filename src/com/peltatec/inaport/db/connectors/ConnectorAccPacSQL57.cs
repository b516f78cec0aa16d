/*
 * Variant of the SQL Server Sage CRM connector for version 5.7 and later. It runs the parent
 * constructor, replaces the key, and changes only the ID, description and notes. Its PhysDB
 * override creates the same AccPacPhysDB type as the parent, so the parameters, data dictionary
 * and connection handling are inherited unchanged.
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
    /// Summary description for AccPac Sage CRM 5.7+ on Microsoft SQL Server
    /// </summary>
    public class ConnectorAccPacSQL57 : ConnectorAccPacSQL
    {
        #region Init

        public ConnectorAccPacSQL57() : base()
        {
            setKey("AccPacSQL57");
        }

        #endregion Init
        #region Info method
        public override int getID()
        {
            return 1220;
        }

        public override string getTypeDesc()
        {
            return "Sage CRM 5.7+ on Microsoft SQL Server";
        }

        public override string getTypeNotes()
        {
            return "Sage CRM 5.7+";
        }

        public override PhysDB getPhysDB()
        {
            if (m_physDB == null)
            {
                m_physDB = new AccPacPhysDB(this);
            }
            return m_physDB;
        }


        #endregion Info method
    }
}
