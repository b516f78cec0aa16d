/*
 * Connects to spreadsheet files through an OLE DB provider, storing its settings as ConnectorParam
 * entries in the base class's m_conParams map. The constructor registers three integer parameters
 * (legacy Excel version, OLE DB version and IMEX mode) and gives them defaults. getDataConStr
 * reads the OLE DB version to choose the provider and Extended Properties, and getProviderFactory
 * supplies the matching OleDb factory. formatFieldForSQL turns each field value into an SQL
 * literal, loading character-map and number-format settings from global config on its first call,
 * and formatTableName wraps sheet names in backticks.
 */
using System;
using System.Text;
using System.Data.Common;
using System.Xml;

using Cursor=System.Windows.Forms.Cursor;
using Cursors=System.Windows.Forms.Cursors;

using com.peltatec.utils;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.license;
using com.peltatec.inaport.profile;
//This class connects Excel database files 
namespace com.peltatec.inaport.db.connectors
{
	public class ConnectorExcel : ConnectorBase
	{
		/// <summary>
		/// These keys are the values held by the "xclVersion" parameter and are looked up in
		/// xclVers, xclDriverIds and xclFILs below.
		/// </summary>
		private const int XCL_VER3 = 1;
		private const int XCL_VER4 = 2;
		private const int XCL_VER5 = 3;
		private const int XCL_VER97 = 4;

		/// <summary>
		/// Keys held by "oledbXclVersion": getDataConStr picks the ACE 16.0 provider for OLEDB_V16,
		/// ACE 12.0 for OLEDB_V12, and Jet 4.0 for any other value.
		/// </summary>
		private const int OLEDB_V5 = 5;
		private const int OLEDB_V8 = 8;
		private const int OLEDB_V12 = 12;
		private const int OLEDB_V16 = 16;

		/// <summary>
		/// The IMEX value goes into the connection string as its decimal digit, e.g. IMEX_1 gives
		/// "IMEX=1".
		/// </summary>
		private const int IMEX_0 = 0;
		private const int IMEX_1 = 1;

		//windows vesions for the drivers in .adiBDEKeyHash2UI[ConfigKeys.driverID].
		//The tables broken out because Excel can have different driver settings
		//for when it is used for read vs. write
		public static readonly IntToStr[] xclVers = new IntToStr[]
		{new IntToStr(XCL_VER97, "Excel 97/2000"),
		 new IntToStr(XCL_VER5,  "Excel 5.0/7.0"), 
		 new IntToStr(XCL_VER4,  "Excel 4.0"), 
		 new IntToStr(XCL_VER3,  "Excel 3.0")
		};
	
		//windows driver ids for the drivers in .adiBDEKeyHash2UI[ConfigKeys.driverID]
		private static readonly IntToStr[] xclDriverIds = new IntToStr[]
		{new IntToStr(XCL_VER97, "790"),
			new IntToStr(XCL_VER5, "22"), 
			new IntToStr(XCL_VER4, "278"), 
			new IntToStr(XCL_VER3, "534")
		};
		//windows FIL types for the drivers in .adiBDEKeyHash2UI[ConfigKeys.driverID]
		private static readonly IntToStr[] xclFILs = new IntToStr[]
		{new IntToStr(XCL_VER97, "excel 8.0"),
			new IntToStr(XCL_VER5, "excel 7.0"), 
			new IntToStr(XCL_VER4, "excel 4.0"), 
			new IntToStr(XCL_VER3, "excel 3.0")
		};
	
		/// <summary>
		/// displayOledbVers and oledbVers share the same keys: one gives the label shown to the
		/// user, the other the Extended Properties type token, e.g. OLEDB_V12 shows "Excel 2007"
		/// and writes "Excel 12.0".
		/// </summary>
		public static readonly IntToStr[] displayOledbVers = new IntToStr[]
		{
			new IntToStr(OLEDB_V16, "Excel 2016"),
			new IntToStr(OLEDB_V12,  "Excel 2007"),
			new IntToStr(OLEDB_V8,  "Excel 2000, 2003"),
			new IntToStr(OLEDB_V5,  "Excel 97 and below")
		};

		private static readonly IntToStr[] oledbVers = new IntToStr[]
		{
			new IntToStr(OLEDB_V16, "Excel 12.0 Xml"),
			new IntToStr(OLEDB_V12, "Excel 12.0"),
			new IntToStr(OLEDB_V8,  "Excel 8.0"),
			new IntToStr(OLEDB_V5,  "Excel 5.0")
		};


		/// <summary>
		/// Labels for the two IMEX modes, keyed by the values stored in "oledbIMEX".
		/// </summary>
		public static readonly IntToStr[] displayOledbIMEX = new IntToStr[]
		{
		new IntToStr(IMEX_0, "Use 'Majority Types' in Excel data column typing"),
		new IntToStr(IMEX_1,  "Force mixed columns to be text - truncate to 256 char")
		};

		/// <summary>
		/// Data dictionary created once in the constructor and returned as is by getDatabaseDef.
		/// </summary>
		DDDatabase myDataDic;
		//will hold other general params beyond the ConfigParams in baseClass
		private ConnectorParam[] initParams = new ConnectorParam[]{ 
		    new ConnectorParam(ConnectorParam.TYPE_INT, "xclVersion", "Excel Version", "Which version of Excel is being used"),
		    new ConnectorParam(ConnectorParam.TYPE_INT, "oledbXclVersion", "Excel Version", "Which version of Excel is being used"),
			new ConnectorParam(ConnectorParam.TYPE_INT, "oledbIMEX", "Mixed Data mode", "How to handle mixed data types in Excel columns")
		};
		/// <summary>
		/// The parameters must go into m_conParams before the setters run, because setExcelVersion
		/// looks its entry up by key and casts it without a null check. The defaults are Excel 97,
		/// OLE DB 8 and IMEX 0.
		/// </summary>
		public ConnectorExcel()
		{
			setKey("NewExcelConnector");
			for(int i=0;i<initParams.Length;i++){
				m_conParams.put(initParams[i].getKey(), initParams[i]);	
			}
			setExcelVersion(XCL_VER97);
			setOledbVer(OLEDB_V8);
			setOledbIMEX(IMEX_0);
			myDataDic = new DDDatabase();
		}
		public int getExcelVersion(){
			return ((ConnectorParam)m_conParams.get("xclVersion")).getIntValue();
		}
		public void setExcelVersion(int xclVersion){
			((ConnectorParam)m_conParams.get("xclVersion")).setValue(xclVersion);	
		}

		/// <summary>
		/// If the map has no "oledbXclVersion" entry, one is created with OLEDB_V8, stored, and
		/// then read. A later call finds the stored object, so the default is applied only once.
		/// </summary>
		public int getOledbVer() 
		{
			ConnectorParam cp = (ConnectorParam)m_conParams.get("oledbXclVersion");

			if (cp == null) {
				cp = new ConnectorParam(ConnectorParam.TYPE_INT, "oledbXclVersion", "Excel Version", "Which version of Excel is being used");
				cp.setValue(OLEDB_V8);
				m_conParams.put(cp.getKey(), cp);	
			}

			return cp.getIntValue();
		}
		/// <summary>
		/// Unlike the getter, this creates a missing entry with no default and then overwrites it
		/// with the given value.
		/// </summary>
		public void setOledbVer(int xclVersion)
		{
			ConnectorParam cp = (ConnectorParam)m_conParams.get("oledbXclVersion");

			if (cp == null) {
				cp = new ConnectorParam(ConnectorParam.TYPE_INT, "oledbXclVersion", "Excel Version", "Which version of Excel is being used");
				m_conParams.put(cp.getKey(), cp);	
			}

			cp.setValue(xclVersion);	
		}

		/// <summary>
		/// Same on-demand creation as getOledbVer, defaulting to IMEX_0. Setting the value after
		/// put still works because the map holds the same object.
		/// </summary>
		public int getOledbIMEX()
		{
			ConnectorParam cp = (ConnectorParam)m_conParams.get("oledbIMEX");

			if (cp == null) {
				cp = new ConnectorParam(ConnectorParam.TYPE_INT, "oledbIMEX", "Mixed Data mode", "How to handle mixed data types in Excel columns");
				m_conParams.put(cp.getKey(), cp);	
				cp.setValue(IMEX_0);
			}

			return cp.getIntValue();
		}
		public void setOledbIMEX(int imex) 
		{
			ConnectorParam cp = (ConnectorParam)m_conParams.get("oledbIMEX");

			if (cp == null) {
				cp = new ConnectorParam(ConnectorParam.TYPE_INT, "oledbIMEX", "Mixed Data mode", "How to handle mixed data types in Excel columns");
				m_conParams.put(cp.getKey(), cp);	
			}

			cp.setValue(imex);	
		}
		//overriden methods
		public override object deepCopy(){
			// The cast succeeds only if base.deepCopy returns a ConnectorExcel; any other type
			// raises InvalidCastException.
			return (ConnectorExcel) base.deepCopy();
		}



		//############
		//#### Connector type parameter methods - to be overridden by subclasses ####
		public override int getID()
		{
			return Connector.TYPE_EXCEL;
		}

		public override string getTypeDesc()
		{
			return "Connect to Excel files";
		}

		public override string getTypeNotes()
		{
			// Matches formatTableName, which wraps names in backticks.
			return "IMPORTANT: When building an SQL statement, worksheet"
			+ "\n names MUST be surrounded by the ` character or by [ and ].\n"
			+ "Excel tables are worksheets or named ranges in the file selected";
		}

		public override int getDSType()
		{
			return DSO_FILE;
		}

		public override IntToStr[] getDSList()
		{
			// The data source is a single file chosen by path (DSO_FILE), so there is no list to
			// offer.
			throw new MVException(MVErrors.NOTIMPLEMENTED);
		}
		public override string getDSDesc()
		{
			return "Enter the full path to the Excel file containing the required data";
		}

		public override string getDefaultFileExt()
		{
			return "xls";
		}

		public override string getDefaultFileFilter()
		{
			return "Excel files (*.xls;*.xlsx)|*.xls;*.xlsx|All files (*.*)|*.*";
		}

		public string getDBDesc()
		{
			return "No database information required for Excel";
		}

		public override bool supportsTransactions()
		{//means I have to do it, database does not do it automatically, but I can get the database into a consistent state myself
			return false;
		}

		public override string getServerSchemaConStr(){
			// Only the database-level schema string is supported; it is the same as the data
			// string.
			throw new MVException(MVErrors.NOTIMPLEMENTED);	
		}
		public override string getDatabaseSchemaConStr(){
			return getDataConStr();
		}
		/// <summary>
		/// The base server name is used as the full file path, not a directory, after environment
		/// variables are expanded. Example: "%TEMP%\a.xlsx" with OLEDB_V12 and IMEX 0 gives
		/// "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=&lt;expanded path&gt;;Extended
		/// Properties="Excel 12.0;HDR=Yes;IMEX=0"", where HDR=Yes treats the first row as column
		/// names.
		/// </summary>
		public override string getDataConStr()
		{
			string conStr;

			string dir = getBaseServerName();
			dir = System.Environment.ExpandEnvironmentVariables(dir);

			int oledbVer = getOledbVer();
			string xclVer = IntToStr.findStr(oledbVer, oledbVers); //excel vers 5,8,12
			string imex = Convert.ToString(getOledbIMEX());	//imex 0 or 1
			
			if (oledbVer == OLEDB_V16) {
				conStr = "Provider=Microsoft.ACE.OLEDB.16.0;" +
				"Data Source=" + dir +
				";Extended Properties=\"" + xclVer + ";HDR=Yes;IMEX=" + imex + "\"";
			}
			else if (oledbVer == OLEDB_V12) {
				conStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + dir +
					";Extended Properties=\"" + xclVer + 
					";HDR=Yes;IMEX=" + imex + "\"";
			}
			else {
				conStr = "Provider=Microsoft.Jet.OLEDB.4.0;" +
					"Data Source=" + dir +
					";Extended Properties=\"" + xclVer + 
					";HDR=Yes;IMEX=" + imex + "\"";
				 
			}
			return conStr;
			
		}

		/// <summary>
		/// The factory is created on the first call and cached in the inherited m_providerFactory.
		/// GetFactory needs "System.Data.OleDb" to be registered in machine configuration.
		/// </summary>
		public override DbProviderFactory getProviderFactory() 
		{
			if (m_providerFactory == null) {
				//must be in machine config
				m_providerFactory = DbProviderFactories.GetFactory("System.Data.OleDb");
			} 

			return m_providerFactory;
		}

		public override DDDatabase getDatabaseDef(){
			return myDataDic;
		}
		public override bool includeSystemTables(){
			return true;
		}
		/// <summary>
		/// Example: Sheet1$ becomes `Sheet1$`.
		/// </summary>
		public override string formatTableName(string tableName){
			return "`"+tableName+"`";
		}
		/// <summary>
		/// Appends one literal to sb and returns the same builder. A null value, or one whose text
		/// is "NULL_VALUE", becomes NULL. DateTime values are quoted in yyyyMMdd HH:mm:ss form,
		/// numbers are written unquoted, and everything else is quoted with characters mapped by
		/// doCharMap.
		/// </summary>
		public override StringBuilder formatFieldForSQL(StringBuilder sb, ITField fld2Format, bool truncate){
			
			// Config is read once per connector instance and cached in inherited fields; later
			// calls reuse it even if the global config changes.
			if (! m_configDataLoaded){
				m_charMap = com.peltatec.inaport.config.IPConfigData.getIPConfigData().getTables().getCharMap();
				m_removeNulls = m_charMap.getRemoveNulls();
				m_remove255 = m_charMap.getRemove255();
				m_useCharMap = m_charMap.getUseCharMap();
				m_useInvariantNumFormat = com.peltatec.inaport.config.IPConfigData.getIPConfigData().getUIData().getSqlFmtInvariant();
				m_configDataLoaded = true;
			}
			object o = fld2Format.getVal();
			if (o == null || (o.ToString()).Equals("NULL_VALUE"))
				return sb.Append("NULL");
			string val;
			ITFieldSchema fs = fld2Format.getFieldSchema();
			DBEnums.DataType fldType = fs.getType();
			try {
				if (o is DateTime) 
				{
					sb.Append("'");
				    sb.Append(((DateTime)o).ToString("yyyyMMdd HH:mm:ss"));
					sb.Append("'");
				}
				else if (Utils.IsNum(o))
				{
					// Every numeric type goes through double, so decimal or long values beyond
					// double precision are rounded before formatting.
					double d = (double)Convert.ToDouble(o);
					if (m_useInvariantNumFormat)
						sb.Append(d.ToString(m_invariantNumFormat)); 
					else
						sb.Append(d.ToString("G")); //Force Scientific notation if required - e.g. for very small positive numbers very close to zero
				}
				else 
				{
					val = o.ToString();
					//might be a real value in sql string - no matter if it needs quotes or not as below chars will need
					//to be escaped with a / before writing
					if (val.Equals("NULL_VALUE"))
					{
						sb.Append("NULL");
					}
					else 
					{
						int fieldLength = fs.getFldLength();
						// The length check applies to every type except LONGVARCHAR. Example: with
						// a length of 10 and a 12-character value, truncate keeps the first 10
						// characters, otherwise a DBRowException is thrown.
						if (val.Length > fieldLength && !val.Equals("NULL_VALUE") && fldType != DBEnums.DataType.LONGVARCHAR){
							if (truncate)
								val = val.Substring(0, fieldLength);
							else{
								// The arguments are the source field name, the full value, the
								// target field name and the allowed length; both names come from
								// the same schema.
								throw new DBRowException(MVErrors.DB_SRCFLDLONGERTHANTARGET, new string[] {
									fld2Format.getFieldSchema().getProgFieldName(),
									val,
									fs.getProgFieldName(),
									Convert.ToString(fieldLength)});
							}
						}
						// The quotes are appended around doCharMap's output, so any escaping or
						// mapping of characters in val is left to doCharMap.
						sb.Append("'");
						doCharMap(sb, val);
						sb.Append("'");
					}
				}
			} catch (MVException ex) {
				// MVException passes through unchanged; any other exception from the formatting is
				// wrapped below.
				throw ex;
			} catch (Exception e) {
				// The wrapper records the value's runtime type, the field name, its DBEnums type,
				// and the original exception's type and message.
				throw new DBRowException(MVErrors.FLDFORM_SQL_FORMAT_EX, new string[] {
					o.GetType().FullName,
					fs.getProgFieldName(),
					Convert.ToString(fldType),
					e.GetType().FullName,
					e.Message
				});
			}	
			return sb;
		}
	}
}
