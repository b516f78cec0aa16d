using System;
using System.IO;
using System.Data.Common;
using System.Text;
using log4net;
using Cursor=System.Windows.Forms.Cursor;
using Cursors=System.Windows.Forms.Cursors;

using com.peltatec.utils;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.license;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// dBase connector where each table is a .dbf file in one directory, reached through the ODBC
	/// dBase driver over the MSDASQL provider.
	/// </summary>
	public class ConnectorDBase : ConnectorBase
	{
		private const int DBASE_VER4 = 1;
		private const int DBASE_VER5 = 2;
		
		public static readonly IntToStr[] dbaseVers = new IntToStr[]
		{new IntToStr(DBASE_VER4, "dBase IV"),
		 new IntToStr(DBASE_VER5, "dBase 5")};
				 
		//windows driver ids for the drivers in .adiBDEKeyHash2UI[ConfigKeys.driverID]. This is put together because
		// the parameters for fox pro tables on win32 are different than the other platforms	
		private static readonly IntToStr[] dBaseDriverIds = new IntToStr[]
		{new IntToStr(DBASE_VER4, "277"),
		 new IntToStr(DBASE_VER5, "533")};

		/// <summary>
		/// FIL strings are looked up by the same version key as dBaseDriverIds, so both tables need
		/// an entry for every version offered in dbaseVers.
		/// </summary>
		private static readonly IntToStr[] dBaseFILs = new IntToStr[]{new IntToStr(DBASE_VER4, "dBase IV"),
																	  new IntToStr(DBASE_VER5, "dBase 5")};

		private const int DBASE_COL_ASCII	= 1;
		private const int DBASE_COL_INT		= 2;

		public static readonly IntToStr[] dBaseColSeqs = new IntToStr[] {new IntToStr(DBASE_COL_ASCII, "Ascii"),
																		 new IntToStr(DBASE_COL_INT, "International")};
		
		DDDatabase myDataDic;
		//will hold other general params beyond the ConfigParams in baseClass
		private ConnectorParam[] initParams = new ConnectorParam[]{ new ConnectorParam(ConnectorParam.TYPE_STR, 
																	"dbaseVersion", 
																	"dBase Version", 
																	"Which version of dBase is being used")
		};
		public ConnectorDBase()
		{
			setKey("DBase");

			// Parameters must be registered under their keys before setDBaseVersion, which looks
			// "dbaseVersion" up by key and calls setValue on it.
			for(int i=0;i<initParams.Length;i++){
				m_conParams.put(initParams[i].getKey(), initParams[i]);	
			}
			setDBaseVersion(DBASE_COL_INT);
			myDataDic = new DDDatabase();
		}
		public int getDBaseVersion(){
			return ((ConnectorParam)m_conParams.get("dbaseVersion")).getIntValue();
		}
		public void setDBaseVersion(int dbaseVersion){
			((ConnectorParam)m_conParams.get("dbaseVersion")).setValue(dbaseVersion);	
		}
		//overriden methods
		public override object deepCopy(){
			// The cast throws InvalidCastException unless the base copy produces a ConnectorDBase.
			return (ConnectorDBase) base.deepCopy();
		}

		//############
		//#### Connector type parameter methods - to be overridden by subclasses ####
		public override int getID()
		{
			return Connector.TYPE_DBASE;
		}

		public override string getTypeDesc()
		{
			return "dBase Connector";
		}

		public override string getTypeNotes()
		{
			return "dBase tables are files in the directory selected";
		}
    
		public override int getDSType()
		{
			return DSO_FILE;
		}

		public override string getDSDesc()
		{
			return "Enter the full path to the dBase database file containing the required data";
		}

		public override string getDefaultFileExt()
		{
			return "dbf";
		}

		public override string getDefaultFileFilter()
		{
			return "dBase database files (*.dbf)|*.dbf|All files (*.*)|*.*";
		}

		public override bool supportsTransactions()
		{//means I have to do it, database does not do it automatically, but I can get the database into a consistent state myself
			return false;
		}

		/// <summary>
		/// One directory serves server, database and data access, so all three share one connection
		/// string.
		/// </summary>
		public override string getServerSchemaConStr(){
			return getDataConStr();
		}
		public override string getDatabaseSchemaConStr(){
			return getDataConStr();
		}
		public override string getDataConStr(){
			// The driver opens a directory, not a file, so the chosen file is cut to its folder,
			// e.g. C:\data\orders.dbf gives C:\data for DBQ and DefaultDir.
			string dir = Path.GetDirectoryName(getBaseServerName());
			return "Provider=MSDASQL;" + // Microsoft OLE DB Provider for ODBC Drivers
					"Driver={Microsoft dBase Driver (*.dbf)};" + 
					"DriverId=" + IntToStr.findStr(getDBaseVersion(), dBaseDriverIds) + ";" + 
					"FIL=" + IntToStr.findStr(getDBaseVersion(), dBaseFILs) + ";" + 
					"DBQ=" + dir + ";" +
					"Extended Properties=TEXT;" + 
					"CharacterSet=1250;" + 
					"Locale=All;" + 
					"DefaultDir=" + dir;
		}
		public override bool includeSystemTables(){
			return true;
		}
		public override DDDatabase getDatabaseDef(){
			return myDataDic;
		}

	}
}
