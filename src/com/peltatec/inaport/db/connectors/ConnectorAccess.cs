/*
 * Connects to Microsoft Access database files through OLE DB. The file path is held as the base
 * server name. When the connection string is built, a stored version number selects the OLE DB
 * provider from a lookup table, and schema reads reuse that same string. If the version parameter
 * is missing, it is created on demand with the 2000/2003 setting. Date fields are written as #...#
 * literals, and all other fields use the inherited formatter.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using log4net;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.datadict;
using com.peltatec.utils;
using com.peltatec.utils.config;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.connectors
{
    public class ConnectorAccess : ConnectorBase
    {
        /// <summary>
        /// A plain dictionary, not a CRM one, returned by getDatabaseDef.
        /// </summary>
        private DDDatabase myDataDic = new DDDatabase();

        private ConnectorParam[] initParams = 
		{
            new ConnectorParam(ConnectorParam.TYPE_STR,
                        "accessVersion",
                        "Access Version",
                        "Which version of Access is being used")
		};

        /// <summary>
        /// Display list of the supported versions. It refers to constants declared below, which
        /// works because const values are fixed at compile time.
        /// </summary>
        public static readonly IntToStr[] ACCES_VERS = new IntToStr[]{
			new IntToStr(ACCESS_VER2000, "Access 2000, 2003"),
			new IntToStr(ACCESS_VER2007, "Access 2007") 
		};



        /// <summary>
        /// Define the Access version enum constants
        /// </summary>
        private const int ACCESS_VER2000 = 1;
        private const int ACCESS_VER2007 = 2;
        /// <summary>
        /// Maps each version constant to the provider name that goes into the connection string.
        /// </summary>
        private static readonly IntToStr[] ACCESS_PROVIDERS = new IntToStr[]{
            new IntToStr(ACCESS_VER2007, "Microsoft.ACE.OLEDB.12.0"),
            new IntToStr(ACCESS_VER2000, "Microsoft.Jet.OLEDB.4.0")
        };


        public ConnectorAccess()
            : base()
        {

            setKey("Access");

        }

        public int getAccessVer()
        {
            // When absent, the parameter is created, set to ACCESS_VER2000 and registered, so the
            // first read returns 1.
            ConnectorParam cp = (ConnectorParam)m_conParams.get("accessVersion");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_STR,
                    "accessVersion",
                    "Access Version",
                    "Which version of Access is being used");
                cp.setValue(ACCESS_VER2000);
                m_conParams.put(cp.getKey(), cp);
            }
            return cp.getIntValue();
        }

        public void setAccessVer(int ver)
        {
            // The setter also creates a missing entry, but gives it no default because the value
            // is set right away.
            ConnectorParam cp = (ConnectorParam)m_conParams.get("accessVersion");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_STR,
                    "accessVersion",
                    "Access Version",
                    "Which version of Access is being used");
                m_conParams.put(cp.getKey(), cp);
            }
            cp.setValue(ver);
        }

        public override object deepCopy()
        {
            // The base class makes the copy. The cast only checks that the copy is still a
            // ConnectorAccess and throws otherwise.
            return (ConnectorAccess)base.deepCopy();
        }

        public override bool supportsSQLUnicode()
        {
            return false;
        }

        public override bool supportsGetUserInfo()
        {
            return true;
        }

        public override int getID()
        {
            return 400;
        }

        public override string getTypeDesc()
        {
            return "Access databases";
        }

        public override string getTypeNotes()
        {
            return "IMPORTANT: When building an SQL statement Access uses the format '#dd/mm/yyyy#' for dates.  The surrounding '#' symbol is required.  Also note that Access uses the '*' symbol for wildcards when using the LIKE operator.";
        }

        public override int getDSType()
        {
            // File based: the data source is a file path, not a server.
            return DSO_FILE;
        }

        public override IntToStr[] getDSList()
        {
            // A file connector has no list of data sources, so this always throws.
            throw new MVException(MVErrors.NOTIMPLEMENTED);
        }

        public override string getDefaultFileExt()
        {
            return "mdb";
        }

        public override string getDefaultFileFilter()
        {
            return "Access databases (*.mdb;*.accdb)|*.mdb;*.accdb|All files (*.*)|*.*";
        }

        public override string getDSDesc()
        {
            return "Enter the full path to the Access database file containing the required data";
        }

        public string getDBDesc()
        {
            return "";
        }

        public override DbProviderFactory getProviderFactory()
        {
            if (m_providerFactory == null)
            {
                m_providerFactory = DbProviderFactories.GetFactory("System.Data.OleDb");
            }
            return m_providerFactory;
        }

        public override string getServerSchemaConStr()
        {
            return getDataConStr();
        }

        public override string getDatabaseSchemaConStr()
        {
            return getDataConStr();
        }

        public override string getDataConStr()
        {
            string svrStr = getBaseServerName();

            int ver = getAccessVer();
            // Example: version 2 finds Microsoft.ACE.OLEDB.12.0, giving
            // Provider=Microsoft.ACE.OLEDB.12.0;Data Source=<path>; while version 1 gives the Jet
            // 4.0 provider instead.
            string provStr = IntToStr.findStr(ver, ACCESS_PROVIDERS);

            string sBuff = "Provider=" + provStr + ";Data Source=" + svrStr + ";";
            return sBuff;
        }

        public override DDDatabase getDatabaseDef()
        {
            return myDataDic;
        }

        public override bool includeSystemTables()
        {
            return false;
        }

        public override bool readyToConnect()
        {
            // Ready as soon as a file path has been entered. The file is not checked for existence
            // here.
            if (!(getBaseServerName().Equals("")))
            {
                return true;
            }
            return false;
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

            object val;

            DBEnums.DataType adoFieldType = fld2Format.getFieldSchema().getType();
            // Checked first so the log text is not built when debug logging is off.
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("adoFieldType: " + adoFieldType);
            }
            switch (adoFieldType)
            {
                case DBEnums.DataType.DATE:
                case DBEnums.DataType.DATETIME:
                case DBEnums.DataType.TIME:
                case DBEnums.DataType.DBTIMESTAMP:
                    val = fld2Format.getVal();
                    // Access date literals must be wrapped in '#'. 5 Mar 2024 14:07:09 is written
                    // as #2024-03-05 14:07:09#.
                    if(val is DateTime)
                    {
                        DateTime oledtm = (DateTime)val;
                        sb.Append("#");
                        sb.Append(oledtm.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                        sb.Append("#");
                    }
                    else if(val is string)
                    {
                        // Empty text, or the marker NULL_VALUE in any letter case, becomes SQL
                        // NULL.
                        if(string.IsNullOrEmpty((string)val) 
                            || ((string)val).Equals("NULL_VALUE",StringComparison.OrdinalIgnoreCase))
                        {
                            sb.Append("NULL");
                        }
                        else
                        {
                            // Other text is wrapped in # without being parsed, so it must already
                            // be in a form Access accepts.
                            sb.Append("#");
                            sb.Append((string)val);
                            sb.Append("#");
                        }
                    }
                    else
                    {
                        // A null value, and any type that is neither DateTime nor string, reaches
                        // this branch and throws.
                        throw new DBRowException(MVErrors.FLDFORM_FLDNOTDATETYPE,
                            fld2Format.getFieldSchema().getProgFieldName());
                    
                    }
                
                            
                    break;
                default:
                    // Other types go to the inherited formatter, and its return value replaces sb.
                    sb = base.formatFieldForSQL(sb, fld2Format, truncate);
                    break;
            }//switch

            return sb;

        }//method formatFieldForSQL

        /// <summary>
        /// The logger name is the class's full name with a debug. prefix.
        /// </summary>
        private static readonly ILog dlog = LogManager.GetLogger("debug." + typeof(ConnectorAccess).FullName);

    }
}
