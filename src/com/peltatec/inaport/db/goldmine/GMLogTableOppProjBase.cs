using System.Collections;
using log4net;
using com.peltatec.inaport;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;

namespace com.peltatec.inaport.db.goldmine {
	/// <summary>Opportunity/Project Management Base Logical Table for Goldmine.</summary>
	public abstract class GMLogTableOppProjBase : DBLogTable {

		private static ILog dlog = LogManager.GetLogger("debug."+typeof(com.peltatec.inaport.db.goldmine.GMLogTableOppProjBase).FullName);

		public class OPMGR {
			public const string RECTYPE = "RECTYPE";

			// key info
			public const string OPID = "OPID";
			public const string ACCOUNTNO = "ACCOUNTNO";
			public const string USERID = "USERID";
			public const string COMPANY = "COMPANY";
			public const string CONTACT = "CONTACT";
			public const string NAME = "NAME";
			public const string STATUS = "STATUS";
			public const string CYCLE = "CYCLE";
			public const string STAGE = "STAGE";
			public const string SOURCE = "SOURCE";
			public const string F1 = "F1";
			public const string F2 = "F2";
			public const string F3 = "F3";
			public const string STARTDATE = "STARTDATE";
			public const string CLOSEDDATE = "CLOSEDDATE";
			public const string CLOSEBY = "CLOSEBY";
			public const string FORAMT = "FORAMT";
			public const string CLOSEAMT = "CLOSEAMT";
			public const string FORPROB = "FORPROB";
			public const string NOTES = "Notes";
			public const string UAMOUNT = "UAMOUNT";
			public const string UCUR = "UCUR";
			public const string U_STAGE = "U_STAGE";

			public const string RECID = "RECID";
		}

		public class OPP {
					public const string TABLENAME = "_Opportunity";

					// these are special dbf db indexed fields
					public const string RECTYPE = "RecType";

					// key info
					public const string OPID = "OpportunityID";
					public const string NAME = "OpportunityName";
					public const string ACCOUNTNO = "Accountno";
					public const string USERID = "USERID";
					public const string COMPANY = "Company";
					public const string CONTACT = "Contact";
			                public const string STATUS = "Status";
			                public const string CODE = "Code";
					public const string STAGE = "Stage";
					public const string SOURCE = "Source";
					public const string F1 = "F1";
					public const string F2 = "F2";
					public const string UNITS = "Units";
					public const string UNITPRICE = "UnitPrice";
					public const string FORAMT = "ForecastAmount";
					public const string CLOSEAMT = "CloseAmount";
					public const string FORPROB = "Probability";
					public const string STARTDATE = "StartDate";
					public const string CLOSEDDATE = "ActualClose";
					public const string CLOSEBY = "CloseBy";
					public const string NOTES = "Notes";
					public const string UAMOUNT = "UAMOUNT";
					public const string UCUR = "UCUR";
					public const string U_STAGE = "U_STAGE";

					public const string RECID = "RECID";				
				}

		/// <summary>
		/// Filters that pick one record type out of the shared table.
		/// </summary>
		public const string FIL_OPP = " where (rectype like 'O')";
		public const string FIL_OPPCONT = " where (rectype like 'OC')";
		public const string FIL_PROJ = " where (rectype like 'P')";
		public const string FIL_PROJCONT = " where (rectype like 'PC')";

		protected GMPhysDB m_gmPhysDB;
		protected GMPhysTable m_gmPhysTable;
		protected ConnectorGM m_gmCon;
		protected string m_userName;
		protected ITableLogical m_parentCont1;
		protected bool m_haveParentCont1;
		protected ITRecordSchema m_physRecSchema;

		// must be implemented byt child classes.
		/// <summary>Build insert record specific to table type.</summary>
		/**
		 * @param targRec (Target) target record.  child classes must copy fields from source record.
		 *
		 * @since 7.0.8
		 */
		protected abstract void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord physRec, TablePrimaryKey parentKey);
		/// <summary>Build linked contact insert record specific to table type.  This is used for both
		///           child and parent mapping (eg. opp to opp-cont and proj to proj-cont)</summary>
		protected abstract void childBuildContRec(ITRecord targRec, ITRecord physRec);
		/// <summary>Build linked user insert record specific to table type.  This is used for both
		///           child and parent mapping (eg. opp to opp-cont and proj to proj-cont)</summary>
		protected abstract void childBuildTeamRec(ITRecord targRec, ITRecord physRec);
		/// <summary>Build update record specific to table type.</summary>
		protected abstract void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord physRec, TablePrimaryKey recPK, TablePrimaryKey parentKey);

		// constructor
		public GMLogTableOppProjBase(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn) {
			m_gmCon = (ConnectorGM)conn;
			m_gmPhysDB = (GMPhysDB)conn.getPhysDB();
			m_gmPhysTable = (GMPhysTable)physTable;
			m_physRecSchema = physTable.getRecordSchema();

			// implied
			m_userName = GMUtils.makeUserName(m_gmCon.getBDELoginName());

			// Only a _Contact1 ancestor at any depth counts; without one, account number and
			// company are not defaulted.
			IPTableNode parent = tblNode.getAncestor("_Contact1");
			m_parentCont1 = null;
			if (parent != null) {
				m_parentCont1 = parent.getLogTable();
			}
			m_haveParentCont1 = m_parentCont1 != null;

			// Seeds the cache keys that inserts later refresh so dependent tables can look up the
			// latest ids.
			m_currentRowCache.Add(OPMGR.OPID, new RowCacheEntry(null));
			m_currentRowCache.Add(OPMGR.RECID, new RowCacheEntry(null));
			m_currentRowCache.Add(OPMGR.ACCOUNTNO, new RowCacheEntry(null));
		}

		/// <summary>Build a ITRecord schema for the table.</summary>
		/**
		 * This is the table schema exposed to the profile and smart links layer.
		 */
		public override ITRecordSchema getRecordSchema() {
			// Schema comes from the data dictionary, not the physical table, so the profile sees
			// labelled logical fields; index and ordinal stay equal.
			int i = 0;
			int ordinal = 0;
			IEnumerator e = myDDTable.enumFields();
			DDField dd;
			ITFieldSchema tempSchema;
			ITRecordSchema ret = new ITRecordSchema();
			while (e.MoveNext()) {
				dd = (DDField)e.Current;
				tempSchema = new ITFieldSchema(i, ordinal, dd.getFldLabel(), dd.getFldName(), dd.getFldType(), dd.getFldFlags());
				ret.addFieldSchema(tempSchema);
				i++;
				ordinal++;
			}
			return ret;
		}

		/// <summary>Do an insert of fields into this table.</summary>
		/**
		 * Allows for direct target insert with no need for existing record.
		 */
		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey parentKey) {

			if (dlog.IsDebugEnabled) {
				dlog.Debug("insertRec: ");
			}

			// opp/proj tracking file record
			ITRecord physRec = new ITRecord(m_physRecSchema);

			// default current user
			chkFld(physRec,OPMGR.USERID, m_userName);

			// A near-empty row is inserted first to get a key, and its match value becomes the
			// opportunity id unless the mapping set one.
			TablePrimaryKey ret = physTable.insertRec(physRec, parentKey);

			chkFld(targRec, OPP.OPID, ret.getMatchVal());

			// child work (defaulting)
			childInsertRec(srcRec, targRec, physRec, parentKey);
			// update with new data
			ret = physTable.updateRec(physRec, ret, parentKey);

			// also in SET REF_CACHE
			updateRowCache(OPMGR.RECID, ret.getMatchVal());
			// Reads back from the physical record, so the cache reflects the values actually
			// written.
			updateRowCache(OPMGR.OPID, physRec.getFieldValAsStr(OPMGR.OPID));
			updateRowCache(OPMGR.ACCOUNTNO, physRec.getFieldValAsStr(OPMGR.ACCOUNTNO));

			// opportunity contact
			physRec = new ITRecord(m_physRecSchema);
			// update with child contact data
			childBuildContRec(targRec, physRec);
			// Contact and team rows go into the same table with the same parent key but skip index
			// maintenance.
			m_gmPhysTable.insertRecNoIndex(physRec, parentKey);

			// opportunity team
			physRec = new ITRecord(m_physRecSchema);
			// build child stuff for teams
			childBuildTeamRec(targRec, physRec);
			m_gmPhysTable.insertRecNoIndex(physRec, parentKey);

			return ret;
		}

		/// <summary>Do an update of fields into this table.</summary>
		public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey recPK, TablePrimaryKey parentKey) {

			if (dlog.IsDebugEnabled) {
				dlog.Debug("updateRec: ");
			}

			// opp record
			ITRecord targTableRec = new ITRecord(m_physRecSchema);
			// build child stuff.
			childUpdateRec(srcRec, targRec, targTableRec, recPK, parentKey);
			return physTable.updateRec(targTableRec, recPK, parentKey);
		}		
	}
}
