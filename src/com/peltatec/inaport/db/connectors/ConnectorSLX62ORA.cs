using System;
using System.Data.Common;
using System.Text;

using com.peltatec.inaport;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.datadict;

using com.peltatec.utils;
using Oracle.ManagedDataAccess.Client;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.connectors
{
    /// <summary>
    ///  Connector for SalesLogix 6.2 on Oracle.
    /// </summary>
    public class ConnectorSLX62ORA : ConnectorSLX62SQL
    {
        static private log4net.ILog dlog =
            log4net.LogManager.GetLogger("debug." + typeof(ConnectorSLX62ORA).FullName);

        protected string slxRWPassword = null;


        /// <summary>Constructor</summary>
        public ConnectorSLX62ORA()
            : base()
        {
            setKey("SLX62ORA");
        }

        public override object deepCopy()
        {
            return (ConnectorSLX62ORA)base.deepCopy();
        }

        /// <summary> Gets the DbProviderFactory to be used by the connector</summary>
        public override DbProviderFactory getProviderFactory()
        {
            if (m_providerFactory == null)
            {
                // The SQL Server provider choice inherited from the base is replaced here by an
                // Oracle factory.
                m_providerFactory = DbProviderFactories.GetFactory("Oracle.DataAccess.Client");
            }
            return m_providerFactory;
        }

        //
        //      Physical Layer support
        //  This represents the data that the physical connection will use

        public override string getDatabaseSchemaConStr()
        {
            // The physical layer will work out the connection parameters it needs to get
            // a list of tables from SalesLogix as Oracle


            OracleConnectionStringBuilder ocsb = new OracleConnectionStringBuilder();
            // Uses the physical server and login, not the base SalesLogix login, so the schema is
            // read straight from Oracle.
            ocsb.DataSource = getPhysServerName();
            ocsb.UserID = getPhysLoginName();
            ocsb.Password = getPhysPassword();
            string tempStr = ocsb.ConnectionString;

            if (dlog.IsDebugEnabled) dlog.Debug("getDatabaseSchemaConStr: data source " + getPhysServerName());
            return tempStr;

        }

        /// <summary>Get the distinct ID for this type of connector.</summary>
        public override int getID()
        {
            return 203;
        }
        /// <summary>
        /// Get a text description to help the user understand what the Server field is for.
        /// </summary>
        public override string getBaseServerHint()
        {
            return "Name of the physical server holding the SLX Server.";
        }
        /// <summary>
        /// Get a text description to help the user understand what the Database field is for.
        /// </summary>
        public override string getBaseDatabaseHint()
        {
            // Not required for SalesLogix on Ora
            return "";
        }
        /// <summary>
        /// Get a text description to help the user understand what the login is used for
        /// Normally will be the 'admin' user.
        /// </summary>
        public override string getBaseLoginHint()
        {
            return "SalesLogix login - normally 'admin'";
        }
        /// <summary>
        /// Get a text description to help the user understand what the login is used for
        /// </summary>
        public override string getBasePwdHint()
        {
            // Not required for SalesLogix on ORA
            return "";
        }

        /// <summary>Get a text description for this Connector. Not shown to the user.</summary>
        public override string getTypeDesc()
        {
            return "SLX 6.2 on Oracle";
        }

        /// <summary>Get a text description for this Connector. Not shown to the user.</summary>
        public override string getTypeNotes()
        {
            return "Notes for SalesLogix 6.2 on Oracle";
        }

        /// <summary>Get the data source type identifier.
        /// Used by the screen to decide what types of editor controls etc. it needs to present.</summary>
        public override int getDSType()
        {
            return 180;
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
        /// It will be a SalesLogix server.
        /// </summary>
        public override String getDSDesc()
        {
            return "Enter name of the SalesLogix 6.x server";
        }

        /// <summary>
        /// Some CRM systems may be registered at the physical, others at the logical level.
        /// So we register at the most physical level.
        /// </summary>
        public override String getLicenseStr()
        {
            // Licensing is tied to the server name, so changing the server changes the licence
            // string.
            return getBaseServerName();
        }
        /// <summary>
        /// Indicates whether or not the driver is for an Oracle connector
        /// </summary>
        public override bool isOracleConnector()
        {
            return true;
        }
        /// <summary>
        /// Need to override this to use Oracle date/time formats
        /// when the connection is SLX on Oracle
        /// </summary>
        public override StringBuilder formatFieldForSQL(StringBuilder sb, ITField fld2Format, bool truncate)
        {
            DBEnums.DataType dataType = fld2Format.getFieldSchema().getType();

            switch (dataType)
            {
                // for date stuff on SLX, we need to use the Oracle-format strings
                case DBEnums.DataType.DATE:
                case DBEnums.DataType.TIME:				    // fall-through
                case DBEnums.DataType.DATETIME:			    // fall-through
                case DBEnums.DataType.DATETIMEOFFSET:		    // fall-through
                    object o = fld2Format.getVal();
                    if (o == null)
                        return sb.Append("NULL");

                    string tmpStr;

                    if (o is DateTime)
                    {
                        DateTime tmpDate = (DateTime)o;
                        // Like ConnectorSLX6ORA and ConnectorOracle, this writes a to_date
                        // wrapper with the quoted value and its format mask.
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
                    // Only the format mask holds letters, so the Replace calls change only the mask.
                    tmpStr = tmpStr.Replace("HH", "HH24");
                    sb.Append(tmpStr);
                    break;
                default:
                    base.formatFieldForSQL(sb, fld2Format, truncate);
                    break;

            }
            return sb;
        }
    }
}
