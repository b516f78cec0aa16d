/*
 * Exposes a Hubspot portal through the PhysDB interface, with contacts, contact lists, owners and
 * engagements playing the part of tables. The constructor stores the connector in a static
 * per-portal cache, builds an OAuth token from it, and creates the Hubspot_Adapter that the
 * instance methods use for their Hubspot calls. getTableSet loads contact lists once into a
 * dictionary keyed by lower-cased name, and Insert, Update and getRecord use it to turn a table
 * name into a list id. For reading, openSource parses the SQL and resets the cursor; getRecord
 * then fetches the whole result into a cache on its first call and serves rows by index. Insert
 * and Update turn an ITRecord into an HSRecord, handle list membership through vf_ control fields,
 * and report failures as DBRowException. close writes the token back to the global configuration
 * when the access token no longer matches the one read at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using com.peltatec.IP_Hubspot;
using com.peltatec.IP_Hubspot.Models;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;
using static com.peltatec.utils.SqlUtils;
using log4net;
using Nito.AsyncEx;
using Nito.AsyncEx.Synchronous;

namespace com.peltatec.inaport.db.hubspot
{
	public class HSPhysDB : PhysDB
	{
		/// <summary>
		/// Every use is guarded by IsDebugEnabled except in getSourceRecSchema and getRecord, which
		/// log unconditionally.
		/// </summary>
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(HSPhysDB).FullName);

		/// <summary>
		/// Static, so it is shared by every instance; the constructor locks it while it writes and
		/// reads it.
		/// </summary>
		private static Dictionary<string, ConnectorHubspot> m_conCache = new Dictionary<string, ConnectorHubspot>();

		// **** Parent Record Fields ****
		private int m_curPageNo = -1;
		/// <summary>
		/// Set to -1 by both openSource overloads.
		/// </summary>
		private int m_curPageRecNo = -1;
		private int m_srcPageSize = -1;

		/// <summary>
		/// Taken from the shared cache, so it is the last connector registered for this portal.
		/// </summary>
		ConnectorHubspot m_con = null;
		Hubspot_Adapter m_hs = null;

		/// <summary>
		/// Holds the token in use; the two fields below are snapshots from construction that close
		/// compares against.
		/// </summary>
		HSOAuthToken    m_token;
		string          m_originalToken;
		DateTime        m_originalExpires;

		/// <summary>
		/// Set only on the path where close persists the token, so a close that persists nothing
		/// can run again.
		/// </summary>
		bool m_isClosed = false;

		/// <summary>
		/// Null until getTableSet first succeeds. Keys are lower-cased list names, and when names
		/// collide the first list wins.
		/// </summary>
		private Dictionary<string, ContactList> m_contactLists;

		/// <summary>
		/// Filled once by getUserInfo and returned as the same instance on later calls.
		/// </summary>
		private ArrayList m_userInfoList;

		/// <summary>
		/// Holds the resStatus from the last successful Insert, as a string.
		/// </summary>
		private string m_lastInsertedID;

		/// <summary>
		/// False while an Insert is running and after one fails; true only once Insert completes.
		/// </summary>
		private bool m_wasInserted;

		// NextGen Fields
		private SqlElements m_srcSqlElts;

		/// <summary>
		/// Field2 of the first WHERE condition, or null when there is none; getRecord passes it to
		/// the contact search.
		/// </summary>
		private string      m_searchTerm = null;
		/// <summary>
		/// All rows of the current source. Null means the next getRecord call fetches them again.
		/// </summary>
		private List<ITRecord> m_recCache;

		// *********************
		// Constructors

		public HSPhysDB(ConnectorBase con) : base(con)
		{
			// Any connector that is not a ConnectorHubspot makes this cast throw
			// InvalidCastException.
			ConnectorHubspot c = (ConnectorHubspot)con;

			// The lock keeps concurrent constructors from interleaving on the shared dictionary; a
			// later connector for the same portal replaces an earlier one.
			lock (m_conCache) {
				m_conCache[c.PortalId] = c;

				// From here on the cached connector is used: the one passed in last for the portal.
				m_con = m_conCache[c.PortalId];
			}

			// Setup OAuth Token
			if (string.IsNullOrEmpty(m_con.OAuthCode) is false) {
				// Snapshot of the stored token and expiry, used by close to tell whether the token
				// changed during the session.
				m_originalToken   = m_con.OAuthToken;
				m_originalExpires = m_con.OAuthExpires;

				m_token = new HSOAuthToken() {
					Code         = m_con.OAuthCode, 
					AccessToken  = m_con.OAuthToken, 
					RefreshToken = m_con.OAuthRefresh, 
					Expires      = m_con.OAuthExpires
				};
			}
			else {

				// An OAuth code is required, so without one no adapter is created.
				throw new MVException(MVErrors.HS_NOTOKEN);

			}

			// Secrets pass through maskSecret, so the log shows only whether each value is
			// present.
			if (dlog.IsDebugEnabled)
				dlog.DebugFormat("HSPhydDB.ctor: PortalId: {0}  Access Code: {1}  Token: {2}  Expires: {3}", 
					m_con.PortalId, maskSecret(m_token.Code), maskSecret(m_token.AccessToken), m_token.Expires);

			// The adapter receives the token object itself, not copies of its values.
			m_hs = new Hubspot_Adapter (m_token, m_con.APIKey, m_con.getURL());			
			
		}
		
		// *********************
		// Public Methods

		public override void close() {

			if (dlog.IsDebugEnabled)
				dlog.DebugFormat("HSPhydDB.closing: isClosed: {0}   Original token: {1}  expires: {2}   Current AccessToken: {3}  Expires: {4}", 
					m_isClosed, maskSecret(m_originalToken), m_originalExpires, maskSecret(m_token.AccessToken), m_token.Expires);

			// Does nothing if testConnection left m_token null, or if an earlier close already
			// persisted.
			if (!m_isClosed && m_token != null) {
				// Persists when there was no stored token at construction, or when the access
				// token differs from it.
				if (m_originalToken == null || m_originalToken.Equals(m_token.AccessToken) == false) {
					if (dlog.IsDebugEnabled)
						dlog.Debug("HSPhydDB.closing: persisting token");

					// The new values are written to the connector found by name in the global
					// configuration, and then that configuration is persisted.
					ConnectorHubspot conn = (ConnectorHubspot)IPConfigData.getIPConfigData().
						getConnectorLibrary().getConnectorByName(m_con.getName());

					// Set before the lookup, so the instance counts as closed even if no connector
					// with that name is found.
					m_isClosed = true;

					if (conn != null) {
						conn.OAuthToken   = m_token.AccessToken;
						conn.OAuthRefresh = m_token.RefreshToken;
						conn.OAuthExpires = m_token.Expires;

						IPConfigData.getIPConfigData().persistIPConfigData();
					}

				}
			}
		}

		// ************************************************************

		public async Task<ITRecordSchema> testConnection(ConnectorHubspot con) {

			// Replaces the instance token, so a later close sees this token, or null if the
			// connector has no OAuth code.
			m_token = null;   // if user is clicking "Test" there was no init

			// Setup OAuth Token
			if (string.IsNullOrEmpty(con.OAuthCode) is false) {
				m_token = new HSOAuthToken() {
					Code         = con.OAuthCode, 
					AccessToken  = con.OAuthToken, 
					RefreshToken = con.OAuthRefresh, 
					Expires      = con.OAuthExpires
				};
			}
			
			if (dlog.IsDebugEnabled)
				dlog.DebugFormat("testConnection: PortalId: {0}  Access Code: {1}  Token: {2}  Expires: {3}", 
					con.PortalId, maskSecret(m_token?.Code), maskSecret(m_token?.AccessToken), m_token?.Expires);

			// A local adapter built from the connector under test; the instance adapter used by
			// the other methods is left alone.
			var m_hs = new Hubspot_Adapter (m_token, con.APIKey, con.getURL());			

			// Reading the AllContacts schema is the test itself; any failure propagates to the
			// caller.
			var schema = await m_hs.GetContactSchemaAsync("AllContacts");

			if (dlog.IsDebugEnabled)
				dlog.DebugFormat("testConnection end test: PortalId: {0}  Access Code: {1}  Token: {2}  Expires: {3}", 
					con.PortalId, maskSecret(m_token?.Code), maskSecret(m_token?.AccessToken), m_token?.Expires);

			return schema;
		}

		public override IntToStr[] getTableSet(IPhysDB.RequiredSet requiredSet = IPhysDB.RequiredSet.Source)
		{
			IntToStr[] hsLists;

			try {
				// Get the contact lists if not already loaded

				if (m_contactLists == null) {

					// Blocks on the asynchronous call. If it throws, m_contactLists stays null, so
					// the next call tries again.
					var hsController = m_hs.GetAllContactListsAsync().WaitAndUnwrapException();

					if (dlog.IsDebugEnabled) {
						foreach(ContactList cl in hsController) {
							dlog.Debug(string.Format(("    list: {0}  {1}  isDeleted: {2}  isDyn: {3}"), 
								cl.Name, cl.ListId, cl.IsDeleted, cl.IsDynamic));
						}
					}
					
					m_contactLists = new Dictionary<string, ContactList>();
					
					foreach (ContactList contactList in hsController) {
						// Keys are lower-cased so lookups can ignore case; a duplicate name after
						// lower-casing is skipped.
						string listName = contactList.Name.ToLowerInvariant();

						if (!m_contactLists.ContainsKey(listName))
							m_contactLists.Add(listName, contactList);
					}
				}

				// Build the intToStr array

				int nTables;

				// A Source set includes every list, while other sets include only lists that are
				// not dynamic.
				if (requiredSet == IPhysDB.RequiredSet.Source)
					nTables = m_contactLists.Count();
				else
					nTables = m_contactLists.Where(l => !l.Value.IsDynamic).Count();

				// One extra slot for the fixed AllContacts entry at index 0. For example, 3 lists
				// with 1 dynamic and a non-Source set give nTables 2 and an array of length 3:
				// AllContacts, then the two static lists.
				hsLists = new IntToStr[nTables + 1];

				// Add standard sets defined by Hubspot

				hsLists[0] = new IntToStr(0, "AllContacts");

				int i = 1;

				foreach (ContactList itemList in m_contactLists.Values) {
					if (requiredSet == IPhysDB.RequiredSet.Source || !itemList.IsDynamic) {	// not Dynamic
						hsLists[i] = new IntToStr(itemList.ListId, itemList.Name);
						i++;
					}
				}
				return hsLists;
			}
			catch (HubspotException hex) {
				string msg = Logging.BuildExceptionMsg(hex);
				dlog.Fatal("Exception in getTableSet: " + msg);
				// A Forbidden response still yields a usable set containing only AllContacts.
				if (hex.Message.StartsWith("Error code: Forbidden")) {

					hsLists = new IntToStr[1];
					hsLists[0] = new IntToStr(0, "AllContacts");

					return hsLists;
				}
				else {
					// Any other Hubspot error is rewrapped with its message.
					throw new MVException(MVErrors.HS_ERRROR, hex.Message);
				}
			}
		}

		// ArrayList of HSUserInfo objects
		public override ArrayList getUserInfo()
		{
			if (dlog.IsDebugEnabled)
				dlog.Debug("getUserInfo:");

			if (m_userInfoList == null) {
				if (dlog.IsDebugEnabled)
					dlog.Debug("getUserInfo: reading user info");

				m_userInfoList = new ArrayList();

				// Blocks on the asynchronous call; a failure reaches the caller wrapped in an
				// AggregateException.
				var hsOwners = Task.Run(() => m_hs.GetAllOwnersAsync()).Result;
				
				foreach (Owner owner in hsOwners)
				{
					HSUserInfo uInfo = new HSUserInfo();
					uInfo.setId(owner.OwnerId.ToString());
					uInfo.setLogin(owner.Email);
					uInfo.setFullName(owner.FirstName + " " + owner.LastName);
					// The active flag comes from the owner's first RemoteList entry, and an empty
					// RemoteList makes First throw.
					uInfo.IsActive = owner.RemoteList.First().IsActive;

					m_userInfoList.Add(uInfo);

					if (dlog.IsDebugEnabled) {
						dlog.Debug("     User:  " + uInfo.ToString());
					}
				}
			}

			return (m_userInfoList);
		}

		// ************************************************************

		public override ITRecordSchema getRecordSchema(string tableName) {
			if (dlog.IsDebugEnabled) {
				dlog.Debug("getRecordSchema: tableName = " + tableName);
			}

			ITRecordSchema ret;

			// The table name goes to the adapter unchanged.
			ret = m_hs.GetContactSchemaAsync(tableName).WaitAndUnwrapException();

			if (dlog.IsDebugEnabled) {
				dlog.Debug("getRecordSchema: returning");
			}

			return (ret);
		}

		// ************************************************************

		public override string[][] query(string sql) {
			// Each row that queryAL returns is a string array, so the cast below always holds.
			ArrayList rows = queryAL(sql);

			string[][] ret = new string[rows.Count][];

			for (int i = 0; i < rows.Count; i++)
				ret[i] = (string[])rows[i];

			return (ret);
		}

		/// <summary>
		/// releaseRst is ignored.
		/// </summary>
		public override string[][] query(string sql, bool releaseRst) {
			return query(sql);
		}

		public override ArrayList queryAL(string sql) {
			if (dlog.IsDebugEnabled)
				dlog.DebugFormat("queryAL:  sql: {0}", sql);

			init();

			SqlElements elts = SqlUtils.ParseSQLToElts(sql);

			List<List<string>> outRecList;

			// With a WHERE clause, only Field2 of the first condition is used, as a contact search
			// term, and the table name plays no part. Without one, every contact of the named
			// table is read.
			if (elts.WhereClause != null) {
				outRecList = Task.Run(() => m_hs.SearchContactsAsync(elts.WhereClause[0].Field2, elts.Fields)).Result;
			}
			else {
				outRecList = m_hs.GetAllContactsAsync(elts.TableName, elts.Fields).WaitAndUnwrapException();
			}

			ArrayList rows = new ArrayList();

			foreach (List<string> row in outRecList) {
				string[] strRow = row.ToArray();
				rows.Add(strRow);
			}

			return rows;
		}
		
		// ************************************************************
		public List<List<string>> QueryList(string sql) 
		{
			if (dlog.IsDebugEnabled)
				dlog.DebugFormat("QueryList:  sql: {0}", sql);

			init();

			SqlElements elts = SqlUtils.ParseSQLToElts(sql);

			List<List<string>> rows;

			// Uses the same selection rule as queryAL, but returns the adapter's rows without
			// converting them to arrays.
			if (elts.WhereClause != null) {
				rows = Task.Run(() => m_hs.SearchContactsAsync(elts.WhereClause[0].Field2, elts.Fields)).Result;
			}
			else {
				rows = Task.Run(() => m_hs.GetAllContactsAsync(elts.TableName, elts.Fields)).Result;
			}

			return rows;
		}

		// ************************************************************
		public List<global::com.peltatec.IP_Hubspot.Models.Contact> GetContactsAsync(List<string> recFields, string searchTerm = null)
		{
			List<Contact> outContacts;

			try {
				// Blocks until the fetch completes, despite the method's name.
				outContacts = Task.Run(() => m_hs.GetContactsAsync(recFields, searchTerm)).Result;
			}
			catch (Exception e) {
				// user selected an invalid search field - that's not our error
				if (dlog.IsDebugEnabled) {
					string msg = Logging.BuildExceptionMsg(e, true);
					dlog.Debug("GetContactsAsync:  " + msg);
				}

				// Any failure is reported as a query failure carrying the search term and the
				// original message.
				int ret_ec = MVErrors.HS_QUERYFAIL;
				object[] retArgs = {searchTerm, e.Message};
					
				throw new DBRowException(ret_ec, retArgs);			
			}

			return outContacts;
		}


		// this should work for creating or modifying
		private HSRecord BuildHSRecFromIPRec(string tableName, ITRecord rec)
		{
			HSRecord hsRec = new HSRecord();

			foreach (ITField itField in rec.FieldsByName.Values) {
				string fldName = itField.getFieldSchema().getProgFieldName();

				// don't pass to HS any fields with the 'vf_' prefix
				if (fldName.StartsWith("vf_"))
					continue;

				// Every value is sent as its string form.
				Property itProp = new Property() {
					Value = itField.getValAsStr()
				};

				hsRec.Fields.Add(fldName, itProp);
			}

			return hsRec;
		}

		// ************************************************************

		public override async Task<DataTable> queryDT(string tableName, ArrayList requestedFields, string fkFieldName, ArrayList fkVals) {
			throw new MVException(MVErrors.NOTIMPLEMENTED, "HSPhysDB.queryDT");
		}
		
		//Execute a stored procedure
		public override void execsp(string spName, List<DBEnums.DBParams> plist) {
			throw new MVException(MVErrors.NOTIMPLEMENTED, "HSPhysDB.execsp");
		}
		//Execute a stored procedure with return
		public override int execspWithRet(string spName, List<DBEnums.DBParams> plist) {
			throw new MVException(MVErrors.NOTIMPLEMENTED, "HSPhysDB.execspWithRet");
		}
		
		
		// **************  New Methods for NextGen Add-in ********************
		
		public override void insert(string sql) {
			throw new MVException(MVErrors.NOTIMPLEMENTED, "HSPhysDB.insert(sql)");
		} 

		internal string LastInsertedID {
			get {
				return m_lastInsertedID;
			}
			set {
				m_lastInsertedID = value;
			}
		}

		internal bool WasInserted {
			get {
				return m_wasInserted;
			}
			set {
				m_wasInserted = value;
			}
		}

		internal void Insert(string tableName, string parentName, ITRecord rec, IPTableNode tblNode) {
			if (dlog.IsDebugEnabled)
				dlog.Debug("Insert: ");

			// Any other table name is treated as the name of a contact list.
			bool isContacts = tableName.Equals("AllContacts", StringComparison.InvariantCultureIgnoreCase);

			WasInserted = false;
			int resStatus;

			// The email is read before the try block, so a missing email produces the explicit
			// message below rather than going through the catch.
			string mail = (string)rec.getFieldVal("email");

			if (isContacts) {
				if (string.IsNullOrEmpty(mail)) {
					int ret_ec = MVErrors.HS_INSERTFAIL;
					object[] retArgs1 = { tableName, "A new contact must have a valid email address." };

					throw new DBRowException(ret_ec, retArgs1);			
				}
			}

			resStatus = -1;

			try {
				if (isContacts) {
					HSRecord hsRec = this.BuildHSRecFromIPRec(tableName, rec);

					// The status returned here becomes LastInsertedID.
					resStatus= m_hs.CreateContact(hsRec).WaitAndUnwrapException();

					// Loads m_contactLists if needed, since the list lookups below depend on it.
					getTableSet();

					// See if we need to add this client to a list
					string addToList = (string) rec.getFieldVal("vf_AddToList");

					if (!string.IsNullOrEmpty(addToList)) {
						// When nothing matches, FirstOrDefault returns a default pair whose Key is
						// null, which is why the next line tests the Key.
						var eligCL = m_contactLists.Where(de => de.Key.Equals(addToList, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

						if (!string.IsNullOrEmpty(eligCL.Key)) {
							var contactList = eligCL.Value;
							// Membership is added by the new contact's email.
							var addRes = m_hs.AddContactToList(null, mail, contactList.ListId).WaitAndUnwrapException();
						}
						else {
							int ret_ec = MVErrors.HS_LISTNOTFOUND;
							object[] retArgs1 = {addToList};

							// Raised inside the try, so the catch below rewraps it as
							// HS_INSERTFAIL with this exception's message; the contact has already
							// been created by then.
							throw new DBRowException(ret_ec, retArgs1);	
						}
					}
				}
				else {
					getTableSet();

					var eligCL = m_contactLists.Where(de => de.Key.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

					if (!string.IsNullOrEmpty(eligCL.Key)) {
						var contactList = eligCL.Value;

						// The contact id takes precedence over the email. If neither is set,
						// nothing is added, resStatus stays -1 and LastInsertedID becomes "-1".
						if (rec.getFieldVal("vf_AddContactId") != null) {
							var vid = Convert.ToInt32(rec.getFieldVal("vf_AddContactId"));

							int addRes = m_hs.AddContactToList(vid, null, contactList.ListId).WaitAndUnwrapException();
						}
						else if (rec.getFieldVal("vf_AddContactEmail") != null) {
							var email = rec.getFieldValAsStr("vf_AddContactEmail");

							var addRes = m_hs.AddContactToList(null, email, contactList.ListId).WaitAndUnwrapException();
						}
					}
					else {
							int ret_ec = MVErrors.HS_LISTNOTFOUND;
							object[] retArgs1 = {tableName};

							throw new DBRowException(ret_ec, retArgs1);	
					}
				}
			}
			catch (Exception ex) {
				if (dlog.IsDebugEnabled) {
					string msg = Logging.BuildExceptionMsg(ex, true);
					dlog.Debug("Insert:  " + msg);
				}

				// Every failure inside the try, including list-not-found, leaves the method as
				// HS_INSERTFAIL with the table name and the message.
				int ret_ec = MVErrors.HS_INSERTFAIL;
				object[] retArgs = {tableName, ex.Message};

				throw new DBRowException(ret_ec, retArgs);			
			}

			 // The new contact's id from CreateContact; -1 when a member was added to a list.
			 LastInsertedID = resStatus.ToString();

			WasInserted = true;
		}

		internal void Update(string tableName, string parentName, string id, ITRecord rec, IPTableNode tblNode) {
			// Stays -1 unless a Hubspot call returns a status, which the checks after the try rely
			// on.
			int resStatus = -1;

			if (dlog.IsDebugEnabled)
				dlog.DebugFormat("Update: table: {0}  id: {1}", tableName, id);

			try {
				//see what kind of table we're being asked to update
				//since there are two kinds of tables, first try to figure out
				//which we're looking at
				if (tableName.Equals("AllContacts", StringComparison.InvariantCultureIgnoreCase)) {
					HSRecord hsRec = this.BuildHSRecFromIPRec(tableName, rec);
					// The record must carry a vid field, because list changes below address the
					// contact by this number.
					int vid = Convert.ToInt32(hsRec.Fields["vid"].Value);

					resStatus = m_hs.UpdateContact(hsRec).WaitAndUnwrapException();

					// List changes run only after a 204. Any other status skips them and is judged
					// by the checks at the end.
					if (resStatus == 204) {	// successful update
						// contact updated in base - now lets see if we need to something with a list

						getTableSet();

						// see if we're to add this contact to a list - "vf_AddToList
						// Note: These are all soft errors
						// We have upped the record so the contact is there.  If the values aren't a list or in the
						// right form we just cannot do the list part

						var addToList = (string) rec.getFieldVal("vf_AddToList");

						if (!string.IsNullOrEmpty(addToList)) {
							var eligCL = m_contactLists.Where(de => de.Key.Equals(addToList, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

							if (!string.IsNullOrEmpty(eligCL.Key)) {
								var contactList = eligCL.Value;
								var addRes = m_hs.AddContactToList(vid, null, contactList.ListId).WaitAndUnwrapException();
							}
							else {
								int ret_ec = MVErrors.HS_LISTNOTFOUND;
								object[] retArgs2 = {addToList};

								// Raised inside the try, so it reaches the caller rewrapped as
								// HS_UPDATEFAIL.
								throw new DBRowException(ret_ec, retArgs2);		
							}
						}

						// see if we're to remove this contact from a list "vf_DelFromList"
						var delFromList = (string) rec.getFieldVal("vf_DelFromList");

						// Runs independently of the add above, so one update can add the contact
						// to one list and remove it from another.
						if (!string.IsNullOrEmpty(delFromList)) {
							var eligCL = m_contactLists.Where(de => de.Key.Equals(delFromList, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

							if (!string.IsNullOrEmpty(eligCL.Key)) {
								var contactList = eligCL.Value;
								var delRes = m_hs.DelContactFromList(vid, contactList.ListId).WaitAndUnwrapException();
							}
							else {
								int ret_ec = MVErrors.HS_LISTNOTFOUND;
								object[] retArgs2 = {delFromList};

								throw new DBRowException(ret_ec, retArgs2);		
							}
						}
					}
				}
				else {
					//it is a list of some sort
					getTableSet();

					var eligCL = m_contactLists.Where(de => de.Key.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

					if (!string.IsNullOrEmpty(eligCL.Key)) {
						var contactList = eligCL.Value;

						// Only one action runs, in this order of precedence: add by id, add by
						// email, remove by id. If none of the fields is set, resStatus stays -1.
						if (rec.getFieldVal("vf_AddContactId") != null) {
							var vid = Convert.ToInt32(rec.getFieldVal("vf_AddContactId"));

							resStatus = m_hs.AddContactToList(vid, null, contactList.ListId).WaitAndUnwrapException();
						}
						else if (rec.getFieldVal("vf_AddContactEmail") != null) {
							var email = rec.getFieldValAsStr("vf_AddContactEmail");

							resStatus = m_hs.AddContactToList(null, email, contactList.ListId).WaitAndUnwrapException();
						}
						else if (rec.getFieldVal("vf_DelContactId") != null) {
							var vid = Convert.ToInt32(rec.getFieldVal("vf_DelContactId"));

							resStatus = m_hs.DelContactFromList(vid, contactList.ListId).WaitAndUnwrapException();
						}
					}
				}
			}
			catch (Exception ex) {
				if (dlog.IsDebugEnabled) {
					string msg = Logging.BuildExceptionMsg(ex, true);
					dlog.Debug("Update:  " + msg);
				}

				int ret_ec = MVErrors.HS_UPDATEFAIL;
				object[] retArgs = {tableName, ex.Message};

				throw new DBRowException(ret_ec, retArgs);			
			}

			// These status checks come after the try, so the errors they raise are not rewrapped
			// by the catch. A status not tested here, such as 204, counts as success.
			if (resStatus == 400) {
				int ret_ec = MVErrors.HS_UPDATEFAIL;
				object[] retArgs = {tableName, "Invalid value for select field or Property does not exist"};

				throw new DBRowException(ret_ec, retArgs);			
			}
			if (resStatus == 401) {
				int ret_ec = MVErrors.HS_UPDATEFAIL;
				object[] retArgs = {tableName, "Invalid token - check security"};

				throw new DBRowException(ret_ec, retArgs);			
			}
			// -1 means no contact update or list change ran or it returned nothing.
			if (resStatus == -1 || resStatus == 500) {
				int ret_ec = MVErrors.HS_UPDATEFAIL;
				object[] retArgs = {tableName, "Hubspot server error"};

				throw new DBRowException(ret_ec, retArgs);			
			}
		}

		// ************************************************************

		public override async Task<int> openSource(string sql) {
			// Parsed once and kept for getSourceRecSchema and getRecord.
			m_srcSqlElts = SqlUtils.ParseSQLToElts(sql);

			// Only the first WHERE condition is used.
			if (m_srcSqlElts.WhereClause != null && m_srcSqlElts.WhereClause.Count > 0) {
				var term = m_srcSqlElts.WhereClause[0];
				m_searchTerm = term.Field2;
			}
			else {
				m_searchTerm = null;
			}

			// Resets the cursor and drops the cached rows, so the next getRecord fetches fresh
			// data with the new SQL.
			m_currentRecNo = -1;
			m_curPageNo = -1;
			m_curPageRecNo = -1;
			m_recCache = null;

			return 0;
		}

		public override async Task<int> openSource() {
			// Unlike the overload with SQL, this keeps m_recCache and the search term, so later
			// reads reuse the rows already fetched.
			m_currentRecNo = -1;
			m_curPageNo = -1;
			m_curPageRecNo = -1;

			return 0;
		}

		public override async Task<ITRecordSchema> getSourceRecSchema() {
			dlog.Debug("getSourceRecSchema");

			ITRecordSchema fullSchema;

			// Engagements use their own schema. Every other table, list tables included, uses the
			// AllContacts schema.
			if (m_srcSqlElts.TableName.Equals("engagements", StringComparison.InvariantCultureIgnoreCase)) {
				fullSchema = await m_hs.GetEngagementSchemaAsync().ConfigureAwait(false);
			}
			else {
				fullSchema = await m_hs.GetContactSchemaAsync("AllContacts").ConfigureAwait(false);
			}

			ITRecordSchema ret;

			// A lone "*" returns the full schema; otherwise the schema is projected to the named
			// fields, in SQL order.
			if (m_srcSqlElts.Fields.Count == 1 && m_srcSqlElts.Fields[0].Equals("*")) {
				ret = fullSchema;
			}
			else {
				ret = new ITRecordSchema();

				foreach (string fldName in m_srcSqlElts.Fields) {
					ITFieldSchema fldSchema = fullSchema.getFieldSchema(fldName);
					ret.addFieldSchema(fldSchema);
				}
			}

			dlog.Debug("getSourceRecSchema: returning");

			return ret;
		}

		public override async Task<int> getRecord(int recNo, ITRecord rec) {
			dlog.Debug("getRecord:  recNo: " + recNo.ToString());

			// The first call after openSource(sql) fetches the whole result at once, shaped by the
			// caller record's schema.
			if (m_recCache == null) {
				dlog.DebugFormat("getRecord: about to read: '{0}'", m_srcSqlElts.TableName);

				// Loads the list dictionary that the list-table branch below looks up.
				getTableSet();

				List<ITRecord> recs;

				if (m_srcSqlElts.TableName.Equals("Engagements", StringComparison.InvariantCultureIgnoreCase)) {
					recs = await m_hs.GetAllEngagementsAsync(rec.getRecSchema()).ConfigureAwait(false);
					m_recCache = recs;
				}
				else if (m_srcSqlElts.TableName.Equals("AllContacts", StringComparison.InvariantCultureIgnoreCase)) {
					recs = await m_hs.GetContactsAsync(rec.getRecSchema(), m_searchTerm).ConfigureAwait(false);
					m_recCache = recs;
				}
				else {
					// Looks up the list by its lower-cased name; a name not in the dictionary
					// makes the indexer throw KeyNotFoundException.
					ContactList contactList = m_contactLists[m_srcSqlElts.TableName.ToLowerInvariant()];
					recs = await m_hs.GetContactsInListAsync(contactList.ListId, rec.getRecSchema()).ConfigureAwait(false);
					m_recCache = recs;
				}

				dlog.Debug("getRecord:  back from read");
			}

			// Past the end: m_currentRecNo is set to 0 and -1 signals no more records.
			if (recNo >= m_recCache.Count) {
				m_currentRecNo = 0;
				return -1;
			}

			if (recNo != m_currentRecNo) {
				m_currentRecNo = recNo;
			}

			// Copies the cached row's fields into the caller's record, leaving the cache intact
			// for rereads. For example, with 3 cached rows, recNo 0 to 2 return recNo itself and
			// recNo 3 returns -1.
			foreach (ITField fld in m_recCache[recNo]) {
				rec.addField(fld.getFieldId(), fld.getVal(), fld.getFieldSchema());
			}

			return recNo;
		}

		/// <summary>
		/// Logs record only whether a secret is present, never its value.
		/// </summary>
		private static string maskSecret(string secret)
		{
			return string.IsNullOrEmpty(secret) ? "NULL" : "****";
		}
	}

}
