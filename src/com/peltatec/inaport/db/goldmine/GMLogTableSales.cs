/*
 * Two log-table classes map a generic target record onto rows of the data store, one onto a
 * calendar row typed as a sales forecast and one onto a contact-support row holding a web address.
 * In each class the insert hook seeds default fields and then calls the update hook, so inserts
 * and updates share one field mapping. The forecast update may query the cal and contact1 tables
 * through m_gmPhysDB when the target record doesn't supply a status or company.
 */
using System;

using log4net;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.goldmine;

namespace com.peltatec.inaport.db.goldmine
{
	public class GMLogTableSalesForecast : GMLogTableCalBase
	{

		public GMLogTableSalesForecast( IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn )
			:base(tblNode, physTable, conn)
		{
		}
	
		protected override void childInsertRec( ITRecord srcRec, ITRecord targRec, ITRecord calRec, TablePrimaryKey parentKey )
		{
			setFld( calRec, "RECTYPE", "S" );
			string id = GM.NewRecID(m_userName);
			// Keeps the generated ID's length but swaps its first character for a space, so "ABC"
			// becomes " BC".
			id = " " + id.Substring(1);
			chkFld( targRec, "LOPRECID", id );
			chkFld( targRec, "UserID", m_userName );
			chkFld( targRec, "SalesPotential", "0" );
			chkFld( targRec, "Units", "0" );
			chkFld( targRec, "Probability", "0");
			chkFld( targRec, "ActivityCode", "INP" );
			chkFld( targRec, "ContactSet", m_dirCode );
			chkFld( targRec, "AlarmFlag", "N" );
			// Passes a null recPK, so a new record never looks up a stored status and falls back
			// to a dirty STATUS field or " 0".
			childUpdateRec( srcRec, targRec, calRec, null, parentKey );
		}

		/// <summary>
		/// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil; null gives an empty string.
		/// </summary>
		private static string sqlStr( object val )
		{
			if (val == null)
				return "";
			return val.ToString().Replace("'", "''");
		}

		protected override void childUpdateRec( ITRecord srcRec, ITRecord targRec, ITRecord calRec, TablePrimaryKey recPK, TablePrimaryKey parentKey )
		{
			ITField f;

			int fldRef, fldComp;
			fldRef = 0;
			fldComp = 1;
			DateTime dt;

			f = targRec.getField("Notes");
			// Status is only recomputed when Notes changed.
			if (f!=null && f.isDirty())
			{
				string status = null;
				f = targRec.getField("STATUS");
				if (f!=null && f.isDirty())
					status = f.getValAsStr();
				else if (recPK != null )
				{
					string[][] vals = m_gmPhysDB.query("SELECT status FROM cal WHERE recid = '" + sqlStr(recPK.getMatchVal()) + "'");
					// Only a single matching row is used; zero or several rows leave status null.
					if ( vals.Length == 1 )
						status = vals[0][0];
				}
				// A missing or empty status becomes " 0"; otherwise the first character is kept
				// and "1" appended, so "A0" becomes "A1".
				if (status==null || status.Equals(""))
					status = " 0";
				else
					status = status[0] + "1";

				chkFld( calRec, "STATUS", status );
			}
      string company;
			f = targRec.getField("Company");
			// The lookup runs only when the target has no Company field and a parent key is known.
			if (f==null && parentKey != null)
			{
				company = "";
				string[][] vals = m_gmPhysDB.query("SELECT company, contact FROM contact1 WHERE accountno = '" + sqlStr(parentKey.getMatchVal()) + "'");
				// Prefers column 1 (contact) and falls back to column 0 (company) when it is null;
				// no row or several rows leave the empty string.
				if (vals.Length == 1 && vals[0][fldComp] != null )
					company = vals[0][fldComp];
				else if (vals.Length == 1 && vals[0][fldRef] != null )
					company = vals[0][fldRef];
				chkFld( targRec, "Company", company );
			}

			// This may have not been valid at time of define
			copyFld( targRec, "Company", calRec, "COMPANY" );
			// The time is read once so the creation date and creation time come from the same
			// instant.
			DateTime now = DateTime.Now;
			copyFld( targRec, "CreateOn", calRec, "CREATEON", GMUtils.FormatGMDate(now) );
			copyFld( targRec, "CreateAt", calRec, "CREATEAT", GMUtils.FormatGMTime(now) );
			copyFld( targRec, "CreateBy", calRec, "CREATEBY", m_userName );
			copyFld( targRec, "LastDate", calRec, "LASTDATE" );
			copyFld( targRec, "LastTime", calRec, "LASTTIME" );
			copyFld( targRec, "LastUser", calRec, "LASTUSER" );
			copyFld( targRec, "Product", calRec, "REF" );
			copyFld( targRec, "Company", calRec, "COMPANY" );
			copyFld( targRec, "Notes", calRec, "NOTES" );

			// Each date or time field is written only when dirty and is formatted as a date or as
			// a time to suit its column.
			f = targRec.getField("OnDate");
			if (f!=null && f.isDirty())
			{
				dt = f.getDate();
				chkFld( calRec, "ONDATE", GMUtils.FormatGMDate(dt) );
			}
			f = targRec.getField("EndDate");
			if (f!=null && f.isDirty())
			{
				dt = f.getDate();
				chkFld( calRec, "ENDDATE", GMUtils.FormatGMDate(dt) );
			}
			f = targRec.getField("OnTime");
			if (f!=null && f.isDirty())
			{
				dt = f.getDate();
				chkFld( calRec, "ONTIME", GMUtils.FormatGMTime(dt) );
			}
			f = targRec.getField("AlarmDate");
			if (f!=null && f.isDirty())
			{
				dt = f.getDate();
				chkFld( calRec, "ALARMDATE", GMUtils.FormatGMDate(dt) );
			}
			f = targRec.getField("AlarmTime");
			if (f!=null && f.isDirty())
			{
				dt = f.getDate();
				chkFld( calRec, "ALARMTIME", GMUtils.FormatGMTime(dt) );
			}
			copyFld( targRec, "AlarmFlag", calRec, "ALARMFLAG" );
			copyFld( targRec, "ActivityCode", calRec, "ACTVCODE" );
			copyFld( targRec, "ActivityColour", calRec, "APPTUSER" );
			// Numeric forecast values land in generic columns: SalesPotential in NUMBER1, Units in
			// NUMBER2 and Probability in DURATION.
			copyFld( targRec, "SalesPotential", calRec, "NUMBER1" );
			copyFld( targRec, "Units", calRec, "NUMBER2" );
			copyFld( targRec, "ContactSet", calRec, "DIRCODE" );
			copyFld( targRec, "UserID", calRec, "USERID" );
			copyFld( targRec, "Probability", calRec, "DURATION" );
			copyFld( targRec, "RecType", calRec, "RECTYPE" );  // In case a select filter has been applied
			copyFld( targRec, "LDOCRECID", calRec, "LDOCRECID" ); // In case a select filter has been applied			
			copyFld( targRec, "LOPRECID", calRec, "LOPRECID" );
		}
	}
  public class GMLogTableWeb : GMLogTableCSBase
  {
    public GMLogTableWeb(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
      : base(tblNode, physTable, conn)
    {
      m_rectype = "P";	// Default to P-Phone based records;
    }

    private static ILog dlog = LogManager.GetLogger(String.Concat("debug.", typeof(GMLogTableWeb).FullName));

    protected override void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey parentKey)
    {
      // A missing or empty WebAddress writes no row at all.
      ITField f = targRec.getField("WebAddress");
      if (f == null)
        return; // Nothing to write
      string val = f.getValAsStr();
      if (val == null || val.Equals(""))
        return; // Nothing to write

      chkFld(csRec, "CONTACT", "Web Site");
      
      childUpdateRec(srcRec, targRec, csRec, null, parentKey);
    }

    protected override void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
    {
      ITField f = targRec.getField("WebAddress");
      if (f != null)
      {
        string val = f.getValAsStr();
        // Addresses longer than 35 characters go to NOTES, shorter or null ones to CONTSUPREF; a
        // 40-character URL therefore lands in NOTES.
        if (val != null && val.Length > 35)
          chkFld(csRec, "NOTES", val);
        else
          chkFld(csRec, "CONTSUPREF", val);
      }

      // Contact Type field
      string contacttype = "0" + (GMUtils.chkTrue(targRec, "IsPrimary") ? "1" : "0") + "00";
      // The four-character code has IsPrimary as its second character, giving "0100" for a primary
      // entry and "0000" otherwise.
      chkFld(csRec, "ZIP", contacttype);
    }
  }
	
}
