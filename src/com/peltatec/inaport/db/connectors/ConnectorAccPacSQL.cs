/*
 * Connects to Sage CRM data on Microsoft SQL Server by extending the SQL Server connector. The
 * constructor adds four CRM parameters to the shared parameter map: default user, CRM home
 * directory, default territory and the MAS sync flag. It then sets the key and builds a CRM data
 * dictionary. The accessors read and write these parameters, and most of them recreate a parameter
 * that is missing from the map, so they still work when the map lacks an entry. Physical database
 * access goes through one lazily created AccPacPhysDB, which also answers license and connection
 * test calls.
 */
using System;
using System.Data.OleDb;
using log4net;
using System.Security.Cryptography.X509Certificates;
using System.Data.OracleClient;
using System.Data.Common;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.accpac;
using com.peltatec.utils;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.db.connectors
{
    /// <summary>
    /// ConnectorAccPacSQL
    /// Connects to Sage CRM running on Microsoft SQL server
    /// </summary>
    public class ConnectorAccPacSQL : ConnectorMSSQL
    {
        /// <summary>
        /// Built in the constructor with false. getDatabaseDef returns it unless a subclass
        /// overrides that method.
        /// </summary>
        private AccPacDDDatabase myDataDic;

        /// <summary>
        /// Init the AccPac specific params
        /// </summary>
        private ConnectorParam[] initParams = 
        {
            new ConnectorParam(ConnectorParam.TYPE_INT, "defAccPacUser",
                "Default ACCPAC User Name",
                "Default user name to use during an import."),
            new ConnectorParam(ConnectorParam.TYPE_STR, "CRMDir",
                "CRM Home Directory",
                "CRM Home Directory for storing attached documents"),
            new ConnectorParam(ConnectorParam.TYPE_STR, "defTerritoryID",
                "Default Territory ID",
                "Default territory ID for use in creating rows."),
                new ConnectorParam(ConnectorParam.TYPE_BOOL, "MASSync",
                "Trigger MAS Sync",
                "Trigger MAS Sync.")
        };

        #region Accessors

        public void setDefAccPacUser(int val)
        {
            ((ConnectorParam)m_conParams.get("defAccPacUser")).setValue(val);
        }

        public int getDefAccPacUser()
        {
            // Null or empty text falls back to user 1. Non-numeric text makes Convert.ToInt32
            // throw a FormatException.
            string sRtn = ((ConnectorParam)m_conParams.get("defAccPacUser")).getValue();
            if (null != sRtn && sRtn.Length > 0)
            {
                return System.Convert.ToInt32(sRtn);
            }
            return 1;
        }

        public void setCRMDir(string val)
        {
            // A missing parameter is created and registered before the value is stored. The other
            // setters below follow the same pattern.
            ConnectorParam cp = (ConnectorParam)m_conParams.get("CRMDir");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_STR,
                    "CRMDir",
                    "CRM Home Directory",
                    "CRM Home Directory for storing attached documents");
                m_conParams.put(cp);
            }
            cp.setValue(val);
        }

        public string getCRMDir()
        {
            ConnectorParam cp = (ConnectorParam)m_conParams.get("CRMDir");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_STR,
                    "CRMDir",
                    "CRM Home Directory",
                    "CRM Home Directory for storing attached documents");
                m_conParams.put(cp);
                // When the entry has just been created, the directory is reported as empty without
                // reading the new parameter.
                return "";
            }
            return cp.getValue();
        }

        /// <summary>
        /// Set the MASSync flag
        /// </summary>
        public void setMASSync(bool val)
        {
            ConnectorParam cp = (ConnectorParam)m_conParams.get("MASSync");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_BOOL,
                    "MASSync",
                    "Trigger MAS Sync",
                    "Trigger MAS Sync.");
                m_conParams.put(cp);
            }
            cp.setValue(val);
        }

        /// <summary>
        /// Get value of MASSync flag
        /// </summary>
        public bool getMASSync()
        {
            ConnectorParam cp = (ConnectorParam)m_conParams.get("MASSync");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_BOOL,
                    "MASSync",
                    "Trigger MAS Sync",
                    "Trigger MAS Sync.");
                m_conParams.put(cp);
                // A missing flag is registered and treated as off.
                return false;
            }
            return cp.getBoolValue();
        }

        /// <summary>
        /// Set the territory
        /// </summary>
        /// <param name="val"></param>
        public void setDefTerritoryID(string val)
        {
            ConnectorParam cp = (ConnectorParam)m_conParams.get("defTerritoryID");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_STR,
                    "defTerritoryID",
                    "Default Territory ID",
                    "Default territory ID for use in creating rows.");
                m_conParams.put(cp);
            }
            cp.setValue(val);
        }

        public string getDefTerritoryID()
        {
            ConnectorParam cp = (ConnectorParam)m_conParams.get("defTerritoryID");
            // Unlike the other getters, a newly created entry does not return early; it falls
            // through to the value check below.
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_STR,
                    "defTerritoryID",
                    "Default Territory ID",
                    "Default territory ID for use in creating rows.");
                m_conParams.put(cp);
            }

            string s = cp.getValue();
            if (null != s && s.Length > 0)
            {
                return s;
            }
            else
            {
                // A null or empty territory yields this fixed string instead of an empty one.
                return "-2147483640";
            }
        }
        #endregion Accessors

        /// <summary>
        /// constructor
        /// </summary>
        public ConnectorAccPacSQL() : base()
        {
            // The one-argument put keys each entry by the parameter itself.
            for (int i = 0; i < initParams.Length; i++)
            {
                m_conParams.put(initParams[i]);
            }
            // Subclasses call this constructor first and then overwrite this key with their own.
            setKey("AccPacSQL");
            // false is passed here. The 7.2 connector builds its own second dictionary with true.
            myDataDic = new AccPacDDDatabase(false);
        }

        #region Info method

        public override int getID()
        {
            return 1200;
        }

        public override string getTypeDesc()
        {
            return "ACCPAC CRM on Microsoft SQL Server";
        }

        public override string getTypeNotes()
        {
            return "Sage CRM";
        }

        public override string getLicenseStr()
        {
            // Delegates to the physical database, which getPhysDB creates on first use.
            return getPhysDB().getLicenseStr();
        }

        public override TableFactory getTableFactory()
        {
            // A new factory is returned on each call, and none is cached.
            return new AccPacTableFactory();
        }

        public override PhysDB getPhysDB()
        {
            if (m_physDB == null)
            {
                // One AccPacPhysDB per connector is created on the first call and kept in
                // m_physDB.
                m_physDB = new AccPacPhysDB(this);
            }
            return m_physDB;
        }

        public override DDDatabase getDatabaseDef()
        {
            return myDataDic;
        }

        public override string getBaseServerHint()
        {
            return "This is the name of the SQL Server holding the Sage CRM Database";
        }

        public override string getBaseDatabaseHint()
        {
            return "This is the database holding the Sage CRM Data";
        }

        public override string getBaseLoginHint()
        {
            return "This is a SQL Server login account that has access to the Sage CRM database and tables";
        }

        public override string getBasePwdHint()
        {
            return "This is the password for this user";
        }

        public override bool supportsGetUserInfo()
        {
            return true;
        }

        public override bool supportsUseDataReader()
        {
            return true;
        }

        /// <summary>
        /// SDK source test
        /// </summary>
        /// <returns></returns>
        public override bool testConnector()
        {
            // Connection testing is delegated to the PhysDB that getPhysDB creates.
            return this.getPhysDB().testConnection();
        }

        public override DbProviderFactory getProviderFactory()
        {
            if (m_providerFactory == null)
            {
                // The factory is cached after the first lookup by invariant name. GetFactory fails
                // if that provider is not registered.
                m_providerFactory = DbProviderFactories.GetFactory("System.Data.SqlClient");
            }
            return m_providerFactory;
        }
        
        #endregion Info method
    }
}
