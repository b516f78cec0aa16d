using System;
using log4net;
using com.peltatec.inaport;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;

namespace com.peltatec.inaport.db.goldmine {
	/// <summary>MailBox Management Logical Table for Goldmine.</summary>
	public class GMLogTableMailBox : DBLogTable {

		private static ILog dlog = LogManager.GetLogger("debug."+typeof(com.peltatec.inaport.db.goldmine.GMLogTableMailBox).FullName);

		/// <summary>
		/// Tells which parent table, if any, receives the link back to each new mailbox row.
		/// </summary>
		private static int ISCHILDOF_NONE = 0;
		private static int ISCHILDOF_CAL = 1;
		private static int ISCHILDOF_HISTORY = 2;

		protected GMPhysDB m_gmPhysDB;
		protected GMPhysTable m_gmPhysTable;
		protected ConnectorGM m_gmCon;
		protected ITRecordSchema m_physRecSchema;

		/// <summary>
		/// Handles are opened lazily on first use and kept for the life of this object; -1 means
		/// not yet opened.
		/// </summary>
		private int m_histHandle = -1;
		private int m_calHandle = -1;

		private int m_childOfCalHist = ISCHILDOF_NONE;

		public class MAILBOX {
			public const string TABLENAME = "_MailBox";


			public const string LINKRECID = "LINKRECID";
			public const string FLAGS = "FLAGS";
			public const string USERID = "USERID";
			public const string FOLDER = "FOLDER";
			public const string FOLDER2 = "FOLDER2";
			public const string ACCOUNTNO = "ACCOUNTNO";
			public const string CREATEON = "CREATEON";
			public const string MAILSIZE = "MAILSIZE";
			public const string MAILDATE = "MAILDATE";
			public const string MAILREF = "MAILREF";
			public const string LOPRECID = "LOPRECID";
			public const string RFC822 = "RFC822";
			public const string RECID = "RECID";

		}

		// constructor
		public GMLogTableMailBox(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn) {
			m_gmCon = (ConnectorGM)conn;
			m_gmPhysDB = (GMPhysDB)conn.getPhysDB();
			m_gmPhysTable = (GMPhysTable)physTable;
			m_physRecSchema = physTable.getRecordSchema();

			// If the parent is neither _HISTORY nor _CALENDAR, no back-link is written.
			if (tblNode.getParent().getTableName().Equals("_HISTORY", StringComparison.OrdinalIgnoreCase)) {
				m_childOfCalHist = ISCHILDOF_HISTORY;
			}
			if (tblNode.getParent().getTableName().Equals("_CALENDAR", StringComparison.OrdinalIgnoreCase)) {
				m_childOfCalHist = ISCHILDOF_CAL;
			}
		}

		/// <summary>Build a ITRecord schema for the table.</summary>
		public override ITRecordSchema getRecordSchema() {
			return m_physRecSchema;
		}


		/// <summary>Special processing to update linked to calendar records.</summary>
		/** 
		 * Do not change currently selected record in calendar or history view.
		 * Only update linked mailboxes for parent.
		 */
		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey parentKey) {
			if (dlog.IsDebugEnabled) {
				dlog.Debug("insertRec: ");
			}

			// all inserts have these flags appended
			chkFld(targRec, MAILBOX.FOLDER, "Filed");
			// Forced on every insert before the row is written, and only if not already set by the
			// mapping.
			chkFld(targRec, MAILBOX.FLAGS, "33");


			// insert record into real msgs file within parent folder

			TablePrimaryKey ret = physTable.insertRec(targRec, parentKey);

			string lookupVal;
			// A separate handle is used so the caller's current calendar or history position is
			// not moved.
			if (m_childOfCalHist == ISCHILDOF_CAL) {
				// reopen calendar table for insert record as currenty view may be deleted by user.
				if (m_calHandle == -1) {
					m_calHandle = m_gmPhysDB.openTable("CAL");
				}

				lookupVal = parentKey.getValFor("RECID");
				// Back-link is written only when the parent RECID is found; when it is not, the
				// mailbox row stays without a link and no error is raised.
				if (GM.SeekExact(m_calHandle, lookupVal)) {
					GM.Write(m_calHandle, MAILBOX.LINKRECID, ret.getValFor(MAILBOX.RECID));
					GM.Unlock(m_calHandle);
				}
			}
			if (m_childOfCalHist == ISCHILDOF_HISTORY) {
				// reopen history table for insert record as currenty view may be deleted by user.
				if (m_histHandle == -1) {
					m_histHandle = m_gmPhysDB.openTable("CONTHIST");
				}

				lookupVal = parentKey.getValFor("RECID");
				if (GM.SeekExact(m_histHandle, lookupVal)) {
					GM.Write(m_histHandle, MAILBOX.LINKRECID, ret.getValFor(MAILBOX.RECID));
					GM.Unlock(m_histHandle);
				}
			}

			return ret;
		}

		/// <summary>Update a record in the MailBox table.</summary>
		public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey recPK, TablePrimaryKey parentKey) {

			if (dlog.IsDebugEnabled) {
				dlog.Debug("updateRec: ");
			}

			return physTable.updateRec(targRec, recPK, parentKey);
		}		
	}
}
