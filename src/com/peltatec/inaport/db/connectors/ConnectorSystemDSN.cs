using System;
using System.Data.Common;
using com.peltatec.utils;
using com.peltatec.inaport.config;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.datadict;
using log4net;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// ConnectorSystemDSN provides an object to hold information about ODBC connections to
	/// be used with other ODBC connections such as Saleslogix 5.
	/// </summary>
	public class ConnectorSystemDSN : ConnectorBase
	{
		/// <summary>
		/// A generic dictionary, since a data source name can point at any kind of database.
		/// </summary>
		DDDatabase myDataDic;

		/// <summary>
		/// Constructor
		/// </summary>
		public ConnectorSystemDSN()
		{

			setKey("System DSN");

			myDataDic = new DDDatabase();
		}

		/// <summary>
		/// deepCopy - make a copy of our object
		/// </summary>
		/// <returns>a copy of our object</returns>
		public override Object deepCopy()
		{
			// copy in our base class' bits
			ConnectorSystemDSN version = (ConnectorSystemDSN) base.deepCopy();
			return version;
		}// deepCopy

		/// <summary>
		/// getID
		/// </summary>
		/// <returns>id</returns>
		public override int getID()
		{
			return 800;
		}

		/// <summary>
		/// getTypeDesc
		/// </summary>
		/// <returns>type description</returns>
		public override String getTypeDesc()
		{
			return "System Data Source Names";
		}

		/// <summary>
		/// getTypeNotes
		/// </summary>
		/// <returns>type notes</returns>
		public override String getTypeNotes()
		{
			return "";
		}

		/// <summary>
		/// Get appropriate list of DS for this DB Type from map or from DS if its not there
		/// </summary>
		public override int getDSType()
		{
			return DSO_GEN_LIST;
		}

		/// <summary>
		/// getDSList
		/// </summary>
		/// <returns>list of Id to Strings</returns> 
		public override IntToStr[] getDSList()
		{
			IntToStr[] dsList;
			// The index of each name in the registry list becomes its id, so ids are positions in
			// the list and not stable keys.
			String[] dsNameList = IPRegistry.getSystemDSNs();

			dsList = new IntToStr[dsNameList.Length];
			for (int i = 0; i < dsNameList.Length; i++)
			{
				dsList[i] = new IntToStr (i, dsNameList[i]);
			}
			return dsList;
		}

		/// <summary>
		/// getDefaultFileExt
		/// </summary>
		/// <returns>default file extension</returns>
		public override String getDefaultFileExt()
		{
			throw new MVException( MVErrors.NOTIMPLEMENTED );
		}

		/// <summary>
		/// getDefaultFileFilter
		/// </summary>
		/// <returns>default file filter</returns>
		public override String getDefaultFileFilter()
		{
			throw new MVException( MVErrors.NOTIMPLEMENTED );
		}

		/// <summary>
		/// getDSDesc
		/// </summary>
		/// <returns>DS Description</returns>
		public override String getDSDesc()
		{
			return "";
		}

		/// <summary>
		/// getDBDesc
		/// </summary>
		/// <returns>DB Description</returns>
		public String getDBDesc()
		{
			return "";
		}

		/// <summary>
		/// getServerSchemaConStr - returns a connection string we can use to get information from our database.
		/// </summary>
		public override String getServerSchemaConStr()
		{
			return(getDataConStr());
		}

		/// <summary>
		/// getDatabaseSchemaConStr - returns a connection string we can use to get information about database tables and their fields.
		/// </summary>
		public override String getDatabaseSchemaConStr()
		{
			// Every connection string this connector returns comes down to the same DSN string.
			return(getDataConStrNET());
		}

		/// <summary>
		/// getDataConStr - returns a connection string we can use to get information from our database.
		/// </summary>
		public override String getDataConStr()
		{
			return(getDataConStrNET());
		}

		/// <summary>
		/// getDataConStrNET - returns a .NET version of a connection string we can use to get information from our database.
		/// </summary>
		public override String getDataConStrNET()
		{
			// The server name field holds the DSN name. UID and PWD are added only when they are
			// non-empty; a null login or password would throw in the checks below.
			String connStr = "DSN=" + getBaseServerName();

			// An empty login leaves out UID, so the DSN's own stored credentials apply.
			if (!getBaseLoginName().Equals (""))
			{
				connStr += ";UID=" + getBaseLoginName();
			}

			if (!getBasePassword().Equals (""))
			{
				connStr += ";PWD=" + getBasePassword();
			}

			return connStr;
		}

		/// <summary>
		/// getDatabaseDef - returns a DDDatabase object with table and field data
		/// </summary>
		public override DDDatabase getDatabaseDef()
		{
			return(myDataDic);
		}

		/// <summary>
		/// includeSystemTables - Should system tables be displayed in tables/fields picker
		/// </summary>
		public override Boolean includeSystemTables()
		{
			return(false);
		}

		/// <summary>
		/// readyToConnect - are server and database set in this connector
		/// </summary> 
		public override Boolean readyToConnect()
		{
			// A DSN name alone is enough to connect; a null name throws here instead of returning
			// false.
			if(!getBaseServerName().Equals(""))
			{
				return(true);
			}
			return(false);
		}
	}
}
