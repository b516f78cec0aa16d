/*
 * Provides the physical-database layer over a ConnectorSFDC_sql connector. It registers tables in
 * the connector's database definition, builds a cached list of SFDCUserInfo entries from the user
 * table, reads a server name for the license string and tests connectivity. Querying goes through
 * the base class's query and queryAL helpers.
 */
using System;
using System.Collections;
using System.Threading.Tasks;

using log4net;

using com.peltatec.inaport.config;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.sfdc
{
	/// <summary>
	/// Summary description for SFDCPhysDB.
	/// </summary>
	public class SFDCPhysDB : PhysDB
	{
		static ILog dlog = LogManager.GetLogger("debug." + typeof(SFDCPhysDB).FullName);
		/// <summary>
		/// Filled by the first getUserInfo call and null until then; every later call returns this
		/// same list without querying again.
		/// </summary>
		private ArrayList m_userInfoList = null;
		private ConnectorSFDC_sql m_con;

		//-----------------------------------------------------------------------
		public SFDCPhysDB(ConnectorBase m_conBase) : base(m_conBase)
		{
			// The cast throws InvalidCastException for any other connector type, so this class
			// works only with ConnectorSFDC_sql.
			this.m_con = (ConnectorSFDC_sql) m_conBase;
		}
		//-----------------------------------------------------------------------
		public override async Task init() {
			await base.init();
		}
		//-----------------------------------------------------------------------

		public override void close() {
			base.close();
		}

		//-----------------------------------------------------------------------

		public override ITRecordSchema getRecordSchema(string tableName) {
			//ensure table in schema
			if (dlog.IsDebugEnabled) {
				dlog.Debug("getRecordSchema: tableName = " + tableName);
			}
			ITRecordSchema recSchema = base.getRecordSchema(tableName);

			DDDatabase ddb = this.m_conBase.getDatabaseDef();
			// The table is added, with its name as both arguments, only when the definition lacks
			// it, so repeated calls leave a single entry.
			if (ddb.getTable(tableName) == null) {
				ddb.addTable(tableName, tableName, "");
			}

			return recSchema;
		}

		//-----------------------------------------------------------------------

		public override ArrayList getUserInfo() { 
			if (dlog.IsDebugEnabled) {
				dlog.Debug("getUserInfo:  calls getDataCon()");
			}
			
			if ( this.m_userInfoList == null) {
				
				ArrayList infoList = new ArrayList();
				
				string query = "SELECT id, alias, firstname,  lastname FROM user";
				
				// Each row is a string array in select order (id, alias, firstname, lastname), and
				// the text NULL_VALUE is treated as an empty column; rows whose id is NULL_VALUE
				// are skipped.
				ArrayList userInfo = queryAL(query);
				for (int x = 0; x < userInfo.Count; x++)   {
					string[] vals = (string[])userInfo[x];
					
					if(!vals[0].Equals("NULL_VALUE")) {
						SFDCUserInfo info = new SFDCUserInfo();
						info.setId(vals[0]);
						info.setLogin(vals[1].Trim());
						string firstname = null;
						if(!vals[2].Equals("NULL_VALUE")) {
							firstname = vals[2].Trim();
						}
						else {
							firstname = "";
						}
						
						string lastname = null;
						if(!vals[3].Equals("NULL_VALUE")) {
							lastname = vals[3].Trim();
						}
						else {
							lastname = "";
						}
						
						// Example: first name 'Ann' and last name 'Lee' give 'Ann Lee', while a
						// blank first name gives just 'Lee' with no leading space.
						string full = null;
						if(firstname.Equals("")) {
							full = lastname;
						}
						else {
							full = firstname + " " + lastname;
						}
						
						info.setFullName(full);
						infoList.Add(info);
					}
				}
				
				this.m_userInfoList = infoList;
			}
			
			if (dlog.IsDebugEnabled) {
				dlog.Debug("getUserInfo:  exit");
			}
			
			return this.m_userInfoList;
		}

		//-------------------------------------------------------
		public override string getLicenseStr() { 
			string licVal = "";
			string[][] retData;
			
			retData = query("SELECT @@SERVERNAME AS SERVERNAME");
			
			// Returns the first column of the first row, or null when the query yields no rows.
			if(retData.Length > 0) {
				licVal = retData[0][0];
			}
			else {
				return null;
			}
			
			return licVal;
		}

		//-------------------------------------------------------

		public override bool testConnection() { 
			try {
				if (dlog.IsDebugEnabled) {
					dlog.Debug("testConnection: Testing Connection now.");
				}
				// Opening the data connection is the test, and any exception gives false; on
				// success the connection is closed and the field cleared.
				getDataCon();
				m_dataCon.Close();
				m_dataCon = null;
			} 
			catch(Exception ee) {
				if (dlog.IsDebugEnabled) {
					dlog.Debug("testConnection: Connection Failed, Exception Message = " + ee.Message);
				}
				return false;
			}
			return true;
		}
		//-----------------------------------------------------------------------
	}
}
