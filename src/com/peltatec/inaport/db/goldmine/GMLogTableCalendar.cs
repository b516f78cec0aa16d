/*
 * Fills a GoldMine cal record from a target record whose fields use the calendar names. The base
 * class builds the cal record, calls the child method, and writes the result. On insert,
 * childInsertRec first writes default values into the target record (record type "O", a new link
 * ID, the current user, zero counts, activity code "INP", the contact set), then runs the same
 * childUpdateRec used for updates with a null key. childUpdateRec works out the status, looks up a
 * company name when none is given, converts dates and times to GoldMine format, and copies each
 * field into its cal column.
 */
using System;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.goldmine
{
    public class GMLogTableCalendar : GMLogTableCalBase
    {
        public GMLogTableCalendar(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
            : base(tblNode, physTable, conn) {}

        protected override void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord calRec, TablePrimaryKey parentKey)
        {
            // set defaults
            base.chkFld(targRec, CALENDAR.RECTYPE, "O");
            string lopid = GM.NewRecID(m_userName);   // create link to cal for this opp
            // Replaces the first character of the new ID with a space. For example, "ABC123"
            // becomes " BC123".
            lopid = " " + lopid.Substring(1);         // force 1st char to blank
            base.chkFld(targRec, CALENDAR.LOPRECID, lopid);
            base.chkFld(targRec, CALENDAR.USERID, m_userName);
            base.chkFld(targRec, CALENDAR.NUMBER1, "0");
            base.chkFld(targRec, CALENDAR.NUMBER2, "0");
            base.chkFld(targRec, CALENDAR.DURATION, "0");
            base.chkFld(targRec, CALENDAR.ACTVCODE, "INP");
            base.chkFld(targRec, CALENDAR.DIRCODE, m_dirCode);
            base.chkFld(targRec, CALENDAR.ALARMFLAG, "N");

            // A null recPK tells childUpdateRec not to read a stored status.
            childUpdateRec(srcRec, targRec, calRec, null, parentKey);
        }

        protected override void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord calRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
        {
            const int COL_COMPANY = 0;
            const int COL_CONTACT = 1;

            // GM needs the status in the 2nd byte set to "1" to show a "note"
            string status = " 0";
            // The status changes only when notes were changed. An explicitly changed STATUS field
            // wins. Otherwise the stored status is read, which is only possible on update, since
            // recPK is null on insert.
            ITField notesFld = targRec.getField(CALENDAR.NOTES);
            if (notesFld != null && notesFld.isDirty()) {
                status = " 1";
                ITField stat = targRec.getField(CALENDAR.STATUS);
                if (stat != null && stat.isDirty()) {
                    status = stat.getValAsStr();
                } else if (recPK != null) {
                    string sqlStatus = "SELECT status FROM cal WHERE recid = '" + recPK.getMatchVal().Replace("'", "''") + "'";
                    string[][] qStatus = m_gmPhysDB.query(sqlStatus);
                    if (qStatus.Length == 1) {
                        // Keeps the stored first character and sets the second to 1, so a stored
                        // "X" or "X0" becomes "X1"; with no stored row " 1" stays.
                        status = GMUtils.setNotesFlag(qStatus[0][0]);
                    }
                }
            }

            // copy in company name
            ITField companyFld = targRec.getField(CALENDAR.COMPANY);
            // Only runs when the target has no COMPANY field and a parent account key is known.
            // With no single matching contact1 row, an empty string is stored.
            if (companyFld == null && parentKey != null) {
                string company = "";
                string sql = "SELECT company, contact FROM contact1 WHERE accountno = '" + parentKey.getMatchVal().Replace("'", "''") + "'";
                string[][] qT = m_gmPhysDB.query(sql);
                if (qT.Length == 1 && qT[0][COL_CONTACT] != null) {
                    company = qT[0][COL_CONTACT];
                } else if (qT.Length == 1 && qT[0][COL_COMPANY] != null) {
                    company = qT[0][COL_COMPANY];
                }
                base.chkFld(targRec, CALENDAR.COMPANY, company);
            }

            copyFld(targRec, CALENDAR.COMPANY, calRec, CAL.COMPANY);

            DateTime now = DateTime.Now;
            // The current date and time and the current user are passed as the extra argument for
            // the three CREATE* columns.
            copyFld(targRec, CALENDAR.CREATEON, calRec, CAL.CREATEON, GMUtils.FormatGMDate(now));
            copyFld(targRec, CALENDAR.CREATEAT, calRec, CAL.CREATEAT, GMUtils.FormatGMTime(now));
            copyFld(targRec, CALENDAR.CREATEBY, calRec, CAL.CREATEBY, m_userName);

            // On update the base class has already stamped LASTDATE, LASTTIME and LASTUSER into
            // calRec before this method runs.
            copyFld(targRec, CALENDAR.LASTDATE, calRec, CAL.LASTDATE);
            copyFld(targRec, CALENDAR.LASTTIME, calRec, CAL.LASTTIME);
            copyFld(targRec, CALENDAR.LASTUSER, calRec, CAL.LASTUSER);

            copyFld(targRec, CALENDAR.REF, calRec, CAL.REF);
            copyFld(targRec, CALENDAR.COMPANY, calRec, CAL.COMPANY);
            copyFld(targRec, CALENDAR.NOTES, calRec, CAL.NOTES);

            // Each date and time is converted only when its field exists and was changed; dates
            // use FormatGMDate and times use FormatGMTime.
            ITField onDateFld = targRec.getField(CALENDAR.ONDATE);
            if (onDateFld != null && onDateFld.isDirty()) {
                DateTime tmpDate = onDateFld.getDate();
                base.chkFld(calRec, CAL.ONDATE, GMUtils.FormatGMDate(tmpDate));
            }
            ITField endDateFld = targRec.getField(CALENDAR.ENDDATE);
            if (endDateFld != null && endDateFld.isDirty()) {
                DateTime endDate = endDateFld.getDate();
                base.chkFld(calRec, CAL.ENDDATE, GMUtils.FormatGMDate(endDate));
            }
            ITField onTimeFld = targRec.getField(CALENDAR.ONTIME);
            if (onTimeFld != null && onTimeFld.isDirty()) {
                DateTime onTime = onTimeFld.getDate();
                base.chkFld(calRec, CAL.ONTIME, GMUtils.FormatGMTime(onTime));
            }
            ITField alarmDateFld = targRec.getField(CALENDAR.ALARMDATE);
            if (alarmDateFld != null && alarmDateFld.isDirty()) {
                DateTime alarmDate = alarmDateFld.getDate();
                base.chkFld(calRec, CAL.ALARMDATE, GMUtils.FormatGMDate(alarmDate));
            }
            ITField alarmTimeFld = targRec.getField(CALENDAR.ALARMTIME);
            if (alarmTimeFld != null && alarmTimeFld.isDirty()) {
                DateTime alarmTime = alarmTimeFld.getDate();
                base.chkFld(calRec, CAL.ALARMTIME, GMUtils.FormatGMTime(alarmTime));
            }

            copyFld(targRec, CALENDAR.ACCOUNTNO, calRec, CAL.ACCOUNTNO);
            copyFld(targRec, CALENDAR.ALARMFLAG, calRec, CAL.ALARMFLAG);
            copyFld(targRec, CALENDAR.ACTVCODE, calRec, CAL.ACTVCODE);
            copyFld(targRec, CALENDAR.COLOUR, calRec, CAL.APPTUSER);
            copyFld(targRec, CALENDAR.NUMBER1, calRec, CAL.NUMBER1);
            copyFld(targRec, CALENDAR.NUMBER2, calRec, CAL.NUMBER2);
            copyFld(targRec, CALENDAR.DIRCODE, calRec, CAL.DIRCODE);
            copyFld(targRec, CALENDAR.USERID, calRec, CAL.USERID);
            copyFld(targRec, CALENDAR.DURATION, calRec, CAL.DURATION);
            copyFld(targRec, CALENDAR.RECTYPE, calRec, CAL.RECTYPE);
            copyFld(targRec, CALENDAR.LDOCRECID, calRec, CAL.LDOCRECID);
            // Passes the status worked out above, " 0", " 1", the explicit STATUS or the stored
            // one with the notes flag, as the extra argument.
            copyFld(targRec, CALENDAR.STATUS, calRec, CAL.STATUS, status);
            copyFld(targRec, CALENDAR.EXT, calRec, CAL.EXT, "html");
        }
    }
}
