using System;
using log4net;
using com.peltatec.utils;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.connectors;

namespace com.peltatec.inaport.db.goldmine {
	/// <summary>Opportunity Management Logical Table for Goldmine.</summary>
	public class GMLogTableOpp : GMLogTableOppProjBase {

		private static ILog dlog = LogManager.GetLogger("debug."+typeof(com.peltatec.inaport.db.goldmine.GMLogTableOpp).FullName);

		// constructor
		public GMLogTableOpp(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn) {
		}

		/// <summary>Build insert record specific to table type.</summary>
		/**
		 * @param targRec (Target) target record.  child classes must copy fields from source record.
		 *
		 * @since 7.0.8
		 */
		protected override void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord physRec, TablePrimaryKey parentKey) {
			// first create default recid & userid,etc
			// set default for start and closedate as well
			//     these normally default from setup
			//     this just sets up a similiar internal value, no normal
			//     format which you would see from client
			//     in any case I have made it a constant like client does.
			chkFld(targRec, OPP.RECTYPE, "O");

			// A fresh id from the current user name, used only when the mapping supplied none.
			string oppid = GM.NewRecID(m_userName);
			chkFld(targRec, OPP.OPID, oppid);
			chkFld(targRec, OPP.USERID, m_userName);
			DateTime now = DateTime.Now;
			// Start and close-by both default to today as yyyyMMdd.
			string defaultDate = now.ToString("yyyyMMdd");
			chkFld(targRec, OPP.STARTDATE, defaultDate);
			chkFld(targRec, OPP.CLOSEBY, defaultDate);

			// if we have a parent contact1 default accountno so sync parent 'works'
			if (m_haveParentCont1) {
				// The parent contact's account number ties the opportunity to it so syncing from
				// the parent finds it.
				string parentValue = parentKey.getMatchVal();

				chkFld(targRec, OPP.ACCOUNTNO, parentValue);

				string cmd = "SELECT company, contact FROM contact1 WHERE accountno = '"+Utils.chkQuotes(parentValue)+"'";
				string[][] results = m_gmPhysDB.query(cmd);
				// Company and contact are filled only when exactly one contact1 row matches; none
				// or duplicates leave them as mapped.
				if (results != null && results.Length == 1) {
					chkFld(targRec, OPP.COMPANY, results[0][0]);
					chkFld(targRec, OPP.CONTACT, results[0][1]);
				}
			}

			// Defaults must be set first so the shared update path copies them into the physical
			// record.
			childUpdateRec(srcRec, targRec, physRec, null, parentKey);
		}

		/// <summary>Build opportunity contact insert record specific to table type.</summary>
		protected override void childBuildContRec(ITRecord targRec, ITRecord physRec) {
			chkFld(physRec, OPMGR.RECTYPE, "OC");	// opportunity contact

			// key info
			chkFld(physRec, OPMGR.OPID, targRec.getFieldValAsStr("OpportunityID"));
			chkFld(physRec, OPMGR.ACCOUNTNO, targRec.getFieldValAsStr("Accountno"));
			chkFld(physRec, OPMGR.COMPANY, targRec.getFieldValAsStr("Company"));
			chkFld(physRec, OPMGR.CONTACT, targRec.getFieldValAsStr("Contact"));
		}

		/// <summary>Build opportunity (team) contact record specific to table type.</summary>
		protected override void childBuildTeamRec(ITRecord targRec, ITRecord physRec) {
			chkFld(physRec, OPMGR.RECTYPE, "OT");	// opportunity team

			// key info
			chkFld(physRec, OPMGR.OPID, targRec.getFieldValAsStr("OpportunityID"));
			// The team row stores the user id in the CONTACT column.
			chkFld(physRec, OPMGR.CONTACT, targRec.getFieldValAsStr("USERID"));
		}

		/// <summary>Build update record specific to table type.</summary>
		protected override void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord physRec, TablePrimaryKey recPK, TablePrimaryKey parentKey) {
			ITField units = targRec.getField("Units");
			ITField unitPrice = targRec.getField("UnitPrice");
			// Forecast amount is recomputed only when both fields are in the schema; 3 units at
			// 12.5 gives 37.5, overwriting any mapped forecast.
			if (units != null && unitPrice != null) {
				double calc = units.getDbl();
				calc *= unitPrice.getDbl();
				setFld(targRec, OPP.FORAMT, calc);
			}
			copyFld(targRec, OPP.OPID, physRec, OPMGR.OPID);
			copyFld(targRec, OPP.RECTYPE, physRec, OPMGR.RECTYPE);
			copyFld(targRec, OPP.NAME, physRec, OPMGR.NAME);
			copyFld(targRec, OPP.USERID, physRec, OPMGR.USERID);
			copyFld(targRec, OPP.ACCOUNTNO, physRec, OPMGR.ACCOUNTNO);
			copyFld(targRec, OPP.COMPANY, physRec, OPMGR.COMPANY);
			copyFld(targRec, OPP.CONTACT, physRec, OPMGR.CONTACT);
			copyFld(targRec, OPP.STARTDATE, physRec, OPMGR.STARTDATE);
			copyFld(targRec, OPP.CLOSEBY, physRec, OPMGR.CLOSEBY);
			copyFld(targRec, OPP.CLOSEDDATE, physRec, OPMGR.CLOSEDDATE);

			copyFld(targRec, OPP.STAGE, physRec, OPMGR.STAGE);
			copyFld(targRec, OPP.STATUS, physRec, OPMGR.STATUS);
			copyFld(targRec, OPP.SOURCE, physRec, OPMGR.SOURCE);
			copyFld(targRec, OPP.CODE, physRec, OPMGR.CYCLE);
			copyFld(targRec, OPP.U_STAGE, physRec, OPMGR.U_STAGE);
			copyFld(targRec, OPP.UAMOUNT, physRec, OPMGR.UAMOUNT);
			copyFld(targRec, OPP.UCUR, physRec, OPMGR.UCUR);
			copyFld(targRec, OPP.F1, physRec, OPMGR.F1);
			copyFld(targRec, OPP.F2, physRec, OPMGR.F2);

			// Units are kept in the generic F3 column and Code in CYCLE.
			copyFld(targRec, OPP.UNITS, physRec, OPMGR.F3);
			copyFld(targRec, OPP.FORAMT, physRec, OPMGR.FORAMT);
			copyFld(targRec, OPP.FORPROB, physRec, OPMGR.FORPROB);

			copyFld(targRec, OPP.NOTES, physRec, OPMGR.NOTES);
		}
	}
}
