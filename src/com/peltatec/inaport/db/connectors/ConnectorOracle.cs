using com.peltatec.inaport.db.oracle;
using System;
using System.Text;
using System.Data.Common;

using com.peltatec.utils;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.connectors
{
    /// <summary>
    /// Connector for Oracle databases.
    /// </summary>
    public class ConnectorOracle : ConnectorBase
    {
        private DDDatabase myDataDic;
        /// <summary>
        /// UseOracle has no stored value here and reads as false through getBoolValue. The getter's
        /// default of true applies only when the key is missing from the map.
        /// </summary>
        private ConnectorParam[] initParams = {								
                                                  new ConnectorParam(ConnectorParam.TYPE_BOOL, 
                                                      "UseTypeSafety", 
                                                      "Use Type Safety", "Use Type Safety"),				
                                                  new ConnectorParam(ConnectorParam.TYPE_BOOL, 
                                                      "UseOracle",
                                                      "Use Oracle connector", "Use Oracle connector")};

        public ConnectorOracle()
        {
            setKey("ORACLE");
            myDataDic = new DDDatabase();
            // Unlike ConnectorMSSQL, this puts each parameter with an explicit key. Both forms end
            // up keyed by progName.
            for (int i = 0; i < initParams.Length; i++)
                m_conParams.put(initParams[i].getKey(), initParams[i]);
        }


        public bool getUseTypeSafety()
        {
            ConnectorParam cp = (ConnectorParam)m_conParams.get("UseTypeSafety");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_BOOL, "UseTypeSafety",
                    "Use Type Safety", "Use Type Safety");
                // Unset type safety defaults to false.
                cp.setValue(false);
                m_conParams.put(cp.getKey(), cp);
            }
            return cp.getBoolValue();
        }

        public void setUseTypeSafety(bool useTypeSafety)
        {
            ConnectorParam cp = (ConnectorParam)m_conParams.get("UseTypeSafety");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_BOOL, "UseTypeSafety",
                    "Use Type Safety", "Use Type Safety");
                cp.setValue(false);
                m_conParams.put(cp.getKey(), cp);
            }
            cp.setValue(useTypeSafety);
        }

        public bool getUseOracle()
        {
            ConnectorParam cp = (ConnectorParam)m_conParams.get("UseOracle");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_BOOL, "UseOracle",
                    "Use Oracle connector", "Use Oracle connector");
                // When the key is missing, the connector defaults to the managed Oracle provider.
                cp.setValue(true);
                m_conParams.put(cp.getKey(), cp);
            }
            return cp.getBoolValue();
        }

        public void setUseOracle(bool useOracle)
        {
            ConnectorParam cp = (ConnectorParam)m_conParams.get("UseOracle");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_BOOL, "UseOracle",
                    "Use Oracle connector", "Use Oracle connector");
                cp.setValue(true);
                m_conParams.put(cp.getKey(), cp);
            }
            cp.setValue(useOracle);
        }

        public override object deepCopy()
        {
            return (ConnectorOracle)base.deepCopy();
        }

        /// <summary>
        /// Returns the name unchanged, with no quoting or bracketing, which overrides whatever the
        /// base class does.
        /// </summary>
        public override string FormatFieldNameForSQL(string fldName)
        {
            return fldName;
        }

        /// <summary>Get the distinct ID for this type of connector.</summary>
        public override int getID()
        {
            return 700;
        }

        /// <summary>Get a text description for this Connector. Not shown to the user.</summary>
        public override string getTypeDesc()
        {
            return "Oracle Database";
        }

        /// <summary>Get a text description for this Connector. Not shown to the user.</summary>
        public override string getTypeNotes()
        {
            return "Oracle Database";
        }

        /// <summary>Get the data source type identifier.
        /// Used by the screen to decide what types of editor controls etc. it needs to present.</summary>
        public override int getDSType()
        {
            return DSO_SERVER;
        }

        /// <summary>Return a predefined list for the data source.
        /// For example, for PathList the data source is a list of folders to search.
        /// Throws an MVException if no list exists for this connector.</summary>
        public override IntToStr[] getDSList()
        {
            throw new MVException(MVErrors.NOTIMPLEMENTED);
        }

        /// <summary>
        /// Get a text description to help the user understand what the Data Source is.
        /// For example, the data source for Access Connectors is a file. 
        /// The description would help the user understand that he needs to choose an
        /// appropriate database file.
        /// </summary>
        public override string getDSDesc()
        {
            return "Enter the name of Oracle Database.";
        }
        /// <summary>
        /// Get a text description to help the user understand what the Database field is for.
        /// </summary>
        public string getDBDesc()
        {
            // Not required for Oracle.
            return "";
        }

        /// <summary>
        /// Get a String containing the database connection parameters.
        /// </summary>
        public override string getDataConStr()
        {
            // This returns fairly minimal information without the database path because this must
            // be the same string as getServerSchemaConStr() because the other object will be used
            // for both

            string conStr;
            // The managed builder also carries the connection timeout; the
            // System.Data.OracleClient branch does not set one.
            if (getUseOracle())
            {
                Oracle.ManagedDataAccess.Client.OracleConnectionStringBuilder oraCSBld = new Oracle.ManagedDataAccess.Client.OracleConnectionStringBuilder();
                oraCSBld.DataSource = getBaseServerName();
                oraCSBld.UserID = getBaseLoginName();
                oraCSBld.Password = getBasePassword();
                oraCSBld.ConnectionTimeout = getConnectionTimeout();
                conStr = oraCSBld.ConnectionString;
            }
            else
            {
                System.Data.OracleClient.OracleConnectionStringBuilder oraCSBld = new System.Data.OracleClient.OracleConnectionStringBuilder();
                oraCSBld.DataSource = getBaseServerName();
                oraCSBld.UserID = getBaseLoginName();
                oraCSBld.Password = getBasePassword();
                conStr = oraCSBld.ConnectionString;
            }
            // Only the data source is logged, so the password in the connection string stays out
            // of the debug log.
            dlog.Debug("oracle.getDataConStr: returning connection string for data source: " + getBaseServerName());
            return conStr;
        }

        /// <summary> Gets the DbProviderFactory to be used by the connector</summary>
        public override DbProviderFactory getProviderFactory()
        {
            if (m_providerFactory == null)
            {
                // The invariant name here differs from the Oracle.ManagedDataAccess builder used
                // in getDataConStr, so the factory and the connection string come from different
                // Oracle providers.
                if (getUseOracle())
                {
                    m_providerFactory = DbProviderFactories.GetFactory("Oracle.DataAccess.Client");
                }
                else
                {
                    m_providerFactory = DbProviderFactories.GetFactory("System.Data.OracleClient");
                }
            }
            return m_providerFactory;
        }

        /// <summary>
        /// Get a String containing the server level database connection parameters.
        /// This is used when the engine is working with server based objects such as
        /// user lists, server info, or database name lists etc.
        /// </summary>
        public override string getServerSchemaConStr()
        {
            return this.getDataConStr();
        }

        /// <summary>
        /// Get a String containing the database connection parameters.
        /// </summary>
        public override string getDatabaseSchemaConStr()
        {
            // The physical layer will work out the connection parameters it needs to get
            // a list of tables 
            return this.getDataConStr();
        }
        /// <summary>
        /// Get the database definition.
        /// </summary>
        public override DDDatabase getDatabaseDef()
        {
            return this.myDataDic;
        }

        /// <summary>
        /// Get the Oracle Physical Database 
        /// </summary>
        public override PhysDB getPhysDB()
        {
            // The physical DB is created once and bound to this connector instance.
            if (m_physDB == null)
            {
                m_physDB = new OraclePhysDB(this);
            }
            return m_physDB;
        }

        /// <summary>
        /// Indicates whether or not the connecion includes system tables.
        /// </summary>
        public override bool includeSystemTables()
        {
            // No System Tables in oracle
            return false;
        }
        /// <summary>
        /// Indicates whether or not the connector is for an Oracle database.
        /// </summary>
        public override bool isOracleConnector()
        {
            return true;
        }

        /// <summary>
        /// Format a field for use in SQL depending upon its type.
        /// </summary>
        /// <param name="sb">Another SQL statement builder provided by the caller</param>
        /// <param name="fld2Format">the field to format</param>
        /// <param name="truncate">If true, then truncate the string to fit into the database field.</param>
        /// <returns>the builder to allow chaining</returns>
        public override StringBuilder formatFieldForSQL(StringBuilder sb, ITField fld2Format, bool truncate)
        {
            DBEnums.DataType dataType = fld2Format.getFieldSchema().getType();

            switch (dataType)
            {
                // for date stuff on Oracle, we mustn't put '' marks around the
                // value. And we need to format it suitably
                case DBEnums.DataType.DATE:
                case DBEnums.DataType.TIME:
                case DBEnums.DataType.DATETIME:
                case DBEnums.DataType.DATETIMEOFFSET:
                    object o = fld2Format.getVal();
                    // A null value becomes the SQL literal NULL, without quotes or to_date.
                    if (o == null) return sb.Append("NULL");

                    string tmpStr;

                    // Only DateTime values are accepted. Any other runtime type, such as a date
                    // held as a string, raises MVException 86500 naming the field.
                    if (o is DateTime)
                    {
                        DateTime tmpDate = (DateTime)o;
                        // need to convert to Oracle format via to_date
                        tmpStr = "to_date('" + tmpDate.ToString("yyyyMMdd HH:mm:ss") + "', 'yyyyMMdd HH:mm:ss')";
                    }
                    else
                    {
                        object[] moreInfo = { fld2Format.getFieldSchema().getProgFieldName() };
                        throw new MVException(MVErrors.FLDFORM_FLDNOTDATETYPE,
                                moreInfo);
                    }

                    // format to suit Oracle.
                    tmpStr = tmpStr.Replace("mm", "mi");
                    // The whole literal is rewritten, value included, but the value holds only
                    // digits, so only the mask changes. For example, "to_date('20240105 14:30:00',
                    // 'yyyyMMdd HH:mm:ss')" becomes "... 'yyyyMMdd HH24:mi:ss')".
                    tmpStr = tmpStr.Replace("HH", "HH24");

                    // append to stream
                    sb.Append(tmpStr);
                    break;
                default:
                    // fall through to base class method
                    base.formatFieldForSQL(sb, fld2Format, truncate);
                    break;

            }
            return sb;
        }

    }
}
