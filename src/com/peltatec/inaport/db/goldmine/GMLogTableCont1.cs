/*
 * Writes contact header records to the CONTACT1 table through the physical table, then carries out
 * the processing instructions attached to each record. Those instructions change group membership
 * rows in CONTGRPS and attach automated-process track entries to CONTSUPP. insertRec and updateRec
 * follow the same path: put a notes header in front of a dirty NOTES field, write the row, cache
 * the account number, then call postProcInst. Group headers for all users are read once into
 * m_hmGrpHeaders, and makeGroup and removeGroup keep that map in step with the rows they write.
 * The CONTSUPP handle and the Contact2 index lookup are also set up on first use and reused after
 * that.
 */
using System;
using System.Collections;

using log4net;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;


namespace com.peltatec.inaport.db.goldmine {
	
	/** GMLogTableCont1 provides data management for the Goldmine CONTACT1 table */
	public class GMLogTableCont1 : DBLogTable {
		/** names used to represent fields within CONTACT1
		 */
		public class C1 {
			/// <summary>
			/// The leading underscore matches the "_Contact2" descendant node name that insertRec
			/// looks up.
			/// </summary>
			public const string TABLENAME = "_Contact1";
			public const string ACCOUNTNO = "ACCOUNTNO";
			public const string RECTYPE = "RECTYPE";
			public const string CONTACT="CONTACT"; 
			public const string TITLE="TITLE"; 
			public const string CONTSUPREF="CONTSUPREF"; 
			public const string DEAR="DEAR"; 
			public const string PHONE="PHONE"; 
			public const string EXT="EXT"; 
			public const string FAX="FAX"; 
			public const string LINKACCT="LINKACCT"; 
			public const string NOTES="NOTES"; 
			public const string ADDRESS1="ADDRESS1"; 
			public const string ADDRESS2="ADDRESS2"; 
			public const string ADDRESS3="ADDRESS3"; 
			public const string CITY="CITY"; 
			public const string STATE="STATE"; 
			public const string ZIP="ZIP"; 
			public const string COUNTRY="COUNTRY"; 
			public const string MERGECODES="MERGECODES"; 
			public const string STATUS="STATUS"; 
			public const string OWNER="OWNER"; 
			public const string LINKEDDOC="LINKEDDOC"; 
			public const string LASTUSER="LASTUSER"; 
			public const string LASTDATE="LASTDATE"; 
			public const string LASTTIME="LASTTIME"; 
			public const string RECID="RECID"; 
		}
		/// <summary>
		/// The logger category is the class's full name prefixed with "debug."; every Debug call
		/// below is guarded by IsDebugEnabled.
		/// </summary>
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(GMLogTableCont1).FullName);
		protected GMPhysDB m_gmPhysDB;
		protected GMPhysTable m_gmPhysTable;
		protected ConnectorGM m_gmCon;
		protected ITRecordSchema m_physRecSchema;
		
		// string array of the names used within the GMTracks.cs code
		// for the actions that we will take on a track-event
		private static string[] actionTypes = new string[] {
																"L", "Print", 
																"E", "E-mail", 
																"R", "Report",
																"H", "Add History",
																"P", "Add Detail",
																"M", "Add to Group", 
																"F", "Update Field",
																"D", "Remove Track",
																"A", "Attach Track",
																"G", "Goto Event",
																"U", "Run Program",
		                                                                   "S", "Schedule",
															   };
		/// <summary>
		/// Flat list of code/label pairs: even indexes hold the one-letter trigger code and odd
		/// indexes hold its label. codeToStr reads it for the CITY and COUNTRY text of track
		/// entries.
		/// </summary>
		private static string[] triggerTypes = new string[] {
																 "P", "Detail",
																 "D", "Days",
																 "I", "Immediate",
																 "S", "Schedule",
																 "C", "Condition",
																 "X", "Disabled",
																 "H", "History",
															 };

		/// <summary>
		/// Null until the first instruction is processed. After that it maps an upper-cased user id
		/// with trailing spaces trimmed to an ArrayList of that user's GMGroupHdr objects.
		/// </summary>
		private Hashtable m_hmGrpHeaders = null;
		// current user login name
		private string m_userName; 

		/// <summary>
		/// A value of -1 means CONTSUPP is not open yet; addTrkToCont opens it once and reuses the
		/// handle for later track entries.
		/// </summary>
		private int m_csHandle = -1;

		private bool m_GROUPIsSQL;

		/// <summary>
		/// Replaced with a fresh GMTracks load on each attachAP instruction.
		/// </summary>
		private GMTracks m_tracks = null;
		
		/// <summary>
		/// Initial ACCOUNTNO of a new group header row. Header rows are recognised by their "*M"
		/// prefix, and the GMGroupHdr member counters rewrite this column as members are added or
		/// removed.
		/// </summary>
		private const string DEFAULT_NOGRPMEM  = "*M                 0";
		private const string DEFAULT_NOGRPMEM_SYNC = "*MS                0";

		/// <summary>
		/// Makes the Contact2 descendant lookup in insertRec run at most once per instance. If no
		/// such node exists, the two fields below stay null and the Contact2 index update is
		/// skipped.
		/// </summary>
		private bool m_checkedForC2 = false;
		private IPTableNode m_tblNode = null;

		private TableIndexManager m_c2indexMgr = null;
		private ITRecordSchema	m_c2recSchema = null;

		/// <summary>
		/// The casts require a ConnectorGM connector, a GMPhysDB and a GMPhysTable; passing any
		/// other type raises InvalidCastException here.
		/// </summary>
		public GMLogTableCont1(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) 
			: base(tblNode, physTable, conn) {

			m_gmCon = (ConnectorGM)conn;     
			m_gmPhysDB = (GMPhysDB)conn.getPhysDB();
			m_gmPhysTable = (GMPhysTable)physTable;
			m_physRecSchema = physTable.getRecordSchema();
			m_tblNode = tblNode;
			m_checkedForC2 = false;
			// The default user for group instructions that give no user id and for notes headers;
			// it is also written into the ZIP column of track entries.
			m_userName = GMUtils.makeUserName(m_gmCon.getBDELoginName());

			m_GROUPIsSQL = m_gmPhysTable.isSQL();

			// Set the primary key field, as well as any other
			// fields that we might want to follow.
			m_currentRowCache[C1.ACCOUNTNO] = new RowCacheEntry(null);

			
		} // constructor

		/// <summary>
		/// Returns the physical table's schema, captured when the object was built.
		/// </summary>
		public override ITRecordSchema getRecordSchema() {
			return m_physRecSchema;
		}

		// this method occurs on each of the header records in the inbound transaction
		// stream
		// we complete it, then return to LogTable to process the action list
		// in the header
		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, 
			TablePrimaryKey parentKey) {
			if(dlog.IsDebugEnabled){
				dlog.Debug("insertRec: ");
			}
			TablePrimaryKey retKey;
			string origHdr;
			string notes;
			// NOTES is rewritten only when the field is dirty, so an insert that leaves notes
			// untouched writes them as they are.
			ITField notesFld = targRec.getField("NOTES");
			if(notesFld != null && notesFld.isDirty()){
				origHdr = "";
				DateTime date = DateTime.Now;
				// A "notesHdr" instruction supplies the header's user id (param 0) and its
				// DateTime (param 1). If there are several, the last one wins; if there are none,
				// the header uses the current user and the current time.
				IEnumerator iter = targRec.getInstructions();
				while(iter.MoveNext()){
					IProcInst inst = (IProcInst)iter.Current;
					if(inst.getName().Equals("notesHdr")){
						origHdr = (string)inst.getParams()[0];
						date = (DateTime)inst.getParams()[1];
					}
				}
				// For example, user "ADMIN" and note "Called" give "*** ADMIN ***  ", then the
				// formatted date, "\r\n", "Called" and a final "\r\n".
				notes = makeNotesHdr(origHdr,date) + notesFld.getValAsStr() + "\r\n";
				notesFld.setValAsStr(notes);
			}
			// GoldMine does not allow empty-strings to pass for these
			chkFld(targRec, C1.STATUS, "I0");
			chkFld(targRec, C1.OWNER, "");

			// The returned key's match value is the account number. It is cached under ACCOUNTNO,
			// the one row-cache entry registered in the constructor.
			retKey = physTable.insertRec(targRec, parentKey);
			updateRowCache(C1.ACCOUNTNO, retKey.getMatchVal());
		
			// Instructions run only after the row is written, and they take the account number
			// from targRec's ACCOUNTNO field.
			postProcInst(targRec);

			// Only GoldMine 7 connections look for a Contact2 child node, and the lookup runs once
			// per instance whether or not a node is found.
			if(m_gmCon is ConnectorGM7 && !m_checkedForC2){
				IPTableNode node = m_tblNode.getDescendent("_Contact2");
				if(node != null){
					m_c2indexMgr = node.getLogTable().getPhysTable().getTableIndexManager();
					m_c2recSchema = node.getLogTable().getPhysTable().getRecordSchema();
				}
				m_checkedForC2 = true;
			}
			// An index entry is added only when the query returns exactly one row with one column.
			// Zero rows or several matching rows leave the Contact2 index untouched.
			if(m_c2indexMgr != null){
				string[][] c2data = m_gmPhysDB.query("select recid from contact2 where accountno = '" + global::com.peltatec.utils.Utils.chkQuotes(retKey.getMatchVal()) + "'");
				if(c2data != null && c2data.Length == 1 && c2data[0].Length ==1){
					ITRecord c2Rec = new ITRecord(m_c2recSchema);
					c2Rec.addField("RECID", c2data[0][0], true);
					c2Rec.addField("ACCOUNTNO", retKey.getMatchVal(), true);
					m_c2indexMgr.add(c2Rec);
				}
			}
			return retKey;
		} // insertRec
		
		// this method occurs on each of the header records in the inbound transaction
		// stream
		// we complete it, then return to LogTable to process the action list
		// in the header
		public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord targRec, 
			TablePrimaryKey recPK, TablePrimaryKey parentKey) {
			if(dlog.IsDebugEnabled){
				dlog.Debug("updateRec: ");
			}
			TablePrimaryKey retKey;
			string origHdr;
			string notesHdr;
			string origNotes;
			string notes;
			string[][] results;
			// When this stays true (the default), the stored notes are read back and kept below
			// the new entry. A "repNote" instruction sets it to false, so the new entry replaces
			// the stored notes.
			bool overwriteNotes = true;
			ITField notesFld = targRec.getField("NOTES");

			if(notesFld != null && notesFld.isDirty()){
				origHdr = "";
				DateTime date = DateTime.Now;
				IEnumerator iter = targRec.getInstructions();
				while(iter.MoveNext()){
					IProcInst inst = (IProcInst)iter.Current;
					string instName = inst.getName();
					if(instName.Equals("notesHdr")){
						origHdr = (string)inst.getParams()[0];
						date = (DateTime)inst.getParams()[1];
					} else if(instName.Equals("repNote")){
						overwriteNotes = false;
					}
				} // while(iter with notesHdr, repNote stuff)
				origNotes = "";
				if(overwriteNotes){
					// The account number comes from recPK. If no row is returned, origNotes stays
					// empty.
					results = m_gmPhysDB.query("SELECT notes FROM CONTACT1 WHERE accountno = '" + global::com.peltatec.utils.Utils.chkQuotes(recPK.getMatchVal()) + "'");
					if(results != null && results.Length > 0)
						origNotes = results[0][0];
				} // if(!repNote)

				notesHdr = makeNotesHdr(origHdr,date);

				// New text "B" over stored notes "A" gives header + "B\r\n" + "A", so the newest
				// entry sits on top.
				notes = notesHdr + notesFld.getValAsStr() + "\r\n" +
					origNotes;

				notesFld.setValAsStr(notes);
			} // if(NOTES field dirty)
			// Same order as insertRec: physical write, row-cache update, then instructions.
			retKey =  physTable.updateRec(targRec, recPK, parentKey);
			updateRowCache(C1.ACCOUNTNO, retKey.getMatchVal());
			postProcInst(targRec);
			return retKey;
			
		} // updateRec
		
		/// <summary>
		/// Walks the record's instructions in order and dispatches by name; names that are not
		/// recognised are ignored. Each group instruction treats an empty user id as the current
		/// user, upper-cases it and trims trailing spaces to match the map keys, then looks for an
		/// exact group-name match in that user's list.
		/// </summary>
		private void postProcInst(ITRecord targRec){
			IEnumerator iter = targRec.getInstructions();
			while(iter.MoveNext()){
				IEnumerator iter1;
				IProcInst inst = (IProcInst)iter.Current;
				string groupName;
				string uid;

				string instName = inst.getName();
				if(dlog.IsDebugEnabled){
					dlog.Debug("postProcInst: inst = " + instName);
				}
				// we will use the group info to clear flags sometimes, get it now.

				if(m_hmGrpHeaders == null){
		
					// Loaded only once per instance. Later instructions see the map as makeGroup
					// and removeGroup leave it, without reading CONTGRPS again.
					m_hmGrpHeaders = getGrpsForAllUsers();
				}
				// clearGrp: param 0 is the group name and param 1 the user id. Nothing happens
				// when the user or the group is not found, or when the group was already cleared.
				if(instName.Equals("clearGrp")){
					groupName = (string)inst.getParams()[0];
					uid = (string)inst.getParams()[1];
					GMGroupHdr gmGrpHdr = null;
					bool foundGroup = false;
					if(uid.Equals(""))
						uid = m_userName;
					// For example, "admin  " becomes "ADMIN".
					string uidUp = uid.ToUpper().TrimEnd(new char[] {' '});
					ArrayList hdrVec = (ArrayList)m_hmGrpHeaders[uidUp];
					if(hdrVec != null){
						for(iter1 = hdrVec.GetEnumerator(); iter1.MoveNext();){
							gmGrpHdr = (GMGroupHdr)iter1.Current;
							if(gmGrpHdr.groupName.Equals(groupName)){
								foundGroup = true;
								break;
							}
						} // for(all group headers)
						
						// foundGroup is checked first because, after a loop with no match,
						// gmGrpHdr still holds the last header scanned.
						if (foundGroup && !gmGrpHdr.isCleared()) {
							deleteGrpMembers(gmGrpHdr);
						} // if(rec already exists)
					} // if(headers found for user)
				} else if(instName.Equals("addToGrp")){
					// addToGrp params: group name, user id, clear-first flag, sort value and
					// reference value.
					groupName = (string)inst.getParams()[0];
					uid = (string)inst.getParams()[1];
					bool clrGrp = (bool)inst.getParams()[2];
					string sortVal = (string)inst.getParams()[3];
					string refVal = (string)inst.getParams()[4];
					if(dlog.IsDebugEnabled){
						dlog.Debug("postProcInst: addToGrp:  grpName = " + groupName + 
								   "  userId = " + uid + 
								   "  clrGrp = " + clrGrp.ToString() +
								   "  sortVal = " + sortVal +
								   "  refValue = " + refVal);
					}
					GMGroupHdr gmGrpHdr = null;
					bool foundGroup = false;
					if(uid.Equals(""))
						uid = m_userName;
					string uidUp = uid.ToUpper().TrimEnd(new char[] {' '});
					ArrayList hdrVec = (ArrayList)m_hmGrpHeaders[uidUp];
					if(hdrVec != null){
						for(iter1 = hdrVec.GetEnumerator(); iter1.MoveNext();){
							gmGrpHdr = (GMGroupHdr)iter1.Current;
							if(gmGrpHdr.groupName.Equals(groupName)){
								foundGroup = true;
								break;
							}
						} // for(all group headers)
					} // if(headers found for user)
					// An existing group is cleared first only if requested and not already
					// cleared; the account is then added as a member.
					if(foundGroup) {
						if(clrGrp && !gmGrpHdr.isCleared()){
							deleteGrpMembers(gmGrpHdr); 	
						}
						newGrpMember(
							targRec.getFieldValAsStr(C1.ACCOUNTNO),
							gmGrpHdr,
							sortVal,
							refVal);
					} else { 
						// Make the group, if it doesn't exist
						m_hmGrpHeaders = makeGroup(groupName, uidUp, "", m_hmGrpHeaders, false); 
						// get the new header as gmGrpHdr.
						hdrVec = (ArrayList)m_hmGrpHeaders[uidUp];
						// makeGroup appended the new header to this user's list, so this scan
						// finds it. Sync groups are added to the map as well, even though no row
						// is written for them.
						for(iter1 = hdrVec.GetEnumerator(); iter1.MoveNext();){
							gmGrpHdr = (GMGroupHdr)iter1.Current;
							if(gmGrpHdr.groupName.Equals(groupName)){
								foundGroup = true;
								break;
							}
						} // for(all group headers)

						// A new group has no members, so it is marked cleared. A later clear
						// request for it in this instance then deletes nothing.
						gmGrpHdr.setCleared(true);
						newGrpMember(
							targRec.getFieldValAsStr(C1.ACCOUNTNO),
							gmGrpHdr,
							sortVal,
							refVal);
						
						
					}
				} else if(instName.Equals("makeGrp")){
					// makeGroup params: group name, user id, sync flag and sync client id. The
					// client id becomes the header's CODE. A group that already exists is not
					// created again, so a repeated instruction yields one header.
					groupName = (string)inst.getParams()[0];
					uid = (string)inst.getParams()[1];
					bool syncGrp = (bool)inst.getParams()[2];
					string syncClientId = (string)inst.getParams()[3];
					GMGroupHdr gmGrpHdr = null;
					bool foundGroup = false;
					if(uid.Equals(""))
						uid = m_userName;
					string uidUp = uid.ToUpper().TrimEnd(new char[] {' '});
					ArrayList hdrVec = (ArrayList)m_hmGrpHeaders[uidUp];
					if(hdrVec != null){
						for(iter1 = hdrVec.GetEnumerator(); iter1.MoveNext();){
							gmGrpHdr = (GMGroupHdr)iter1.Current;
							if(gmGrpHdr.groupName.Equals(groupName)){
								foundGroup = true;
								break;
							}
						} // for(all group headers)
					} // if(headers found for user)
					if(!foundGroup){					      		
						m_hmGrpHeaders = makeGroup(groupName, uidUp, syncClientId, m_hmGrpHeaders, syncGrp);
					}
				} else if(instName.Equals("removeGrp")){  	
					// removeGroup: params are the group name and user id; an unknown group is
					// ignored.
					groupName = (string)inst.getParams()[0];
					uid = (string)inst.getParams()[1];
					GMGroupHdr gmGrpHdr = null;
					bool foundGroup = false;
					if(uid.Equals(""))
						uid = m_userName;
					string uidUp = uid.ToUpper().TrimEnd(new char[] {' '});
					ArrayList hdrVec = (ArrayList)m_hmGrpHeaders[uidUp];
					if(hdrVec != null){
						for(iter1 = hdrVec.GetEnumerator(); iter1.MoveNext();){
							gmGrpHdr = (GMGroupHdr)iter1.Current;
							if(gmGrpHdr.groupName.Equals(groupName)){
								foundGroup = true;
								break;
							}
						} // for(all group headers)
					} // if(headers found for user)
					if(foundGroup){
						// Deletes the members and the header row, then drops the header from the
						// map.
						m_hmGrpHeaders = removeGroup(gmGrpHdr, m_hmGrpHeaders);
					}
				} else if(instName.Equals("removeFromGrp")){ 
					// removeFromGrp: removes this record's account from the named group of the
					// given user.
					groupName = (string)inst.getParams()[0];
					uid = (string)inst.getParams()[1];
					GMGroupHdr gmGrpHdr = null;
					bool foundGroup = false;
					if(uid.Equals(""))
						uid = m_userName;
					string uidUp = uid.ToUpper().TrimEnd(new char[] {' '});
					ArrayList hdrVec = (ArrayList)m_hmGrpHeaders[uidUp];
					if(hdrVec != null){
						for(iter1 = hdrVec.GetEnumerator(); iter1.MoveNext();){
							gmGrpHdr = (GMGroupHdr)iter1.Current;
							if(gmGrpHdr.groupName.Equals(groupName)){
								foundGroup = true;
								break;
							}
						} // for(all group headers)
					} // if(headers found for user)
					if(foundGroup){
						removeFromGroup(gmGrpHdr, targRec.getFieldValAsStr(C1.ACCOUNTNO));
					}
				} else if(instName.Equals("attachAP")){
					// attachAP params: track code and event id.
					string trkCode = (string)inst.getParams()[0];
					string eventId = (string)inst.getParams()[1];
					if(dlog.IsDebugEnabled){
						dlog.Debug("postProcInst.PI_ATTACHAP:  trkCode: " + 
									trkCode + "  eventId: " + eventId + 
									"  track: ");
					}
					// Tracks are reloaded from the database for every attachAP instruction.
					m_tracks = GMTracks.getGMTracks(m_gmPhysDB);
					GMTrack track = m_tracks.getTrack(trkCode);
					
					if(dlog.IsDebugEnabled){
						dlog.Debug("postProcInst.PI_ATTACHAP:  trkCode: " + 
								   trkCode + "  eventId: " + eventId + 
								   "  track: " + (track == null ? "NULL": track.getDesc()));
					}
					if(track != null){
						GMTrackEvent evObj = null;
						// An empty event id selects the track's first event. An id that matches no
						// event yields null, and then nothing is written.
						if(eventId.Equals("")){
							evObj = track.getFirstEvent();
						} else {
							evObj = track.getEvent(eventId);
						}
						if(evObj != null){
							addTrkToCont(targRec.getFieldValAsStr(C1.ACCOUNTNO), track, evObj);
						}
						
					} else {
						// An unknown track code throws MVException carrying the code. The contact
						// row has already been written, and any instructions after this one are
						// not run.
						int errNum = MVErrors.GM_APNOTFOUND;
						object[] errValues = { trkCode };
						throw new MVException(errNum, errValues);
					}
				}
			} // for(each inst)
		}

		/// <summary>
		/// Builds one GMGroupHdr for each CONTGRPS row whose USERID equals the current user name.
		/// Unlike getGrpsForAllUsers, it applies no "*M" filter and keeps the user id exactly as
		/// stored.
		/// </summary>
		public GMGroupHdr[] getGrpsForUsrId() {
			string[][] results;
			string recId;
			results = m_gmPhysDB.query("SELECT ACCOUNTNO, USERID, REF, CODE, RECID FROM contgrps "
				+ " WHERE userid = '" + global::com.peltatec.utils.Utils.chkQuotes(m_userName) + "'");
			string accountNo;
			string userGMId;
			string groupName;
			string code;
			GMGroupHdr gmHdr;
			GMGroupHdr [] ret = new GMGroupHdr[results.Length];
			for(int i=0; i < results.Length; i++){
				accountNo=results[i][0];
				userGMId=results[i][1];
				groupName=results[i][2];					
				code=results[i][3];
				recId = results[i][4];

				gmHdr = new GMGroupHdr(groupName, code, accountNo, recId, userGMId);
				ret[i] = gmHdr;
			} // for(all rows in the result set)
			return ret;
		} // getGrpsForUsrId

		/// <summary>
		/// Reads every group header row, identified by an ACCOUNTNO starting with "*M", and groups
		/// the headers into one list per user.
		/// </summary>
		public Hashtable getGrpsForAllUsers() {
			string[][] results;
			GMGroupHdr gmHdr;
			string recId;
			string accountNo;
			string userGMId;
			string groupName;
			string code;
			ArrayList vecPerUser;
			Hashtable ret = new Hashtable();
			string wC = "SELECT ACCOUNTNO, USERID, REF, CODE, RECID FROM contgrps "
				+ " WHERE ACCOUNTNO LIKE '*M%'";
			
			results = m_gmPhysDB.query(wC);

			for(int i=0; i < results.Length; i++){
				accountNo=results[i][0];
				// only group header records
				if(!accountNo.StartsWith("*M"))
					continue;
				// Normalises the user id so that "admin " and "ADMIN" share one list.
				userGMId=results[i][1].ToUpper().TrimEnd(new char[] {' '});
				groupName=results[i][2];					
				code=results[i][3];
				recId = results[i][4];

				gmHdr = new GMGroupHdr(groupName, code, accountNo, recId, userGMId);
				vecPerUser = (ArrayList)ret[userGMId];
				if(vecPerUser == null){
					vecPerUser = new ArrayList();
					// Keys are stored in upper case with trailing spaces trimmed, the same form
					// callers use to look them up.
					ret.Add(userGMId, vecPerUser);
				} // if(no list yet built)
				vecPerUser.Add(gmHdr);
			} // for(all rows in the result set)
			return ret;
		} // getGrpsForAllUsers
		
		//.. this is where we "add" a member to a group
		private void newGrpMember(string contAcntNo, GMGroupHdr grpHdr){
			newGrpMember(contAcntNo, grpHdr, "", "");
		}
		/// <summary>
		/// A member row links to its group through USERID, which holds the header's RECID. CODE
		/// holds the sort value, REF the reference value, and ACCOUNTNO the contact's account.
		/// </summary>
		private void newGrpMember(string contAcntNo, GMGroupHdr grpHdr, string sortValue, string refValue) {	  
			string contGrpRecId;
			string statement;
			if(dlog.IsDebugEnabled){
				dlog.Debug("newGrpMember: grpHdr = " + grpHdr.getGroupName() +
						   "  grpHdr.sync = " + grpHdr.getSyncFlag());
			}
			// The member row's record id is generated from the header's user id.
			contGrpRecId = GM.NewRecID(grpHdr.userId);
				
			//.. Do we know this length?
			if (sortValue.Length > 8) {
				sortValue = sortValue.Substring(0,8);
			}

			//.. Do we know this length?
			if (refValue.Length > 24) {
				refValue = refValue.Substring(0,24);
			}

			// For sync groups no row is written and the member counter is left alone.
			if(!grpHdr.getSyncFlag()){
				// SQL contact sets also fill U_CODE with the upper-cased sort value.
				if(m_gmCon.getIsContactSetSQL()){
					statement = "INSERT INTO CONTGRPS " +
						"(USERID, CODE, ACCOUNTNO, REF, RECID, U_CODE) " + 
						"VALUES " +
						"('" +  global::com.peltatec.utils.Utils.chkQuotes(grpHdr.recId)  + "'," +
						"'" +  global::com.peltatec.utils.Utils.chkQuotes(sortValue)      + "'," +
						"'" +  global::com.peltatec.utils.Utils.chkQuotes(contAcntNo)     + "'," +
						"'" +  global::com.peltatec.utils.Utils.chkQuotes(refValue)       + "'," +
						"'" +  global::com.peltatec.utils.Utils.chkQuotes(contGrpRecId)   + "'," +
						"'" +  global::com.peltatec.utils.Utils.chkQuotes(sortValue.ToUpper())    + "')";
				} else {
					statement = "INSERT INTO CONTGRPS " +
						"(USERID, CODE, ACCOUNTNO, REF, RECID) " + 
						"VALUES " +
						"('" +  global::com.peltatec.utils.Utils.chkQuotes(grpHdr.recId)  + "'," +
						"'" +  global::com.peltatec.utils.Utils.chkQuotes(sortValue)      + "'," +
						"'" +  global::com.peltatec.utils.Utils.chkQuotes(contAcntNo)     + "'," +
						"'" +  global::com.peltatec.utils.Utils.chkQuotes(refValue)       + "'," +
						"'" +  global::com.peltatec.utils.Utils.chkQuotes(contGrpRecId)   + "')";
				}

				// After the member insert, the header row's ACCOUNTNO is replaced with the value
				// from incrementMemNo.
				m_gmPhysDB.insert(statement);
	
				//.. Need to increment the counter on the contgrps record (that is itself).
				statement = "UPDATE CONTGRPS SET ACCOUNTNO = '" +
					grpHdr.incrementMemNo() + "'" +
					" WHERE RECID = '" + global::com.peltatec.utils.Utils.chkQuotes(grpHdr.recId) + "'";
				m_gmPhysDB.update(statement);
			} // if(!sync)
		}

		/// <summary>
		/// Upper-cases the user id before it is used as both the row's USERID and the map key. A
		/// non-sync group gets a header row with REF set to the group name, CODE set to code, and
		/// ACCOUNTNO set to DEFAULT_NOGRPMEM.
		/// </summary>
		private Hashtable makeGroup(string grpName, string userId, string code, Hashtable mapOfHdrVecs, bool syncGrp){
			if(dlog.IsDebugEnabled){
				dlog.Debug("makeGroup:  grpName = " + grpName +
						   "  syncGrp = " + syncGrp.ToString());
			}
			userId = userId.ToUpper();
			
			ArrayList gmHdrVec;
			GMGroupHdr gmHdr = null;
			
			string headerId;
			string statement;
			
			//.. get a recId
			headerId = GM.NewRecID(userId);
			
			//.. Insert where accountno = *M
			// non-synchronized groups *M -- group header records.
			if(!syncGrp){
							
				if(m_gmCon.getIsContactSetSQL()){
					statement = "INSERT INTO CONTGRPS " +
						"(USERID, CODE, ACCOUNTNO, REF, RECID, U_CODE) " + 
						"VALUES " +
						"('" +  global::com.peltatec.utils.Utils.chkQuotes(userId)   + "','" +
						global::com.peltatec.utils.Utils.chkQuotes(code) + "','" +
						DEFAULT_NOGRPMEM + "','" +
						global::com.peltatec.utils.Utils.chkQuotes(grpName) + "','" +
						global::com.peltatec.utils.Utils.chkQuotes(headerId) + "','" + global::com.peltatec.utils.Utils.chkQuotes(code.ToUpper()) + "')";
				} else {
					// No way of setting extended SQL columns in this mode.
					statement = "INSERT INTO CONTGRPS " +
						"(USERID, CODE, ACCOUNTNO, REF, RECID) " + 
						"VALUES " +
						"('" +  global::com.peltatec.utils.Utils.chkQuotes(userId)   + "','" +
						global::com.peltatec.utils.Utils.chkQuotes(code) + "','" +
						DEFAULT_NOGRPMEM + "','" +
						global::com.peltatec.utils.Utils.chkQuotes(grpName) + "','" +
						global::com.peltatec.utils.Utils.chkQuotes(headerId) + "')";

				}
				m_gmPhysDB.insert(statement);
			} // if(!sync)
	  
			// Creates the list if the user has none yet, stores it back and returns the same map.
			gmHdrVec = (ArrayList) mapOfHdrVecs[userId];
			if(gmHdrVec == null){
				gmHdrVec = new ArrayList();
			}

			gmHdr = new GMGroupHdr(grpName, code, DEFAULT_NOGRPMEM, headerId, userId);
			gmHdrVec.Add(gmHdr);
			mapOfHdrVecs[userId] = gmHdrVec;
			return mapOfHdrVecs;
		}
		/// <summary>
		/// Deletes every row whose USERID is the header's RECID, which are the group's members,
		/// then resets the header's ACCOUNTNO using clearMemNo. The header is marked cleared for
		/// sync groups too.
		/// </summary>
		public void deleteGrpMembers(GMGroupHdr gmHdr){
			if(dlog.IsDebugEnabled){
				dlog.Debug("deleteGrpMembers: hdrSyncFlag = " + gmHdr.getSyncFlag());
			}
			string deleteStatement;
			if(!gmHdr.getSyncFlag()){
				deleteStatement = "DELETE FROM CONTGRPS WHERE USERID = '" + global::com.peltatec.utils.Utils.chkQuotes(gmHdr.recId) + "'";
		
				m_gmPhysDB.update(deleteStatement);
				//.. Need to increment the counter on the contgrps record (that is itself).
				deleteStatement = "UPDATE CONTGRPS SET ACCOUNTNO = '" +
					gmHdr.clearMemNo() + "'" +
					" WHERE RECID = '" + global::com.peltatec.utils.Utils.chkQuotes(gmHdr.recId) + "'";
				m_gmPhysDB.update(deleteStatement);
			}
			gmHdr.setCleared(true);
		}

		/// <summary>
		/// Members are removed first, then the header row itself. The header is then taken out of
		/// its user's list in the map.
		/// </summary>
		public Hashtable removeGroup(GMGroupHdr gmHdr, Hashtable mapOfHdrVecs) {
			  
			deleteGrpMembers(gmHdr);
			
			string query;
			if(!gmHdr.getSyncFlag()){
				query = "DELETE FROM CONTGRPS WHERE RECID = '" +
					global::com.peltatec.utils.Utils.chkQuotes(gmHdr.recId) + "'";
		
				m_gmPhysDB.update(query);
			}
			ArrayList gmHdrVec;
			gmHdrVec = (ArrayList)mapOfHdrVecs[gmHdr.userId];
			gmHdrVec.Remove(gmHdr);
			mapOfHdrVecs[gmHdr.userId] = gmHdrVec;
			return mapOfHdrVecs;
		}

		// runs a procInst to remove an account from a group membership
		public void removeFromGroup(GMGroupHdr grpHeader, string contAcntNo){
			// Checks for a membership row first. If the account is not a member, the method
			// returns before the delete and before the counter decrement.
			if(!grpHeader.getSyncFlag()){
				string[][] memRows = m_gmPhysDB.query("SELECT RECID FROM CONTGRPS" +
					" WHERE ACCOUNTNO = '" +
					global::com.peltatec.utils.Utils.chkQuotes(contAcntNo) + "'" +
					" AND USERID = '" +
					global::com.peltatec.utils.Utils.chkQuotes(grpHeader.recId) + "'");
				if(memRows == null || memRows.Length == 0)
					return;
				string delStatement = "DELETE FROM CONTGRPS" +
					" WHERE ACCOUNTNO = '" +
					global::com.peltatec.utils.Utils.chkQuotes(contAcntNo) + "'" +
					" AND USERID = '" +
					global::com.peltatec.utils.Utils.chkQuotes(grpHeader.recId) + "'";
		
				// Deletes every row for this account in this group, followed by one counter
				// decrement.
				m_gmPhysDB.update(delStatement);
		
				//.. Need to increment the counter on the contgrps record (that is itself).
				string statement = "UPDATE CONTGRPS SET ACCOUNTNO = '" +
					grpHeader.decrementMemNo() + "'" +
					"WHERE RECID = '" + global::com.peltatec.utils.Utils.chkQuotes(grpHeader.recId) + "'";
				m_gmPhysDB.update(statement);
			}
		}

		/// <summary>
		/// Writes one CONTSUPP row with RECTYPE "E" through the shared table handle. The row
		/// records the track id, description and option, the event id and description, the current
		/// user, and a trigger label. GM.Unlock ends the write.
		/// </summary>
		public void addTrkToCont(string acntNo, GMTrack track, GMTrackEvent gmEvent){
			if(dlog.IsDebugEnabled){
				dlog.Debug("addTrkToCont: acntNo: " + acntNo);
			}
		
			if(m_csHandle == -1){
				m_csHandle = m_gmPhysDB.openTable("CONTSUPP");
			}
			
			m_gmPhysDB.newGMRecord(m_csHandle);
			GM.Write(m_csHandle, "ACCOUNTNO", acntNo);
			GM.Write(m_csHandle, "RECTYPE", "E");
			string actType;
			DateTime now = DateTime.Now;
			// CONTACT gets a full date-time stamp with an hour that has no leading zero; LINKACCT
			// gets the date only.
			GM.Write(m_csHandle, "CONTACT", now.ToString("yyyyMMddH:mm:ss"));
			GM.Write(m_csHandle, "LINKACCT", now.ToString("yyyyMMdd"));
			GM.Write(m_csHandle, "TITLE", track.getId());
			GM.Write(m_csHandle, "ADDRESS1", track.getDesc());
			GM.Write(m_csHandle, "PHONE", track.getOpt1());
			GM.Write(m_csHandle, "ZIP", m_userName);
			GM.Write(m_csHandle, "EXT", gmEvent.getId());
			GM.Write(m_csHandle, "CONTSUPREF", gmEvent.getDesc());
			string triggerCode = gmEvent.getTriggerCode();
			
			
			// For day-based triggers the label comes from the event's next-action value, so "5"
			// gives "5 Days". Other triggers are looked up in triggerTypes.
			if(triggerCode.StartsWith("D")){
				actType = gmEvent.getNextActn() + " Days";
			} else {
				actType = codeToStr(triggerCode, triggerTypes);
			}
			GM.Write(m_csHandle, "COUNTRY", actType);
			GM.Write(m_csHandle, "CITY", actType);
			
			
			
			// do the unlock flush here
			GM.Unlock(m_csHandle); 
		}
		/// <summary>
		/// Compares only the first character against the even entries of codes, so "I" gives
		/// "Immediate" and an unmatched character gives "Unknown Code". An empty code throws
		/// ArgumentOutOfRangeException from Substring.
		/// </summary>
		private string codeToStr(string code, string[] codes){
			string s = code.Substring(0, 1);
			for(int i=0;i < codes.Length; i+=2){
				if(s.Equals(codes[i])){
					return codes[i+1];
				}
			}
			return "Unknown Code";
		}


		/** primitive date handling for history-merge
		*
		*/
		private string makeNotesHdr(string userId, DateTime date)
		{
			// An empty or null user id falls back to the trimmed current user name. A given id is
			// upper-cased but not trimmed, so "admin" gives "*** ADMIN ***  ".
			string notesHdr;
			if(userId == null || userId.Equals("")){
				notesHdr = "*** " + m_userName.Trim() + " ***  ";
			} else {
				notesHdr = "*** " + userId.ToUpper() + " ***  ";
			}
			
			// The date shows the full month name and a 12-hour time with an AM/PM designator,
			// formatted with the current culture, and ends with "\r\n".
			notesHdr += date.ToString("MMMMM dd, yyyy 'at' hh:mmtt") + "\r\n";
			
			return notesHdr;
		}
	} // class GMLogTableCont1
} // namespace com.peltatec.inaport.db.goldmine
