using System;
using System.Data.Common;
using System.Text;
using com.peltatec.utils;
using System.Xml;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.exceptions;
using log4net;
using System.Data.OleDb;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// ConnectorSLXBase provides an object to hold information about database (logical or alias) connections.
	/// Concrete classes based upon this implement the completion of ConnectorBase relative to each specific database
	/// implementation.
	/// This class uses the ODBC support in .NET to access some information about
	/// SalesLogix database structure.
	/// </summary>
	public class ConnectorSLXBase : ConnectorBase
	{

		/// <summary>
		/// define static variables
		/// </summary>
		private static ILog dlog = LogManager.GetLogger("debug."+typeof(ConnectorSLXBase).FullName);

		//Order of these parameters is important, it corresponds to the array
		//of labels defined in getParamLabels()
		private ConnectorParam[] initParams=
			{ 
				new ConnectorParam( ConnectorParam.TYPE_STR,"physServerName","Server Name",
									"Name of the SQL Server holding the SalesLogix database, or the name of the Oracle service."),
				new ConnectorParam( ConnectorParam.TYPE_STR,"defSLXUserId","Default SLX User Name",
									"Default User Name to use when creating/modifying rows"),
				new ConnectorParam( ConnectorParam.TYPE_STR,"defSLXOwnerId","Default SLX Owner",
									"Default owner for new accounts"),
				new ConnectorParam( ConnectorParam.TYPE_STR,"defSiteCode","Default SLX Branch",
									"Sitecode ID to use for attachments"),
				new ConnectorParam( ConnectorParam.TYPE_BOOL,"useDirectCon","Use direct connection for read/write",
									"Provides a direct connection instead of using the SLX OLEDB provider"),
				new	ConnectorParam( ConnectorParam.TYPE_STR,"physLoginName","User ID",
									"Database login account"),
				new ConnectorParam( ConnectorParam.TYPE_CRYPTSTR,"physPassword","User password",
									"Password for the login account"),
				new ConnectorParam( ConnectorParam.TYPE_STR,"physDatabaseName","SQL Server Database",
									"Name of the SalesLogix database in SQL Server"),
				new ConnectorParam( ConnectorParam.TYPE_STR,"providerName","Provider Name",
									"Provider Name (e.g. MSDAORA, OraOLEDB.Oracle)"),
				new ConnectorParam( ConnectorParam.TYPE_BOOL,"oracle9","Oracle 9 Used",
									"This connector uses Oracle 9 onwards")
			};

		/// <summary>
		/// Constructor of ConnectorSLXBase
		/// </summary>
		public ConnectorSLXBase()
		{
			//initialize connector parameters
			for(int i=0;i<initParams.Length;i++)
			{
				// Each key is registered once here; most getters below cast the result of get
				// without a null check and assume the key exists.
				m_conParams.put(initParams[i].getKey(), initParams[i]);
			}
			// The provider defaults to the Oracle OLE DB provider, and the direct-connection flag
			// defaults to "False", so getUseDirectCon never meets a null value on a new connector.
			setProviderName("OraOLEDB.Oracle");
			setUseDirectCon(false);
			// Canned queries offered to the user; each label must be unique, since
			// preStoredSQL.Add is called with it as the key.
			preStoredSQL.Add("Select all Accounts", "SELECT * FROM account");
			preStoredSQL.Add("Select all Contacts", "SELECT * FROM contact");
			preStoredSQL.Add("Select Accounts with Address", "SELECT accountid, account, mainphone, address1, address2, address3, address4, city, state, postalcode " +
				"FROM account INNER JOIN address ON account.accountid = address.entityid ");
			preStoredSQL.Add("Select Contacts with Address", "SELECT contactid, firstname, lastname, mainphone, address1, address2, address3, address4, city, state, postalcode " +
				"FROM contact INNER JOIN address ON contact.contactid = address.entityid ");
		}

		/// <summary>
		/// deepCopy() - make a copy of our object
		/// </summary>
		/// <returns>a copy of our object</returns>
		public override Object deepCopy()
		{
			// copy in our base class' bits
			ConnectorSLXBase conResult = (ConnectorSLXBase) base.deepCopy();
			return conResult;
		}// deepCopy

		/// <summary>
		/// save - take our Table and represent it in XML for later reading
		/// </summary>
		/// <param name="doc">doc is the XMLDocument we are to add fragments to</param>
		/// <param name="objName">objName is what the new element should be named </param>
		/// <returns>the new XMLElement which was created</returns>
		public override XmlElement save(XmlDocument doc, String objName)
		{
			// have our base class save all the bits it knows about
			return(base.save(doc, objName));

		}// save

		/// <summary>
		/// load - load our Object from XML
		/// </summary>
		/// <param name="root">root is the root node we are to read from</param>
		/// <returns>a newly created object with the loaded data</returns>
		public override Object load(XmlNode root)
		{
			return load(this, root);
		}// load

		/// <summary>
		/// load - load our Connector from XML
		/// </summary>
		/// <param name="cb">connector we are to fill</param>
		/// <param name="root">root is the root node we are to read from</param>
		/// <returns>a newly created object with the loaded data</returns>
		public Object load(ConnectorSLXBase cb, XmlNode root)
		{
			// load from our base class
			return(base.load(cb, root));
		}// load

		/// <summary>
		/// getOracle9
		/// </summary>
		/// <returns>a boolean stating whether or not to use oracle 9</returns>
		public bool getOracle9()
		{
			// A null value counts as true, so a connector that never had oracle9 set is treated as
			// Oracle 9 or later. Any value other than exactly "True" counts as false.
			return ( (ConnectorParam)m_conParams.get("oracle9") ).getValue() == null ||
					( (ConnectorParam)m_conParams.get("oracle9") ).getValue().Equals("True");
		}

		/// <summary>
		/// setOracle9
		/// </summary>
		/// <param name="useOracle9">whether Oracle 9 onwards is used</param>
		public void setOracle9(bool useOracle9)
		{
			// The flag is stored as the strings "True" and "False", which are the exact values
			// getOracle9 compares against.
			if (useOracle9)
			{
				((ConnectorParam)m_conParams.get("oracle9")).setValue("True");
			}
			else
			{
				((ConnectorParam)m_conParams.get("oracle9")).setValue("False");
			}
		}

		/// <summary>
		/// getProviderName
		/// </summary>
		/// <returns>the provider name</returns>
		public String getProviderName()
		{
			return ( (ConnectorParam)m_conParams.get("providerName") ).getValue();
		}

		/// <summary>
		/// setProviderName
		/// </summary>
		/// <param name="provName">the provider name to set</param>
		public void setProviderName(String provName)
		{
			((ConnectorParam)m_conParams.get("providerName")).setValue(provName);
		}

		/// <summary>
		/// setPhysServerName
		/// </summary>
		/// <param name="val">the name of the physical server</param>
		public void setPhysServerName(String val)
		{
			((ConnectorParam)m_conParams.get("physServerName")).setValue(val);
		}

		/// <summary>
		/// getPhysServerName
		/// </summary>
		/// <returns>a string of the name of the physical server</returns>
		public String getPhysServerName()
		{
			return(((ConnectorParam)m_conParams.get("physServerName")).getValue());
		}

		/// <summary>
		/// setPhysLoginName
		/// </summary>
		/// <param name="val">the login name</param>
		public void setPhysLoginName(String val)
		{
			((ConnectorParam)m_conParams.get("physLoginName")).setValue(val);
		}

		/// <summary>
		/// getPhysLoginName
		/// </summary>
		/// <returns>the login name</returns>
		public String getPhysLoginName()
		{
			return(((ConnectorParam)m_conParams.get("physLoginName")).getValue());
		}

		/// <summary>
		/// setPhysDatabaseName
		/// </summary>
		/// <param name="val">the database name</param>
		public void setPhysDatabaseName(String val)
		{
			((ConnectorParam)m_conParams.get("physDatabaseName")).setValue(val);
		}

		/// <summary>
		/// getPhysDatabaseName
		/// </summary>
		/// <returns>a string of the name of the database</returns>
		public String getPhysDatabaseName()
		{
			return(((ConnectorParam)m_conParams.get("physDatabaseName")).getValue());
		}

		/// <summary>
		/// setPhysPassword
		/// </summary>
		/// <param name="val">a string of the password</param>
		public void setPhysPassword(String val)
		{
			((ConnectorParam)m_conParams.get("physPassword")).setValue(val);
		}

		/// <summary>
		/// getPhysPassword
		/// </summary>
		/// <returns>a string of the database password</returns>
		public String getPhysPassword()
		{
			return(((ConnectorParam)m_conParams.get("physPassword")).getValue());
		}

		/// <summary>
		/// setDefSLXUserId
		/// </summary>
		/// <param name="val">a string of the SLX User ID</param>
		public void setDefSLXUserId(String val)
		{

			((ConnectorParam)m_conParams.get("defSLXUserId")).setValue(val);

		}// setDefSLXUserId

		/// <summary>
		/// getDefSLXUserId
		/// </summary>
		/// <returns>a string of the default SLX ID</returns>
		public String getDefSLXUserId()
		{
			return(((ConnectorParam)m_conParams.get("defSLXUserId")).getValue());

		}// getDefSLXUserId

		/// <summary>
		/// setDefSLXOwnerId
		/// </summary>
		/// <param name="val">a string of the SLX owner ID</param>
		public void setDefSLXOwnerId(String val)
		{
			((ConnectorParam)m_conParams.get("defSLXOwnerId")).setValue(val);
		}

		/// <summary>
		/// getDefSLXOwnerId
		/// </summary>
		/// <returns>a string of the SLX owner ID</returns>
		public String getDefSLXOwnerId()
		{
			return(((ConnectorParam)m_conParams.get("defSLXOwnerId")).getValue());
		}

		/// <summary>
		/// setDefSiteCode
		/// </summary>
		/// <param name="val">a string of the site code</param>
		public void setDefSiteCode(String val)
		{
			// This parameter may be missing from older saved settings, so it is created on demand,
			// as in the port accessors.
			ConnectorParam connectorParam = (ConnectorParam) m_conParams.get("defSiteCode");

			if(connectorParam == null )
			{
				connectorParam = new ConnectorParam(ConnectorParam.TYPE_STR,"defSiteCode","Default SLX Branch",
					"Sitecode ID to use for attachments");
				m_conParams.put(connectorParam.getKey(), connectorParam);
			}

			connectorParam.setValue(val);
		}

		/// <summary>
		/// getDefSiteCode
		/// </summary>
		/// <returns>the default site code</returns>
		public String getDefSiteCode()
		{
			ConnectorParam connectorParam = (ConnectorParam) m_conParams.get("defSiteCode");

			if(connectorParam == null )
			{
				connectorParam = new ConnectorParam(ConnectorParam.TYPE_STR,"defSiteCode","Default SLX Branch",
					"Sitecode ID to use for attachments");
				m_conParams.put(connectorParam.getKey(), connectorParam);
			}

			return(connectorParam.getValue());
		}

		/// <summary>
		/// getUseDirectCon
		/// </summary>
		/// <returns>a boolean stating whether or not to use an ODBC connection instead of the SLX OLEDB provider for read/write</returns>
		public Boolean getUseDirectCon()
		{
			// The comparison is case-sensitive: only "True" turns on direct mode, and a null value
			// would throw here.
			return ( (ConnectorParam)m_conParams.get("useDirectCon") ).getValue().Equals("True");
		}

		/// <summary>
		/// setUseDirectCon
		/// </summary>
		/// <param name="useDirect">boolean stating whether or not to use an ODBC connection instead of the SLX OLEDB provider for read/write</param>
		public void setUseDirectCon(Boolean useDirect)
		{
			if (useDirect)
			{
				((ConnectorParam)m_conParams.get("useDirectCon")).setValue("True");
			}
			else
			{
				((ConnectorParam)m_conParams.get("useDirectCon")).setValue("False");
			}
		}

		/// <summary>
		/// includeSystemTables - Should system tables be displayed in tables/fields picker
		/// </summary>
		/// <returns>a boolean stating whether or not to include system tables</returns>
		public override Boolean includeSystemTables()
		{
			return(false);
		}

		/// <summary>
		/// supportsMovePrevious - does this class return true for the supportsMovePrevious method
		/// </summary>
		/// <returns>boolean stating whether or not we support moving the pointer of this connector to the previous row/record</returns>
		public override Boolean supportsMovePrevious()
		{
			// Moving back to the previous row is supported only over a direct connection, not
			// through the SalesLogix provider.
			if(getUseDirectCon())
			{
				return(true);
			}
			return(false);
		}

		public override Boolean supportsGetUserInfo ()
		{
			return true;
		}

		public override Boolean supportsSQLUnicode ()
		{
			return true;
		}

		/// <summary>
		/// getServerSchemaConStr - this method returns a connection string we can use to get information about the database
		/// </summary>
		/// <returns>a string of the connection</returns>
		public override String getServerSchemaConStr()
		{
			StringBuilder sb = new StringBuilder();
			// Schema queries bypass the SalesLogix provider and go to SQL Server through SQLOLEDB
			// using the physical login.
			sb.Append("Provider=SQLOLEDB;Persist Security Info=False;User Id=" + getPhysLoginName() +
				";Password=" + getPhysPassword() + ";Data Source=" +
				getPhysServerName() );
			if(dlog.IsDebugEnabled)
			{
				// The log copy is rebuilt with the password masked, instead of logging the real
				// string.
				String connStr = "Provider=SQLOLEDB;Persist Security Info=False;User Id=" + getPhysLoginName() +
					";Password= ******;Data Source=" +
					getPhysServerName();
				dlog.Debug ("getServerSchemaConStr: " + connStr );
			}

			return sb.ToString();
		}

		/// <summary>
		/// getDatabaseSchemaConStr - this method returns a connection string we can use to get information about database tables and their fields
		/// </summary>
		/// <returns>a string of the connection</returns>
		public override String getDatabaseSchemaConStr()
		{
			StringBuilder conStr = new StringBuilder();

			conStr.Append("Provider=SQLOLEDB;Persist Security Info=False;User Id=" + getPhysLoginName() +
				";Password=" + getPhysPassword() + ";Data Source=" +
				getPhysServerName() );
			// An empty database name is still appended as an empty Initial Catalog; only null
			// leaves it out.
			if (getPhysDatabaseName() != null)
			{
				conStr.Append(";Initial Catalog=" + getPhysDatabaseName());
			}

			if (dlog.IsDebugEnabled)
			{
				String logStr = "Provider=SQLOLEDB;Persist Security Info=False;User Id=" + getPhysLoginName() +
					";Password= ******;Data Source=" +
					getPhysServerName();
				if (getPhysDatabaseName() != null)
				{
					logStr += ";Initial Catalog=" + getPhysDatabaseName();
				}
				dlog.Debug( "getDatabaseSchemaConStr: " + logStr);
			}

			return conStr.ToString();
		}

		/// <summary>
		/// Get a DbProviderFactory for doing database specific stuff
		/// </summary>
		public override DbProviderFactory getProviderFactory()
		{
			if(m_providerFactory == null)
			{
				if (dlog.IsDebugEnabled)
				{
					dlog.Debug ("ConnectorSLXBase.getProviderFactory returning System.Data.OleDb");
				}
				// The factory is looked up once and cached for later calls.
				m_providerFactory = DbProviderFactories.GetFactory("System.Data.OleDb");
			}
			return m_providerFactory;
		}

		/// <summary>
		/// getDataConStrNET
		/// </summary>
		/// <returns>a .NET version of a database connection string</returns>
		public override String getDataConStrNET()
		{
			// SalesLogix connectors do not provide a .NET-style data connection string.
			throw new MVException( MVErrors.NOTIMPLEMENTED, "ConnectorSLXBase.getDataConStrNET" );
		}

	}
}
