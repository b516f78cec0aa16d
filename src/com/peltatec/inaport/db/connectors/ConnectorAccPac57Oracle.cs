/*
 * Adapts the Sage CRM connector to an Oracle back end. The constructor runs the SQL Server based
 * parent setup first, then replaces the key and adds a providerName parameter that defaults to
 * OraOLEDB.Oracle. The data connection string and both schema connection strings come from one
 * OracleConnectionStringBuilder call that uses the base server, login and password. The provider
 * factory is switched to System.Data.OracleClient. Date and time fields are written as Oracle
 * to_date calls, and every other field type goes to the inherited formatter.
 */
using System;
using System.Data.OleDb;
using System.Data.OracleClient;
using log4net;
using System.Security.Cryptography.X509Certificates;
using System.Data.Common;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.accpac;
using com.peltatec.utils;
using com.peltatec.utils.config;
using com.peltatec.inaport.profile;


namespace com.peltatec.inaport.db.connectors
{
    /// <summary>
    /// Summary description for AccPac Sage CRM 5.7+ for Oracle
    /// </summary>
    public class ConnectorAccPac57Oracle : ConnectorAccPacSQL
    {
        #region Init
        /// <summary>
        /// Init the AccPac specific params
        /// </summary>
            private ConnectorParam[] initParams = 
        {
            new ConnectorParam(ConnectorParam.TYPE_STR, "providerName",
                "Provider Name",
                "Provider Name (e.g. MSDAORA, OraOLEDB.Oracle)"),
		};


        public ConnectorAccPac57Oracle() : base()
        {
            // Runs after the parent constructor, so this key replaces the one the parent set.
            setKey("AccPac57Oracle");
            for (int i = 0; i < initParams.Length; i++)
            {
                // Each entry is keyed by its own key, next to the entries the parent constructor
                // registered.
                m_conParams.put(initParams[i].getKey(), initParams[i]);
            }
            // Must come after the loop: setProviderName casts the looked-up entry and calls it
            // directly, so the entry has to exist first.
            setProviderName("OraOLEDB.Oracle");
        }

        /// <summary>
        /// Overrides the parent's answers: this connector reports Oracle and not SQL Server based,
        /// although it inherits from the SQL Server connector.
        /// </summary>
        public override bool isOracleConnector()
        {
            return true;
        }

        public override bool isConSQLServerBased()
        {
            return false;
        }
        #endregion Init

        #region Accessors
        public string getProviderName()
        {
            // Relies on the constructor having registered providerName; a missing entry would
            // leave cp null.
            ConnectorParam cp = (ConnectorParam)m_conParams.get("providerName");
            return cp.getValue();
        }

        public void setProviderName(string provName)
        {
            ((ConnectorParam)m_conParams.get("providerName")).setValue(provName);
        }
        #endregion Accessors

        #region Connection lifecycle methds
        public override string getDataConStr()
        {
            // Only the data source (the base server name), the user and the password are set, and
            // integrated security is off.
            string sqlCS = new OracleConnectionStringBuilder()
            {
                DataSource = getBaseServerName(),
                IntegratedSecurity = false,
                UserID = getBaseLoginName(),
                Password = getBasePassword(),
            }.ConnectionString;
            dlog.Debug("getDataConStr: returning connection string for data source: " + getBaseServerName());
            return sqlCS;
        }

        public override DbProviderFactory getProviderFactory()
        {
            // Created once and cached in the shared field, so later calls skip the lookup; this
            // replaces the SqlClient factory the parent would return.
            if (m_providerFactory == null)
            {
                m_providerFactory = DbProviderFactories.GetFactory("System.Data.OracleClient");
            }
            return m_providerFactory;
        }

        public override string getServerSchemaConStr()
        {
            // Server and database schema reads reuse the data connection string.
            return getDataConStr();
        }

        public override string getDatabaseSchemaConStr()
        {
            return getDataConStr();
        }

        #endregion Connection lifecycle methds

        #region Info method
        public override int getID()
        {
            return 1250;
        }

        public override string getTypeDesc()
        {
            return "Sage CRM 5.7+ on Oracle 9i, 10g";
        }

        public override string getTypeNotes()
        {
            return "Sage CRM 5.7+";
        }

        public override PhysDB getPhysDB()
        {
            // One AccPacPhysDB bound to this connector is created on first call and then reused.
            if (m_physDB == null)
            {
                m_physDB = new AccPacPhysDB(this);
            }

            return m_physDB;
        }

        public override string getLicenseStr()
        {
            // Unlike the parent, which asks its PhysDB, this connector uses just the server name
            // as the license string.
            return getBaseServerName();
        }

        /// <summary>
        /// Note - This is not an exact science.  Available data types change from
        /// version to version and this method will probably fail sometimes.  But as
        /// a guideline it works most of the time.
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="fld2Format"></param>
        /// <param name="truncate"></param>
        /// <returns></returns>
        public override System.Text.StringBuilder formatFieldForSQL(System.Text.StringBuilder sb,
            ITField fld2Format,
            bool truncate)
        {
            string sBuff;

            // Date-like types are handled here, and all other types fall to the default branch.
            DBEnums.DataType adoFieldType = fld2Format.getFieldSchema().getType();
            switch (adoFieldType)
            {
                case DBEnums.DataType.DATE:
                case DBEnums.DataType.DBTIMESTAMP:
                case DBEnums.DataType.DATETIME:
                case DBEnums.DataType.TIME:
                    {
                        object obuff = fld2Format.getVal();
                        // A null value is written as the bare SQL keyword NULL and returns at
                        // once.
                        if (null == obuff)
                        {
                            return sb.Append("NULL");
                        }

                        if (obuff is DateTime)
                        {
                            DateTime inaDate = (DateTime)obuff;
                            // Example: 5 Mar 2024 14:07:09 first becomes to_date('20240305
                            // 14:07:09', 'yyyyMMdd HH:mm:ss').
                            sBuff = "to_date('" + inaDate.ToString("yyyyMMdd HH:mm:ss") 
                                + "', 'yyyyMMdd HH:mm:ss')";
                        }
                        else
                        {
                            // Any non-null value that is not a DateTime, including a string,
                            // throws with the field's program name.
                            throw new MVException(MVErrors.FLDFORM_FLDNOTDATETYPE,
                                fld2Format.getFieldSchema().getProgFieldName());
                        }
                        
                        // These two replaces turn the .NET mask into Oracle's, so mm becomes mi
                        // and HH becomes HH24, giving 'yyyyMMdd HH24:mi:ss'. Replace is
                        // case-sensitive, so the month MM stays unchanged, and the digit-only date
                        // text has no letters to alter.
                        sBuff = sBuff.Replace("mm", "mi");
                        sBuff = sBuff.Replace("HH", "HH24");
                        sb.Append(sBuff);
                    }
                    break;

                default:
                    // Other types use the inherited formatter, which appends to the same builder
                    // that is returned below.
                    base.formatFieldForSQL(sb, fld2Format, truncate);
                    break;
            }//switch

            return sb;

        }//method formatFieldForSQL

        #endregion Info method

    }
}
