/*
 * Writes history rows to the conthist table. Insert sets default values for RECTYPE, SRECTYPE,
 * LOPRECID, USERID, DURATION and ACTVCODE on the target record and then shares the update path.
 * Update works out a status from the notes, the imported status or the stored row. When the
 * private or successful flags change, it rebuilds RECTYPE from the base type plus "U" and "P"
 * suffixes. It then copies the fields to their conthist columns, formatting the on-date and
 * on-time values and using the current time and user for any missing creation fields on insert.
 */
using System;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.goldmine;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.connectors;
using log4net;

namespace com.peltatec.inaport.db.goldmine
{
	public class GMLogTableHistory : GMLogTableHisBase
	{
		private static ILog dlog = LogManager.GetLogger("debug."+typeof(GMLogTableHistory).FullName);
		
		public GMLogTableHistory(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
		}

		protected override void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord physHistRec, TablePrimaryKey parentKey)
		{
			// Set default values
			chkFld(targRec, HISTORY.RECTYPE, "O");
			chkFld(targRec, HISTORY.SRECTYPE, "O");
			String lopRecId = (GM.NewRecID(this.m_userName));
			chkFld(targRec, HISTORY.LOPRECID, lopRecId);
			chkFld(targRec, HISTORY.USERID, m_userName);
			// These defaults are applied only on insert; the update path never sets them.
			chkFld(targRec, HISTORY.DURATION, "00:00:00");
			chkFld(targRec, HISTORY.ACTVCODE, "INP");

			childUpdateRec(srcRec, targRec, physHistRec, null, parentKey);
		}

		protected override void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord physHistRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{
			// defStatus and defImp are the fallback values passed to copyFld for STATUS and EXT at
			// the end of the method.
			String defStatus = " 0";
			String defImp = "html";

			String status;
			String privFlagStr;
			String succFlagStr;
			String rectype;
			string[][] result;

			// We must find status one way or the other.  Sets the letter1.
			ITField notesFld = targRec.getField(HISTORY.NOTES);
			// Status is " 0" by default and " 1" when notes change; an imported status wins,
			// otherwise the stored status gets its second character set to "1".
			if(notesFld != null && notesFld.isDirty())
			{
				defStatus = " 1";	// Indicates it has notes
				ITField statusFld = targRec.getField(CONTHIST.STATUS);
				if(statusFld != null && statusFld.isDirty())
				{
					defStatus = statusFld.getValAsStr();
				}
				else if(recPK != null)
				{
					result = m_gmPhysDB.query("SELECT status FROM conthist WHERE " +
						"recid = '" + (recPK.getMatchVal() + "").Replace("'", "''") + "'");
					// Exactly one matching row is required; with zero or several rows the default
					// " 1" is kept.
					if(result.Length == 1)
						defStatus = GMUtils.setNotesFlag(result[0][0]);
				}
			}

			ITField privFlagFld = targRec.getField(HISTORY.ISPRIVATE);
			ITField succFlagFld = targRec.getField(HISTORY.ISSUCCESSFUL);
			// RECTYPE is rebuilt only when a flag changed. For base "C": private and unsuccessful
			// gives "CUP", private and successful gives "C P", only private gives "CP", and only
			// successful gives "C".
			if((privFlagFld != null && privFlagFld.isDirty()) || (succFlagFld != null && succFlagFld.isDirty()))
			{
				// 1. Finds the designation of the flags.(letter 1)
				privFlagStr = "";
				succFlagStr = "";
				if(privFlagFld != null && privFlagFld.isDirty())
				{
					if(GMUtils.chkTrue(targRec, HISTORY.ISPRIVATE) == true)
			  			privFlagStr = "P";
				}

				if(succFlagFld != null && succFlagFld.isDirty())
				{
					if(GMUtils.chkTrue(targRec, HISTORY.ISSUCCESSFUL) == false)
			  			succFlagStr = "U";
			  		else if(privFlagStr.Equals("P"))
			  			succFlagStr = " ";
				}
				// Finds out what the rectype is, needed to calculate
				// 	type code
				rectype = "O"; // default
				ITField rectypeFld = targRec.getField(HISTORY.RECTYPE);
				if(rectypeFld != null && rectypeFld.isDirty())
			  		rectype = rectypeFld.getValAsStr();
			  	else if(recPK != null)
			  	{
				  	result = m_gmPhysDB.query("SELECT rectype FROM conthist WHERE " +
					  	"recid = '" + (recPK.getMatchVal() + "").Replace("'", "''") + "'");
					// Without a dirty RECTYPE or a single stored row, the base type stays "O".
					if(result.Length == 1)
					  	rectype = result[0][0];
			  	}

			  	// 2. Concatenates the different pieces together to create the
			  	//	type code.
			  	rectype = rectype + succFlagStr + privFlagStr;
			  	// If the target has no RECTYPE field, one is added so that the copy below carries
			  	// the rebuilt type.
			  	if(rectypeFld == null)
			  	  	rectypeFld = targRec.addField(HISTORY.RECTYPE, rectype, true);
			  	else
			  	  	rectypeFld.setVal(rectype);
			}

			copyFld(targRec, HISTORY.RECTYPE, physHistRec, CONTHIST.RECTYPE);
			copyFld(targRec, HISTORY.SRECTYPE, physHistRec, CONTHIST.SRECTYPE);
			// d holds the current time for the creation defaults and is reused below for the
			// on-date and on-time values.
			DateTime d =  DateTime.Now;;
			// On insert, creation date, time and user use the current time and the login user when the import
			// does not supply them.
			if(recPK == null)
			{
				copyFld(targRec, HISTORY.CREATEON, physHistRec, CONTHIST.CREATEON, GMUtils.FormatGMDate(d));
				copyFld(targRec, HISTORY.CREATEAT, physHistRec, CONTHIST.CREATEAT, GMUtils.FormatGMTime(d));
				copyFld(targRec, HISTORY.CREATEBY, physHistRec, CONTHIST.CREATEBY, m_userName);
			}
			else
			{
				copyFld(targRec, HISTORY.CREATEON, physHistRec, CONTHIST.CREATEON);
				copyFld(targRec, HISTORY.CREATEAT, physHistRec, CONTHIST.CREATEAT);
				copyFld(targRec, HISTORY.CREATEBY, physHistRec, CONTHIST.CREATEBY);
			}
			copyFld(targRec, HISTORY.LASTDATE, physHistRec, CONTHIST.LASTDATE);
			copyFld(targRec, HISTORY.LASTTIME, physHistRec, CONTHIST.LASTTIME);
			copyFld(targRec, HISTORY.LASTUSER, physHistRec, CONTHIST.LASTUSER);
			copyFld(targRec, HISTORY.LOPRECID, physHistRec, CONTHIST.LOPRECID);
			copyFld(targRec, HISTORY.LINKRECID, physHistRec, CONTHIST.LINKRECID);
			copyFld(targRec, HISTORY.ACCOUNTNO, physHistRec, CONTHIST.ACCOUNTNO);
			copyFld(targRec, HISTORY.REF, physHistRec, CONTHIST.REF);
			copyFld(targRec, HISTORY.NOTES, physHistRec, CONTHIST.NOTES);
			ITField onDateFld = targRec.getField(HISTORY.ONDATE);
			// On-date and on-time are written only when dirty, and they are reformatted from the
			// field's date value instead of being copied as text.
			if(onDateFld != null && onDateFld.isDirty())
			{
				d = onDateFld.getDate();
				chkFld(physHistRec, CONTHIST.ONDATE, GMUtils.FormatGMDate(d));
			}
			ITField onTimeFld = targRec.getField(HISTORY.ONTIME);
			if(onTimeFld != null && onTimeFld.isDirty())
			{
				d = onTimeFld.getDate();
				chkFld(physHistRec, CONTHIST.ONTIME, GMUtils.FormatGMTime(d));
			}
			copyFld(targRec, HISTORY.ACTVCODE, physHistRec, CONTHIST.ACTVCODE);
			copyFld(targRec, HISTORY.RESULTCODE, physHistRec, CONTHIST.RESULTCODE);
			copyFld(targRec, HISTORY.USERID, physHistRec, CONTHIST.USERID);
			copyFld(targRec, HISTORY.DURATION, physHistRec, CONTHIST.DURATION);
			copyFld(targRec, HISTORY.STATUS, physHistRec, CONTHIST.STATUS, defStatus);

			// EXT is copied only when the target schema defines it, and it defaults to "html".
			if(targRec.getRecSchema().getFieldSchema(HISTORY.EXT) != null)
				copyFld(targRec, HISTORY.EXT, physHistRec, CONTHIST.EXT,	defImp);
		}
	}
}
