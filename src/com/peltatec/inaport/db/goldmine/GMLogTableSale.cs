using System;
using log4net;
using com.peltatec.utils;
using com.peltatec.inaport;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.goldmine {
	/// <summary>Sales history Management Logical Table for Goldmine.</summary>
	public class GMLogTableSale : GMLogTableHisBase {

		private static ILog dlog = LogManager.GetLogger("debug."+typeof(com.peltatec.inaport.db.goldmine.GMLogTableHistory).FullName);

		// constructor
		public GMLogTableSale(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn) {
		}

		/// <summary>Build insert record specific to table type.</summary>
		/**
		 * See GMLogTableContact for example.  I have split out the Table record as
		 * child classes all share the same table.
		 *
		 *     1. use getFld() to get ITField objects to set {ITField.setVal()}
		 *     2. must copy all src recs to target if physTable shares columns.
		 * @param targRec (Target) target record.  child classes must copy fields from source record.
		 *
		 * @since 7.0.8
		 */
		protected override void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord physSaleRec, TablePrimaryKey parentKey) {
			ITField fld = targRec.getField("SuccessFlag");
			if (fld != null && fld.isDirty() && fld.getValAsStr().Equals("FALSE", StringComparison.OrdinalIgnoreCase)) {
				// A dirty FALSE success flag sets "S U" first; the following "S" then only applies
				// when RecType is still unset.
				chkFld(targRec, "RecType", "S U");
			}
			chkFld(targRec, "RecType", "S");		// always 'S'
			chkFld(targRec, "SRECTYPE", "S");		// always 'S'

			// The first character of the new id is replaced by a space, and the linked opportunity
			// RECID lookup relies on the same form.
			string linkNo = GM.NewRecID(m_userName);
			// Goldmine 'displays' LOPRECID with space prepended - don't know why
			// also affects RECID lookup in linked opp
			linkNo = " "+linkNo.Substring(1);
			chkFld(targRec, "LinkedOpportunity", linkNo);

			chkFld(targRec, "UserID", m_userName);
			chkFld(targRec, "Amount", "0");		// always '0'
			chkFld(targRec, "AmountNbr", "0");	// always '0'
			chkFld(targRec, "Units", "0");		// always '0'
			chkFld(targRec, "ActivityCode", "INP");	// always 'INP'

			// same as update
			childUpdateRec(srcRec, targRec, physSaleRec, null, parentKey);
		}

		protected override void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord physSaleRec, TablePrimaryKey recPK, TablePrimaryKey parentKey) {
			// status follows first letter but ignor first char if already changed
			ITField fld = targRec.getField("Notes");
			string status;
			string[][] data;
			// Status is rebuilt only when Notes changed: its first character is kept and "1"
			// appended, or " 0" when no status is known.
			if (fld != null && fld.isDirty()) {
				status = null;
				ITField fldStat = physSaleRec.getField("STATUS");
				if (fldStat != null && fldStat.isDirty()) {
					status = fldStat.getValAsStr();
				} else if (recPK != null) {
					// On update with no status in this batch, the stored one is read; it is used
					// only when exactly one row matches.
					string cmd = "SELECT status FROM conthist WHERE recid = '"+Utils.chkQuotes(recPK.getMatchVal())+"'";
					data = m_gmPhysDB.query(cmd);
					if (data != null && data.Length == 1) {
						status = data[0][0];
					}
				}
				// seems to add odd sequence.., so that setting 3 at create
				// would show value of '6'
				if (string.IsNullOrEmpty(status)) {
					status = " 0";
				} else {
					status = ""+status[0]+"1";
				}
				chkFld(physSaleRec, "STATUS", status);
			}

			// Unlike insert, an update overwrites RecType whenever the flag is dirty.
			fld = targRec.getField("SuccessFlag");
			if (fld != null && fld.isDirty()) {
				if (fld.getValAsStr().Equals("TRUE", StringComparison.OrdinalIgnoreCase)) {
					chkFld(targRec, "RecType", "S");
				} else {
					chkFld(targRec, "RecType", "S U");
				}
			}

			// On insert, creation values are the fallbacks used by copyFld, stamped at this call.
			System.DateTime now = System.DateTime.Now;
			if (recPK == null) {
				copyFld(targRec, "CreateOn", physSaleRec, "CREATEON", GMUtils.FormatGMDate(now));
				copyFld(targRec, "CreateAt", physSaleRec, "CREATEAT", GMUtils.FormatGMTime(now));
				copyFld(targRec, "CreateBy", physSaleRec, "CREATEBY", m_userName);
			} else {
				copyFld(targRec, "CreateOn", physSaleRec, "CREATEON");
				copyFld(targRec, "CreateAt", physSaleRec, "CREATEAT");
				copyFld(targRec, "CreateBy", physSaleRec, "CREATEBY");
			}

			copyFld(targRec, "LastDate", physSaleRec, "LASTDATE");
			copyFld(targRec, "LastTime", physSaleRec, "LASTTIME");
			copyFld(targRec, "LastUser", physSaleRec, "LASTUSER");
			copyFld(targRec, "Product", physSaleRec, "REF");
			copyFld(targRec, "Notes", physSaleRec, "NOTES");

			fld = targRec.getField("OnDate");
			if (fld != null && fld.isDirty()) {
				// Date and time are reformatted only when the mapped field changed, so untouched
				// ones keep their stored values.
				System.DateTime fldDate = fld.getDate();
				chkFld(physSaleRec, "ONDATE", GMUtils.FormatGMDate(fldDate));
			}

			fld = targRec.getField("OnTime");
			if (fld != null && fld.isDirty()) {
				System.DateTime fldDate = fld.getDate();
				chkFld(physSaleRec, "ONTIME", GMUtils.FormatGMTime(fldDate));
			}

			copyFld(targRec, "ActivityCode", physSaleRec, "ACTVCODE");

			copyFld(targRec, "Units", physSaleRec, "UNITS");
			copyFld(targRec, "UserID", physSaleRec, "USERID");
			copyFld(targRec, "Amount", physSaleRec, "DURATION");
			copyFld(targRec, "AmountNbr", physSaleRec, "NUMBER1");
			copyFld(targRec, "RecType", physSaleRec, "RECTYPE");
			copyFld(targRec, "SRECTYPE", physSaleRec, "SRECTYPE");
			copyFld(targRec, "LinkedOpportunity", physSaleRec, "LOPRECID");
			copyFld(targRec, "ResultCode", physSaleRec, "RESULTCODE");
		}
	}
}
