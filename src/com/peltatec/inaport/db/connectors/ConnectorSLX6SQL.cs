using System;
using System.Data.Common;
using com.peltatec.utils;
using System.Xml;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.saleslogix;
using log4net;
using System.Text;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// ConnectorSLX6SQL provides SLX Professional v6.0 Microsoft SQL Server
	/// specific implementations of methods defined in ConnectorBase.
	/// This is the preferred method for accessing the SLX Professional v6.0
	/// database.
	/// </summary>
	public class ConnectorSLX6SQL : ConnectorSLXBase 
	{
		//define statics here
		protected String m_slxRWPassword;
		/// <summary>
		/// Prefix shared by every connection string that goes through the SalesLogix provider
		/// rather than straight to SQL Server.
		/// </summary>
		private const String SLX_PROVIDER = "Provider=SLXNetwork.1;";
		private const String SLX_EXTRAS1 = "Extended Properties=\"ADDRESS=";
		private const String SLX_EXTRAS2 = "Type=ODBC;PORT=1706;Log=ON\"";
		/// <summary>
		/// The logger name carries a "debug." prefix, so debug output can be switched on for this
		/// class alone without touching other loggers.
		/// </summary>
		private static ILog dlog = LogManager.GetLogger("debug."+typeof(ConnectorSLX6SQL).FullName);

		protected DDDatabase myDataDic;

		//Order of these parameters is important, it corresponds to the array
		//of labels defined in getParamLabels()
		private ConnectorParam[] initParams=
			{ 
				new ConnectorParam( ConnectorParam.TYPE_STR,"slxPortNumber","SLX Port Number",
									"The port that the SLX Server is listening on."),
			};


		/// <summary>
		/// Constructor
		/// </summary>
		public ConnectorSLX6SQL()
		{
			//initialize connector parameters
			for (int i=0;i<initParams.Length;i++)
			{
				// Keys already registered by the base constructor stay in place; only the port
				// parameter is added here.
				m_conParams.put (initParams[i].getKey(), initParams[i]);
			}


			// The key is set after the parameters are registered, so the connector's parameter set
			// is complete by the time it is named.
			setKey("SLX6SQL");

			// The data dictionary is built once per connector and getDatabaseDef always hands back
			// this same instance.
			myDataDic = new SLXDDDatabase();
		}

		/// <summary>
		/// deepCopy - make a copy of our object
		/// </summary>
		/// <returns>a copy of our object</returns>
		public override Object deepCopy()
		{
			// copy in our base class' bits
			ConnectorSLX6SQL version = (ConnectorSLX6SQL) base.deepCopy();
			return version;
		}// deepCopy

		/// <summary>
		/// Set method for the 'slxPortNumber' parameter
		/// </summary>
		/// <param name="val">val</param>
		public void setSLXPortNumber(String val)
		{
			ConnectorParam cp = (ConnectorParam) m_conParams.get("slxPortNumber");
			
			// A connector loaded from saved settings may lack this parameter, so it is created on
			// first use instead of failing.
			if(cp == null )
			{
				cp = new ConnectorParam( ConnectorParam.TYPE_STR,"slxPortNumber","SLX Port Number",
					"The port that the SLX Server is listening on.");
				m_conParams.put(cp.getKey(), cp);
			}

			cp.setValue(val);
		}// setSLXPortNumber

		/// <summary>
		/// Get method for the 'slxPortNumber' parameter
		/// </summary>
		/// <returns>the SLX Port Number as a String</returns>
		public String getSLXPortNumber()
		{
			ConnectorParam cp = (ConnectorParam) m_conParams.get("slxPortNumber");

			// A missing parameter is created with 1706 and stored, so later calls find the same
			// value. An empty stored value is returned as it is; the connection string builders
			// replace it with 1706.
			if(cp == null)
			{
				cp = new ConnectorParam( ConnectorParam.TYPE_STR,"slxPortNumber","SLX Port Number",
					"The port that the SLX Server is listening on.");
				cp.setValue("1706");
				m_conParams.put(cp.getKey(), cp);
				return "1706";
			}

			return cp.getValue();
		}// getSLXPortNumber

		public override System.Xml.XmlElement save(XmlDocument doc, String objName)
		{
			return base.save(doc,objName);
		}

		/// <summary>
		/// load - load our object from XML
		/// </summary>
		/// <param name="root">root is the root node we are to read from.</param>
		/// <returns>a newly created object with our loaded data</returns>
		public override Object load(XmlNode root)
		{
			return load(this, root);
		}

		/// <summary>
		/// load - load our object
		/// </summary>
		/// <param name="cb">connector we are to fill</param>
		/// <param name="root">root is the root node we are to read from.</param>
		/// <returns>a newly created object with our loaded data</returns>
		public Object load(ConnectorSLX6SQL cb, XmlNode root)
		{
			// load from our base class
			return(base.load(cb, root));
		}// load

		/// <summary>
		/// getAliasServerSchemaConStr - returns a connection string we can use to get information from our database.
		/// </summary>
		public virtual String getAliasServerSchemaConStr()
		{
			StringBuilder sb = new StringBuilder();
			String slxPortNumber = getSLXPortNumber();

			// setSLXPortNumber saves the value in Connector base class.  Do a null check
			if(slxPortNumber == null || slxPortNumber.Equals("") )
			{
				slxPortNumber = "1706";
				setSLXPortNumber(slxPortNumber);
			}

			if(dlog.IsDebugEnabled)
			{
				// This string holds no password, so it is logged in full.
				dlog.Debug( "getAliasServerSchemaConStr:"+SLX_PROVIDER + "Data Source=NO_ALIAS;"
					+ "Extended Properties=\"SLX Server=" + getBaseServerName() + ";ADDRESS="+"localhost;"+"PORT=" + slxPortNumber + ";Type=ODBC\"");
			}

			// NO_ALIAS with no login gives a schema-only connection for looking up server
			// information, not for reading data.
			sb.Append(SLX_PROVIDER +
				"Data Source=NO_ALIAS;" +
				"Extended Properties=\"SLX Server=" + getBaseServerName() + ";ADDRESS="+"localhost;"+"PORT=" + slxPortNumber + ";Type=ODBC\"");
			return sb.ToString();
		}

		public override String getDataConStr()
		{
			String slxPortNumber = getSLXPortNumber();
			String conStr;

			// setSLXPortNumber saves the value in Connector base class.  Do a null check
			if(slxPortNumber == null || slxPortNumber.Equals("") )
			{
				slxPortNumber = "1706";
				setSLXPortNumber(slxPortNumber);
			}

			if(dlog.IsDebugEnabled)
			{
				dlog.Debug ( "getDataConStr: entry" );
			}

			// The read/write password is fetched from the physical database only once and then
			// kept for later calls. Setting it to null forces a fresh fetch.
			if (m_slxRWPassword == null)
				m_slxRWPassword = ((SLXPhysDB)getPhysDB()).getRWPassword ();

			// Unlike the other strings in this class, this one wraps the extended properties in
			// quotes because it carries RWPass and Log=ON.
			conStr = "Provider=SLXNetwork.1;"+
				     "User Id=" + getBaseLoginName() +
				     ";Password=" + getBasePassword() +
				     ";Data Source= " + getBaseDatabaseName() +
				     ";" + "Extended Properties=\"SLX Server=" + getBaseServerName() + ";ADDRESS="+"localhost;"+
				     "RWPass="+m_slxRWPassword+";"+
				     "Type=ODBC;PORT=" + slxPortNumber + ";Log=ON\"";

			if (dlog.IsDebugEnabled)
			{
				// Both passwords are masked by matching their exact text in the string. An empty
				// password still matches, because the surrounding delimiters are part of the
				// search text.
				dlog.Debug ( "getDataConStr: dataConStr = " + conStr
					.Replace(";Password=" + getBasePassword() + ";", ";Password= ******;")
					.Replace("RWPass=" + m_slxRWPassword + ";", "RWPass= ******;") );
			}
			return conStr;
		}

		public virtual String getRWPasswordConStr()
		{
			String slxPortNumber = getSLXPortNumber();
			String conStr;

			// setSLXPortNumber saves the value in Connector base class.  Do a null check
			if(slxPortNumber == null || slxPortNumber.Equals("") )
			{
				slxPortNumber = "1706";
				setSLXPortNumber(slxPortNumber);
			}

			// This string leaves out RWPass; it is the one used before the read/write password is
			// known. Its extended properties are not quoted.
			conStr = "Provider=SLXNetwork.1;"+
				"User Id=" + getBaseLoginName() +
				";Password=" + getBasePassword() +
				";Data Source= " + getBaseDatabaseName() +
				";" + "Extended Properties=SLX Server=" + getBaseServerName() + ";ADDRESS="+"localhost;"+
				"Type=ODBC;PORT=" + slxPortNumber + ";Log=ON";

			if (dlog.IsDebugEnabled)
			{
				dlog.Debug ( "getRWPasswordConStr: conStr = " + conStr
					.Replace(";Password=" + getBasePassword() + ";", ";Password= ******;") );
			}
			return conStr;
		}

		public override int getID()
		{
			return 200;
		}

		public override String getBaseServerHint()
		{
			return "Name of the physical server holding the SLX Server.";
		}

		public override String getBaseDatabaseHint()
		{
			return "";
		}

		public override String getBaseLoginHint()
		{
			return "SalesLogix login - normally 'admin'";
		}

		public override String getBasePwdHint()
		{
			return "";
		}

		public override String getTypeDesc()
 		{
			return "SLX 6.0 on Microsoft SQL Server";
		}

		public override String getTypeNotes()
		{
			return "Notes for SalesLogix 6 on Microsoft SQL Server";
		}

		/// <summary> 
		/// Get appropriate list of DS for this DB Type from map or from DS if its not there
		/// </summary>
		public override int getDSType()
		{
			return 160;
		}
		// For SalesLogix we cannot actually enumerate the "files" so we use what we have in DSN

		/// <summary>
		/// getDSList - obtain a list of strings representing the available DSN
		/// </summary> 
		public override IntToStr[] getDSList()
		{
			// Data sources cannot be listed for SalesLogix, so callers have to supply the server
			// name themselves.
			throw new MVException( MVErrors.NOTIMPLEMENTED );
		}

		public override String getDSDesc()
		{
			return "Enter name of the SalesLogix 6.x server";
		}

		public override TableFactory getTableFactory()
		{
			return new SLXTableFactory();
		}

		/// <summary>
		/// The physical database is created lazily and then reused; getDataConStr depends on it
		/// being an SLXPhysDB.
		/// </summary>
		public override PhysDB getPhysDB()
		{
			if(m_physDB == null)
			{
				m_physDB = new SLXPhysDB(this);
			}
			return m_physDB;
		}

		public override String getLicenseStr()
		{
			return getPhysDB().getLicenseStr();
		}

		/// <summary>
		/// getDatabaseDef - returns a DDDatabase object with table and field data
		/// </summary>
		public override DDDatabase getDatabaseDef()
		{
			return myDataDic;
		}

		/// <summary>
		/// readyToConnect - are server and database set in this connector
		/// </summary> 
		public override Boolean readyToConnect()
		{
			// Only the login and server are needed; the database name is logged but not required.
			String baseLoginName = getBaseLoginName();
			String baseServerName = getBaseServerName();
			String baseDatabaseName = getBaseDatabaseName();

			if (dlog.IsDebugEnabled)
			{
				dlog.Debug( "readyToConnect: baseLoginName = " + baseLoginName + "  baseServerName = " + baseServerName + "  baseDatabaseName = " + baseDatabaseName);
			}

			if((baseServerName == null || baseServerName.Equals("") || baseLoginName == null || baseLoginName.Equals("")))
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// testConnector - test if we can open up the source and destination correctly and effectively
		/// </summary>
		public override Boolean testConnector()
		{
			// refer to the PhysDB file for Logical table
			return(getPhysDB().testConnection());
		}

		/// <summary>
		/// testPhysConnector - test that SLX OLE DB drivers are installed. PhysDBConnect establishes a connection to
		/// the ODBC DSN and this implicitly tests if the OLEDB drivers are installed
		/// </summary>
		public override Boolean testPhysConnector()
		{
			// refer to the PhysDB file for Logical table
			return(getPhysDB().testPhysConnection());
		}

		/// <summary>
		/// formatFieldForSQL - returns a StringBuilder for use with update and insert
		/// </summary>
		/// <param name="sb">sb the StringBuilder to add the formatted value to</param>
		/// <param name="fld2Format">fld2Format the Inaport Field to represent</param>
		/// <param name="truncate">truncate because of format string limitation like in varchar 255</param>
		public override StringBuilder formatFieldForSQL(StringBuilder sb, ITField fld2Format, Boolean truncate)
		{
			// A direct connection skips the SalesLogix provider, so the base formatting is used
			// without the extra quoting below.
			if (getUseDirectCon ())
				return base.formatFieldForSQL (sb, fld2Format, truncate);

			Object val;
			DBEnums.DataType dt = fld2Format.getFieldSchema().getType();

			switch (dt)
			{
				case DBEnums.DataType.ADAPI_BOOL_T:
				case DBEnums.DataType.ADAPI_CHAR_T:
				case DBEnums.DataType.ADAPI_COLUMN_NAME_T:
				case DBEnums.DataType.ADAPI_DATE_T:
				case DBEnums.DataType.ADAPI_DATETIME_T:
				case DBEnums.DataType.ADAPI_INT_T:
				case DBEnums.DataType.ADAPI_LONGCHAR_T:
				case DBEnums.DataType.ADAPI_LONGVARCHAR_T:
				case DBEnums.DataType.ADAPI_MONEY_T:
				case DBEnums.DataType.ADAPI_NUMBER_T:
				case DBEnums.DataType.ADAPI_TIME_T:
					// Only string values are checked for the null markers; values of any other
					// type are always quoted.
					string valStr = null;
					val = fld2Format.getVal();
					if (val is String)
						valStr = (string) val;

					// Both an empty string and the literal NULL_VALUE become SQL NULL without
					// quotes. For example, "" produces NULL, while "abc" is quoted around whatever
					// the base formatter writes.
					if (valStr != null && (valStr.Length == 0 || valStr.Equals("NULL_VALUE")))
					{
						sb.Append("NULL");
					}
					else
					{
						sb.Append("'");
						base.formatFieldForSQL(sb, fld2Format, truncate);
						sb.Append("'");
					}
					break;
				// Types not listed above get the base formatting with no quotes added.
				default:
					base.formatFieldForSQL(sb, fld2Format, truncate);
					break;
			}
			return sb;
		}	// formatFieldForSQL
	}
}
