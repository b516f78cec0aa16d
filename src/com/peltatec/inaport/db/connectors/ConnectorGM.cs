/*
 * Connects to a contact set plus a GMBase store and a GMSys directory. The flags isContactSetSQL
 * and isGMBaseSQL choose for each store between a SQL Server connection (SqlClient) and dBase
 * files reached through the ODBC dBase driver (Odbc); GMSys always uses the dBase form. Provider
 * factories are created lazily per store and cached. Most parameter setters close and discard the
 * cached physical database (m_physDB), so the next getPhysDB builds a fresh GMPhysDB from the new
 * settings. validateLicEntry compares a licence key with the licence string read through that
 * physical database.
 */
using System;
using System.Data.Common;

using Cursor=System.Windows.Forms.Cursor;
using Cursors=System.Windows.Forms.Cursors;
using log4net;


using com.peltatec.utils.config;
using com.peltatec.utils;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.goldmine;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.license;

namespace com.peltatec.inaport.db.connectors{
	/// <summary>
	/// This class connects GoldMine contact set and GoldMine base tables, held either in SQL Server or in dBase files.
	/// </summary>
	public class ConnectorGM : ConnectorBase{
		
		/// <summary>
		/// One lazily created factory per store; each is chosen from its SQL flag on the first call
		/// and then reused.
		/// </summary>
		private System.Data.Common.DbProviderFactory m_providerFactoryGMBase = null;
		private System.Data.Common.DbProviderFactory m_providerFactoryCont = null;
		private System.Data.Common.DbProviderFactory m_providerFactoryGMSys = null;

		/// <summary>
		/// Every entry is keyed by its second argument, which is the string the getters and setters
		/// below use; the password is held as TYPE_CRYPTSTR.
		/// </summary>
		private ConnectorParam[] initParams = new ConnectorParam[]{
			new ConnectorParam(ConnectorParam.TYPE_STR, "bdeLoginName", "GoldMine User ID", "User login name"), 
			new ConnectorParam(ConnectorParam.TYPE_CRYPTSTR, "bdePassword", "GoldMine User Password", "User login password"), 
			new ConnectorParam(ConnectorParam.TYPE_STR, "bdeGMBase", "GMBase directory/database", "Name or path for data source"), 
			new ConnectorParam(ConnectorParam.TYPE_STR, "bdeContactSet", "Contact set directory/database", "Name of database in data source"), 
			new ConnectorParam(ConnectorParam.TYPE_STR, "bdeContactSetShort", "Contact set name short form", "Name of database in data source"), 

			new ConnectorParam(ConnectorParam.TYPE_STR, "gmbaseDatabaseName", "GM Base Database name", "Name of database in for GM Base data source"),
			new ConnectorParam(ConnectorParam.TYPE_STR, "csDatabaseName", "Database name", "Name of database in data source"),
			new ConnectorParam(ConnectorParam.TYPE_INT, "csTimeout", "Connection Timeout", "Timeout in seconds when attempting to open connection"),
			new ConnectorParam(ConnectorParam.TYPE_STR, "csUserNotes", "User notes", "Notes entered by the user"),
		
			new ConnectorParam(ConnectorParam.TYPE_BOOL, "isGMBaseSQL", "GM Base Is SQL", "Is the GMBase database held in SQL Server"),
			new ConnectorParam(ConnectorParam.TYPE_BOOL, "isContactSetSQL", "ContactSet is SQL", "Is the Contact Set database held in SQL Server")
		};
		private DDDatabase m_DDDatabase;
		GMTableFactory m_tblFactory;
		
		//############
		//#### Constructor ####
		public ConnectorGM(){

			// Registration has to come before setIsContactSetSQL and setIsGMBaseSQL, which fetch
			// their entries by key and would throw NullReferenceException on a missing one.
			for (int i=0;i<initParams.Length;i++)
				m_conParams.put(initParams[i].getKey(), initParams[i]);	

			m_DDDatabase = new GMDDDatabase();

			// Both stores default to the dBase/ODBC form; ConnectorGM7 switches both to SQL
			// Server.
			setIsContactSetSQL(false);
			setIsGMBaseSQL(false);
		}

		//############
		//#### Connector type parameter methods - to be overridden by subclasses ####
		//this is a method to overide the clone() method and do a deep copy of both 
		//the current classes and the parents vars
		public override Object deepCopy(){
			return (ConnectorGM) base.deepCopy();
		}

		public override  int getID(){
			return Connector.TYPE_GOLDMINE;//1400;
		}

		public override  string getTypeDesc(){
			return "GoldMine";
		}

		public override  string getTypeNotes(){
			return "GoldMine";
		}
    
		public override Int32 getDSType(){
			return DSO_GEN_LIST;
		}
		public override IntToStr[] getDSList(){
			throw new MVException(MVErrors.NOTIMPLEMENTED);
		}

		public override  string getDSDesc(){
			return "Select the contact set to use"; 
		}

		public string getDBDesc(){
			return "";
		}

		public override bool supportsTransactions(){
			return false;
		}

		public override bool supportsGetUserInfo(){
			return true;
		}

		public override DbProviderFactory getProviderFactory()
		{
			// The contact-set factory is the connector's main factory, matching getDataConStr,
			// which returns the contact-set string.
			return getProviderFactoryCont();
		}
		public override string getDataConStrNET(){
			throw new MVException(MVErrors.NOTIMPLEMENTED, new string[]{"ConnectorGM.getDataConStrNET"});
		}

		/// <summary>
		/// The factory is picked from getIsGMBaseSQL on the first call and kept in
		/// m_providerFactoryGMBase from then on.
		/// </summary>
		public DbProviderFactory getProviderFactoryGMBase(){
			if (m_providerFactoryGMBase == null) 
			{
		
				if (getIsGMBaseSQL()) 
				{
					m_providerFactoryGMBase = DbProviderFactories.GetFactory("System.Data.SqlClient"); //machine config needed
				} 
				else 
				{
					m_providerFactoryGMBase = DbProviderFactories.GetFactory("System.Data.Odbc");
				}

			} 
			return m_providerFactoryGMBase;
		}
		/// <summary>
		/// setIsContactSetSQL clears m_providerFactoryCont, so the next call picks SqlClient or
		/// Odbc again from the new flag.
		/// </summary>
		public DbProviderFactory getProviderFactoryCont(){
			if (m_providerFactoryCont == null) 
			{
		
				if (getIsContactSetSQL()) 
				{
					m_providerFactoryCont = DbProviderFactories.GetFactory("System.Data.SqlClient"); //machine config needed
				} 
				else 
				{
					m_providerFactoryCont = DbProviderFactories.GetFactory("System.Data.Odbc");
				}

			} 
			return m_providerFactoryCont;
		}

		public DbProviderFactory getProviderFactoryGMSys(){
			if (m_providerFactoryGMSys == null) 
			{
				m_providerFactoryGMSys = DbProviderFactories.GetFactory("System.Data.Odbc");
			} 
			return m_providerFactoryGMSys;
		}

		public override string getServerSchemaConStr(){

			// In SQL mode this returns a server-level string with no Initial Catalog. In dBase
			// mode it points the ODBC driver at the GMBase directory with the same driver id and
			// FIL as the GMSys and contact-set strings.
			if (getIsGMBaseSQL()) 
			{
				getGMBaseDatabase();
				return "Data Source=" + getBaseServerName() + ";User Id=" + getBaseLoginName() + ";Password=" + getBasePassword();
			} 
			else 
			{
				string gmBaseDir = getBDEGMBase();
				return "Provider=MSDASQL;Driver={Microsoft dBase Driver (*.dbf)};" +  
					"DriverId=533;" + 
					"FIL=dBase 5;" + 
					"DBQ=" + gmBaseDir + ";" +
					"Extended Properties=TEXT;" + 
					"CharacterSet=1250;" + 
					"Locale=All;" + 
					"DefaultDir=" + gmBaseDir;
			}
		}
		public override string getDatabaseSchemaConStr(){
			return getDataConStr();
		}
		public override string getDataConStr(){
			return getDataConStrCont();
		}
		/// <summary>
		/// Rejects SQL that names tables starting with an underscore after FROM, INTO or UPDATE.
		/// Only those exact, case-sensitive substrings with a single space are matched; e.g.
		/// "SELECT * FROM _x" throws, and any other statement is returned unchanged.
		/// </summary>
		public override string checkSql(string sql){
			if (sql.IndexOf("FROM _") != -1 || sql.IndexOf("INTO _") != -1 || sql.IndexOf("UPDATE _") != -1)
			{
				throw new MVException(MVErrors.GM_NOLOGICALTBLSINSQL);
			}

			return sql;
		}

		public string getDataConStrGMBase()
		{
			return getDataConStrNETGMBase();
		}
		public string getDataConStrNETGMBase()
		{
			// In SQL mode a null GMBase database name becomes an empty Initial Catalog instead of
			// the text "null".
			if (getIsGMBaseSQL()) 
			{
				string catalog = getGMBaseDatabase();
				if (catalog == null)
					catalog = "";
				return "Data Source=" + getBaseServerName() + ";Initial Catalog=" + catalog + ";User Id=" + getBaseLoginName() + ";Password=" + getBasePassword(); 
			} 
			else 
			{
				string gmBaseDir = getBDEGMBase();
				return "Provider=MSDASQL;Driver={Microsoft dBase Driver (*.dbf)};" +  
					"DriverId=533;" + 
					"FIL=dBase 5;" + 
					"DBQ=" + gmBaseDir + ";" +
					"Extended Properties=TEXT;" + 
					"CharacterSet=1250;" + 
					"Locale=All;" + 
					"DefaultDir=" + gmBaseDir;
			}
		}
		public string getDataConStrGMSys()
		{
			// The GMSys directory is stored in the base database name, so no separate parameter is
			// needed.
			string gmSysDir = getGMSysDir();
			return "Provider=MSDASQL;Driver={Microsoft dBase Driver (*.dbf)};" +  
				"DriverId=533;" + 
				"FIL=dBase 5;" + 
				"DBQ=" + gmSysDir + ";" +
				"Extended Properties=TEXT;" + 
				"CharacterSet=1250;" + 
				"Locale=All;" + 
				"DefaultDir=" + gmSysDir;
		}
		public string getDataConStrCont()
		{
			return getDataConStrNETCont();
		}
		public string getDataConStrNETCont()
		{

			// Same SQL/dBase split as the GMBase string, but driven by the contact-set flag and
			// database name.
			if (getIsContactSetSQL()) 
			{
				string catalog = getCSDatabase();
				if (catalog == null)
					catalog = "";
				return "Data Source=" + getBaseServerName() + ";Initial Catalog=" + catalog + ";User Id=" + getBaseLoginName() + ";Password=" + getBasePassword();
			} 
			else 
			{
				string contSetDir = getBDEContSet();
				// One trailing backslash is trimmed, e.g. "C:\cs\" becomes "C:\cs", before the
				// path is used for both DBQ and DefaultDir.
				if (contSetDir.EndsWith("\\")) 
					contSetDir = contSetDir.Substring(0, contSetDir.Length-1);
				return"Provider=MSDASQL;Driver={Microsoft dBase Driver (*.dbf)};" +  
					"DriverId=533;" + 
					"FIL=dBase 5;" + 
					"DBQ=" + contSetDir + ";" +
					"Extended Properties=TEXT;" + 
					"CharacterSet=1250;" + 
					"Locale=All;" + 
					"DefaultDir=" + contSetDir;
			}
		}

		/// <summary>
		/// Built on demand with this connector, so it reads whatever parameters are current.
		/// Setters that set m_physDB to null make the next call build a new one.
		/// </summary>
		public override PhysDB getPhysDB(){
			if (m_physDB == null){
				m_physDB = new GMPhysDB(this);
			}
			return m_physDB;
		}

		public override string getLicenseStr(){
			// Getting the licence string may create the physical database through getPhysDB.
			return getPhysDB().getLicenseStr();
		}
		public override TableFactory getTableFactory()
		{
			if (m_tblFactory == null)
				m_tblFactory = new GMTableFactory();
			return m_tblFactory;
		}
		public override DDDatabase getDatabaseDef(){
			return m_DDDatabase;
		}
		public override bool includeSystemTables(){
			return false;
		}
		/// <summary>
		/// Checks the base login name and password, not the bde* parameters; both must be non-null
		/// and non-empty.
		/// </summary>
		public override bool readyToConnect(){
			string bdeLogin = getBaseLoginName();
			string bdePassword = getBasePassword();
			if (bdePassword == null || bdePassword.Equals("") || bdeLogin == null || bdeLogin.Equals(""))
				return false;
			return true;
		}

		public override bool isConSQLServerBased(){
			return true;
		}
		public bool isSQLIdentityType(string tableName, string fieldName){
			return false;
		}

		public string getBDELoginName(){
			return ((ConnectorParam)m_conParams.get("bdeLoginName")).getValue();
		}
		/// <summary>
		/// Closes any open physical database; m_physDB = null is outside the if despite its
		/// indentation, so the cache is always cleared. The other bde*, csDatabaseName and
		/// gmbaseDatabaseName setters below do the same.
		/// </summary>
		public void setBDELoginName(string val){
				if(m_physDB != null)
					m_physDB.close();
					m_physDB = null;
				((ConnectorParam)m_conParams.get("bdeLoginName")).setValue(val);
		}
		public string getBDEPassword(){
			return ((ConnectorParam)m_conParams.get("bdePassword")).getValue();
		}
		public void setBDEPassword(string val){
			if(m_physDB != null)
				m_physDB.close();
				m_physDB = null;
			((ConnectorParam)m_conParams.get("bdePassword")).setValue(val);
		}
		
		public string getGMSysDir()
		{
			return getBaseDatabaseName();
		}
		public void setGMSysDir(string sysDir)
		{
			setBaseDatabaseName(sysDir);
		}
		
		public string getBDEGMBase(){
			return ((ConnectorParam)m_conParams.get("bdeGMBase")).getValue();
		}
		public void setBDEGMBase(string val){
			if(m_physDB != null)
				m_physDB.close();
				m_physDB = null;
			((ConnectorParam)m_conParams.get("bdeGMBase")).setValue(val);
		}
		public string getBDEContSet(){
			return ((ConnectorParam)m_conParams.get("bdeContactSet")).getValue();
			
		}
		public void setBDEContSet(string val){
			if(m_physDB != null)
				m_physDB.close();
				m_physDB = null;
			((ConnectorParam)m_conParams.get("bdeContactSet")).setValue(val);
		}

		public string getBDEContSetShort(){
			return ((ConnectorParam)m_conParams.get("bdeContactSetShort")).getValue();
		}
		public void setBDEContSetShort(string val){
			if(m_physDB != null)
				m_physDB.close();
				m_physDB = null;
				((ConnectorParam)m_conParams.get("bdeContactSetShort")).setValue(val);
		}

		public string getCSDatabase(){
			return ((ConnectorParam)m_conParams.get("csDatabaseName")).getValue();
		}
	
		public void setCSDatabase(string val){
			if(m_physDB != null){
				m_physDB.close();
			}
			m_physDB = null;
			((ConnectorParam)m_conParams.get("csDatabaseName")).setValue(val);
		}
		public string getGMBaseDatabase(){
			return ((ConnectorParam)m_conParams.get("gmbaseDatabaseName")).getValue();
		}
		public void setGMBaseDatabase(string val){
			if(m_physDB != null)
				m_physDB.close();
				m_physDB = null;
				((ConnectorParam)m_conParams.get("gmbaseDatabaseName")).setValue(val);
		}
		public bool getIsGMBaseSQL(){
			// Flags are stored as the strings "True"/"False"; the exact, case-sensitive comparison
			// reads any other text as false.
			return ((ConnectorParam)m_conParams.get("isGMBaseSQL")).getValue().Equals("True");
		}
		public void setIsGMBaseSQL(bool val){
			if (val) {
				((ConnectorParam)m_conParams.get("isGMBaseSQL")).setValue("True");
			} else {
				((ConnectorParam)m_conParams.get("isGMBaseSQL")).setValue("False");
			}
		}
		public bool getIsContactSetSQL(){
			return ((ConnectorParam)m_conParams.get("isContactSetSQL")).getValue().Equals("True");
		}
		public void setIsContactSetSQL(bool val){
			// Clearing the cached contact-set factory makes the next getProviderFactoryCont follow
			// the new flag.
			m_providerFactoryCont = null;
			if (val) {
				((ConnectorParam)m_conParams.get("isContactSetSQL")).setValue("True");
			} else {
				((ConnectorParam)m_conParams.get("isContactSetSQL")).setValue("False");
			}
		}

		//Overridden Method 
		public override void validateLicEntry(string keyCode){
			// The core number is the text after the first '-' at index 2 or later, up to the next
			// '-'. Example: "AB-1234-XY" gives startPos 3, remainder "1234-XY", endPos 4, gmNo
			// "1234". If there is no such '-', IndexOf returns -1 and startPos 0 keeps the whole
			// string.
			string gmLicNo = getLicenseStr();
			string gmNo = gmLicNo;
			int startPos = gmLicNo.IndexOf('-', 2) + 1;
			gmNo = gmLicNo.Substring(startPos);
			int endPos = gmNo.IndexOf('-'); // end posn is index of first '-' in the remainder.

			if (endPos != -1)
				gmNo = gmNo.Substring(0, endPos);	//assign sub string up to end position
			
			string ipLicVal = keyCode;

			// "None" in any letter case, or an empty key, is rejected before any other check.
			if(ipLicVal.Equals("None", StringComparison.OrdinalIgnoreCase) || ipLicVal.Equals("", StringComparison.OrdinalIgnoreCase)) {
				throw new MVException(33519, new string[]{"", ""});	// just shout
			}

			string target = IPLicenseMgr.getLicenseMgr(null).getTarget();
			dlog.Debug("validateLicEntry: target: "+target);

			// check core license number is found within Peltatec license number.
			if ( ipLicVal.IndexOf(gmNo) == -1){
				throw new MVException(33500);
			}
			// For the three sub-site targets, both the licence string and the key must start with
			// 'S' or 'U'. Only the V5/V6 target also looks up the site name, lowercased, within
			// the lowercased key.
			if (target.Equals("GoldMine V5.x, V6.x S/U", StringComparison.OrdinalIgnoreCase) 
				|| target.Equals("GoldMine V7.x S/U", StringComparison.OrdinalIgnoreCase)
				|| target.Equals("GoldMine V7.x, GMPE S/U", StringComparison.OrdinalIgnoreCase)){
				// double-check that the GoldMine license No. begins with 'S' or 'U'
				// otherwise throw wrong-target of license exception
				if(!gmLicNo.StartsWith("S") && !gmLicNo.StartsWith("U")){
					dlog.Debug("validateLicEntry: target is sub-site and GM license does not start with S/U");
					throw new MVException(33517);
				}
				if(!ipLicVal.StartsWith("S") && !ipLicVal.StartsWith("U")){
					dlog.Debug("validateLicEntry: target is sub-site and inaportLicKeyVal does not start with S/U");
					throw new MVException(33517);
				}
				if(target.Equals("GoldMine V5.x, V6.x S/U", StringComparison.OrdinalIgnoreCase) ){
					string siteName = ((GMPhysDB)getPhysDB()).getGMSiteName().ToLower();
					if (ipLicVal.ToLower().IndexOf(siteName) == -1){
						dlog.Debug("validateLicEntry: SiteName does not match license. SiteName from GoldMine is: "+
							siteName );
						return;
					}
				}else{
					return;
				}
			}else {
				// neither the GoldMine serial No. nor the license key may begin with 'S' for a non sub-site target
				if(gmLicNo.StartsWith("S") || ipLicVal.StartsWith("S")){
					throw new MVException(33518);
				}
			}
			return;

		}
		/// <summary>
		/// A static logger named "debug." plus the full type name, shared by all instances.
		/// </summary>
		private static ILog dlog = LogManager.GetLogger("debug."+typeof(ConnectorGM).FullName);

	};
	
}
