using System;
using System.Xml;
using System.Data.Common;

using com.peltatec.inaport;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	  ///  Connector for SalesLogix 6.2 on SQL Server.
	  /// </summary>
	  public class ConnectorSLX62SQL : ConnectorSLX6SQL
	  {
		  static private log4net.ILog dlog =
			  log4net.LogManager.GetLogger("debug." + typeof(ConnectorSLX62SQL).FullName);

		  /// <summary>
		  /// Built once per instance and never rebuilt, so later changes to login, server, database
		  /// or port do not reach getDataConStr.
		  /// </summary>
		  private string m_dataConStr;  // Allows us to cache this string once calculated.

		  /// <summary>Constructor</summary>
		  public ConnectorSLX62SQL()
			  : base()
		  {
			  setKey("SLX62SQL");
		  }
  
		  public override object deepCopy() 
		  {
			  return (ConnectorSLX62SQL)base.deepCopy();
		  }
  
		  /// <summary>
		  /// Save the connector definition to an XML "connector" element.
		  /// </summary>
		  public override XmlElement	save(XmlDocument doc, string objName)
		  {
			  XmlElement parentNode;

			  parentNode = base.save(doc, objName);

			  // no extensions needed in this case
			  return parentNode;
		  }

		  /// <summary>
		  /// Load a connector definition from an XML "connector" element.
		  /// This is an 'object' return so we can override.
		  /// </summary>
		  public override System.Object load(System.Xml.XmlNode root)
		  {
			  // bootstrap
			  return load(this, root);
		  }

		  /// <summary>
		  /// Load a connector definition from an XML node.
		  /// </summary>
		  public Object load(ConnectorSLX62SQL cb, System.Xml.XmlNode root)
		  {
			  // nothing to do here beyond the base class
			  return base.load(cb, root);
		  }

		  /// <summary>
		  /// Get a String containing the server level database connection parameters.
		  /// This is used when the engine is working with server based objects such as
		  /// user lists, server info, or database name lists etc.
		  /// </summary>
		  public override String getAliasServerSchemaConStr()
		  {
			  // The physical layer will work out the connection parameters it needs to get
			  // a list of tables 
			  String tmpCPN = getSLXPortNumber();
			  // An empty port defaults to 1706, and that default is also saved into the
			  // parameters.
			  if (tmpCPN == null || tmpCPN.Equals(""))
			  {
				  tmpCPN = "1706";
				  setSLXPortNumber(tmpCPN);
			  }

			  // Uses the physical login together with the base server and the fixed catalog
			  // NO_ALIAS, so the alias list can be read without choosing a database.
			  String tmpConStr = "Provider=SLXOLEDB.1;User Id=" + getPhysLoginName() + ";Password=" + getPhysPassword() +
				  ";Data Source=" + getBaseServerName() +
				  ";Initial Catalog=NO_ALIAS;Extended Properties=\"PORT=" + tmpCPN + ";Log=ON\"";

			  // usually just for debugging.
			  if (dlog.IsDebugEnabled) dlog.Debug("getAliasServerSchemaConStr: server " + getBaseServerName() + ", port " + tmpCPN);
			  return tmpConStr;
		  }

		  /// <summary>
		  /// Get a String containing the database connection parameters.
		  /// </summary>
		  public override String getDataConStr()
		  {
			  String tmpCPN = getSLXPortNumber();
			  if (tmpCPN == null || tmpCPN.Equals(""))
			  {
				  tmpCPN = "1706";
				  setSLXPortNumber(tmpCPN);
			  }

			  // called once, then cached
			  if (m_slxRWPassword == null)
			  {
				  if (dlog.IsDebugEnabled) dlog.Debug("getDataConStr: m_slxRWPassword is null, so we need to go and get it.");
				  // Fetching the RW password goes through the physical DB and may connect to the
				  // server. It requires getPhysDB to return an SLXPhysDB, or the cast throws.
				  m_slxRWPassword = ((com.peltatec.inaport.db.saleslogix.SLXPhysDB)getPhysDB()).getRWPassword();
			  }

			  if (m_dataConStr == null)
			  {
				  // "Data Source= " includes a space after '='. The RW password is embedded inside
				  // the quoted Extended Properties.
				  m_dataConStr = "Provider=SLXOLEDB.1;User Id=" + getBaseLoginName() + ";Password=" + getBasePassword() +
					  ";Data Source= " + getBaseServerName() + ";Initial Catalog=" + getBaseDatabaseName() +
					  ";Extended Properties=\"RWPass=" + m_slxRWPassword + ";PORT=" + tmpCPN + ";Log=ON\"";
				  if (dlog.IsDebugEnabled) dlog.Debug("getDataConStr: dataConStr built for server " + getBaseServerName() + ", database " + getBaseDatabaseName());

			  }
			  return m_dataConStr;
		  }

		  public override String getRWPasswordConStr()
		  {
			  String tmpCPN = getSLXPortNumber();
			  if (tmpCPN == null || tmpCPN.Equals(""))
			  {
				  tmpCPN = "1706";
				  setSLXPortNumber(tmpCPN);
			  }
			  // Identical to getDataConStr except for RWPass, since this string is the one used
			  // before the RW password is known.
			  String conStr = "Provider=SLXOLEDB.1;User Id=" + getBaseLoginName() + ";Password=" + getBasePassword()
				  + ";Data Source=" + getBaseServerName() + ";Initial Catalog=" + getBaseDatabaseName() 
				  + ";Extended Properties=\"PORT=" + tmpCPN + ";Log=ON\"";
			  if (dlog.IsDebugEnabled) dlog.Debug("getRWPasswordConStr: conStr built for server " + getBaseServerName() + ", database " + getBaseDatabaseName());
			  return conStr;
		  }

		  /// <summary>
		  /// Indicates whether or not the connector wants the tableschema added to the
		  /// tablename.
		  /// </summary>
		  /// <returns> true if the table schema is used in the table name.
		  /// </returns>
		  public override bool getUseTableSchemaInName()
		  {
			  ConnectorParam cp = (ConnectorParam)m_conParams.get("UseTableSchemaInName");
			  if (cp == null)
			  {
				  cp = new ConnectorParam(ConnectorParam.TYPE_BOOL, "UseTableSchemaInName", 
					  "Use table schema in name", "Use table schema in name");
				  cp.setValue(false);
				  // Defaults to false, and the default is stored so that a save records it.
				  m_conParams.put(cp);
			  }
			  return cp.getBoolValue();
		  }

		  /// <summary>Get the distinct ID for this type of connector.</summary>
		  public override int getID()
		  {
			  return 201;
		  }

		  /// <summary>
		  /// Get the physical database object
		  /// </summary>
		  public override PhysDB getPhysDB()
		  {
			  if (m_physDB == null)
			  {
				  // SLX62ORA inherits this, so it also uses the 6.2 physical DB.
				  m_physDB = new com.peltatec.inaport.db.saleslogix.SLXPhysDB_62(this);
			  }
			  return m_physDB;
		  }
	  }
}
