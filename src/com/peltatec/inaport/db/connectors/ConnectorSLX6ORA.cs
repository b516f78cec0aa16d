using System;
using System.Data.Common;
using System.Text;

using com.peltatec.inaport;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.datadict;

using com.peltatec.utils;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.connectors
{
    /// <summary>
    /// Connector for SalesLogix 6.1 on Oracle.
    /// </summary>
    public class ConnectorSLX6ORA : ConnectorSLX6SQL
    {
        static private log4net.ILog dlog =
            log4net.LogManager.GetLogger("debug." + typeof(ConnectorSLX6ORA).FullName);

        protected string slxRWPassword = null;


        /// <summary>Constructor</summary>
        public ConnectorSLX6ORA()
            : base()
        {
            setKey("SLX6ORA");
        }

        public override object deepCopy()
        {
            return (ConnectorSLX6ORA)base.deepCopy();
        }

        //
        //      Physical Layer support
        //  This represents the data that the physical connection will use

        public override string getDatabaseSchemaConStr()
        {
            // The physical layer will work out the connection parameters it needs to get
            // a list of tables from SalesLogix as Oracle
            System.Text.StringBuilder dbSchemaConStrBld = new System.Text.StringBuilder();

            // The provider name is inserted unquoted and joined by plain concatenation, so values
            // containing ';' change the parsed keywords.
            dbSchemaConStrBld.Append("Provider=" + getProviderName()
                + ";User Id=" + getPhysLoginName()
                + ";Password=" + getPhysPassword()
                + ";Data Source=" + getPhysServerName()
                );

            if (dlog.IsDebugEnabled) dlog.Debug("getDatabaseSchemaConStr: data source " + getPhysServerName());

            return dbSchemaConStrBld.ToString();

        }

        /// <summary>Get the distinct ID for this type of connector.</summary>
        public override int getID()
        {
            return 202;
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
            return "SLX 6.1 on Oracle";
        }

        /// <summary>Get a text description for this Connector. Not shown to the user.</summary>
        public override string getTypeNotes()
        {
            return "Notes for SalesLogix 6.1 on Oracle";
        }

        /// <summary>Get the data source type identifier.
        /// Used by the screen to decide what types of editor controls etc. it needs to present.</summary>
        public override int getDSType()
        {
            return 170;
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
            // The licence is keyed to the base server name.
            return getBaseServerName();
        }
        /// <summary>
        /// Indicates whether or not the driver is for an Oracle Connector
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
