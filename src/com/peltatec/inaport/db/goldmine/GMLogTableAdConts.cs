/*
 * Writes additional-contact rows to the contsupp table with record type "C". It also keeps one
 * linked e-mail row (record type "P", LINKACCT set to the contact row's key) in step with them.
 * insertRec sets the m_isInsert flag and sends the insert through childUpdateRec. On that pass
 * childUpdateRec skips reading the stored row and leaves e-mail handling to insertRec, which
 * creates the e-mail row only after the main insert returns the key it links to. On update,
 * childUpdateRec itself updates or creates the e-mail row, and delRec removes it after the main
 * row is deleted.
 */
using System.Text;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using log4net;


namespace com.peltatec.inaport.db.goldmine
{

    /// from contsupp to goldmine
    ///
    public class GMLogTableAdConts : GMLogTableCSBase
    {
        /// <summary>
        /// True only while insertRec runs. It tells childUpdateRec that no stored row exists yet
        /// and that recPK is null.
        /// </summary>
        private bool m_isInsert;
        /// <summary>
        /// Written by childUpdateRec from whether vfEmail is dirty, then read back by insertRec
        /// after the main insert.
        /// </summary>
        private bool m_haveEmail;

        public GMLogTableAdConts(IPTableNode tblNode, ITablePhysical physTable, connectors.ConnectorBase conn)
            : base(tblNode, physTable, conn)
        {
            // Written into RECTYPE of each new row by insertRec.
            m_rectype = "C";
        }

        public override ITRecordSchema getRecordSchema()
        {
            return base.getRecordSchema();
        }

        public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey parentKey)
        {
            if (dlog.IsDebugEnabled)  {
                dlog.Debug("insertRec: ");
            }

            // default values
            ITRecord csRec = new ITRecord(m_csRecSchema);
            base.chkFld(csRec, "RECTYPE", m_rectype);
            m_isInsert = true;
            m_haveEmail = false;

            // Passing a null recPK is only valid because m_isInsert makes childUpdateRec skip the
            // query that uses it.
            childUpdateRec(srcRec, targRec, csRec, null, parentKey);
            TablePrimaryKey insertKey = physTable.insertRec(csRec, parentKey);

            if (m_haveEmail) {
                // The e-mail row is created here, not in childUpdateRec, because its LINKACCT
                // needs insertKey.
                createEmail(targRec, insertKey, parentKey);
            }

            // Reset so that later updates query the stored row and handle e-mail themselves.
            m_isInsert = false;
            m_haveEmail = false;
            return insertKey;
        }

        /// <summary>
        /// Empty because insertRec goes straight to childUpdateRec.
        /// </summary>
        protected override void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey parentKey) {}

        protected override void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
        {
            // STATUS field is supposed to hold X in byte 0 for email exists flag
            // and Y in byte 1 for notes exists flag.
            var emailFld = targRec.getField("vfEmail");
            // An e-mail counts as present only when the field exists and was changed.
            m_haveEmail = emailFld != null && emailFld.isDirty();

            ITField notesFld = targRec.getField("Notes");
            bool haveNote = notesFld != null && notesFld.isDirty();
            // These defaults are used on insert, or when stored values are too short. A stored
            // status is kept only if it has at least 2 characters, so that indexes 0 and 1 exist.
            // Stored merge codes are kept if they are non-empty.
            StringBuilder status = new StringBuilder("00");
            StringBuilder mergeCodes = new StringBuilder(" ");

            if (!m_isInsert) {
                // Single quotes are doubled so the key can sit inside the SQL literal.
                string[][] qCs = m_gmPhysDB.query("SELECT status, mergecodes FROM contsupp WHERE recid = '" + recPK.getMatchVal().Replace("'", "''") + "'");

                if (qCs.Length == 1) {
                    if (qCs[0][0] != null && qCs[0][0].Length > 1) {
                        status = new StringBuilder(qCs[0][0]);
                    }
                    if (qCs[0][1] != null && qCs[0][1].Length > 0) {
                        mergeCodes = new StringBuilder(qCs[0][1]);
                    }
                } else {
                    // Zero or several rows for the key is an error, raised with the key as its
                    // parameter.
                    const int MSG = MVErrors.GM_QUERYCSFAIL;
                    object[] msgParams = new string[]{recPK.getMatchVal()};
                    throw new MVException(MSG, msgParams);
                }
            }

            // Set merge codes according to GM
            if (GMUtils.chkTrue(targRec, "vfMergecodeFlag")) {
                // The first character is a flag: a space when vfMergecodeFlag is true, character
                // 0x02 otherwise. The actual codes follow it.
                mergeCodes[0] = ' ';
            } else {
                mergeCodes[0] = '\x0002';
            }

            ITField mergeFld = targRec.getField("Mergecodes");
            if (mergeFld != null && mergeFld.isDirty()) {
                // Keeps only the flag character and then appends the new codes. For example, flag
                // ' ' with "ABC" gives " ABC".
                mergeCodes.Length = 1;
                mergeCodes.Append(mergeFld.getValAsStr());
            }
            base.chkFld(csRec, "MERGECODES", mergeCodes.ToString());

            // Now update any email record
            if (m_haveEmail && !m_isInsert) {
                // status[0] indicates existing email flag
                if (status[0] == '1') {
                    // A '1' in the stored status means an e-mail row was written before, so it is
                    // updated; otherwise a new one is created linked to recPK.
                    updateEmail(targRec, recPK, parentKey);
                } else {
                    createEmail(targRec, recPK, parentKey);
                }
            }

            // Position 0 is set once an e-mail is written and position 1 once notes are changed;
            // other characters are kept.
            if (m_haveEmail) {
                status[0] = '1';
            }
            if (haveNote) {
                status[1] = '1';
            }
            base.chkFld(csRec, "STATUS", status.ToString());

            // Update all the regular stuff
            copyFld(targRec, "Reference", csRec, "CONTSUPREF");
            copyFld(targRec, "Title", csRec, "TITLE");
            copyFld(targRec, "Contact", csRec, "CONTACT");
            copyFld(targRec, "Dear", csRec, "DEAR");
            copyFld(targRec, "Address1", csRec, "ADDRESS1");
            copyFld(targRec, "Address2", csRec, "ADDRESS2");
            copyFld(targRec, "Address3", csRec, "ADDRESS3");
            copyFld(targRec, "City", csRec, "CITY");
            copyFld(targRec, "State", csRec, "STATE");
            copyFld(targRec, "Country", csRec, "COUNTRY");
            copyFld(targRec, "Zip", csRec, "ZIP");
            copyFld(targRec, "Phone", csRec, "PHONE");
            copyFld(targRec, "Ext", csRec, "EXT");
            copyFld(targRec, "Fax", csRec, "FAX");
            copyFld(targRec, "Notes", csRec, "NOTES");
            // This copy runs after the merge codes built above, so they are applied again
            // afterwards.
            copyFld(targRec, "Mergecodes", csRec, "MERGECODES");
            base.chkFld(csRec, "MERGECODES", mergeCodes.ToString());
        }

        public override TablePrimaryKey delRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey targRecPK, TablePrimaryKey parentKey)
        {
            // The main row is deleted first; the e-mail row is then found through the same key in
            // LINKACCT.
            TablePrimaryKey retVal = base.delRec(srcRec, targRec, targRecPK, parentKey);
            delEmail(targRecPK);
            return retVal;
        }

        // CREATE an email record if there is an e-mail address in the record
        private void createEmail(ITRecord targRec, TablePrimaryKey adContPK, TablePrimaryKey parentKey)
        {
            // The e-mail row gets record type "P", a fixed "E-mail Address" label in CONTACT, a
            // user/date stamp in CITY, and the contact row's key in LINKACCT.
            ITRecord csRec = new ITRecord(m_csRecSchema);
            base.chkFld(csRec, "RECTYPE", "P");
            base.chkFld(csRec, "CONTACT", "E-mail Address");
            base.chkFld(csRec, "CITY", GMUtils.makeUserDateField(m_gmCon));
            base.chkFld(csRec, "LINKACCT", adContPK.getMatchVal());

            copyFld(targRec, "Contact", csRec, "ADDRESS2");
            copyFld(targRec, "vfEmailMerge", csRec, "MERGECODES");

            // GM email fields are not username@host, rather 2 fields (like encoding of Line 1 and Line 2)
            ITField vfEmailFld = targRec.getField("vfEmail");
            if (vfEmailFld != null) {
                string email = vfEmailFld.getValAsStr();
                // Addresses longer than 35 characters are split. For a 50-character address,
                // characters 0–34 go to CONTSUPREF and the last 15 to ADDRESS1.
                if (email.Length > 35) {
                    string piece2 = email.Substring(35);
                    email = email.Substring(0, 35);
                    base.chkFld(csRec, "CONTSUPREF", email);
                    base.chkFld(csRec, "ADDRESS1", piece2);
                } else {
                    base.chkFld(csRec, "CONTSUPREF", email);
                }
            }

            m_gmPhysTable.insertRecNoIndex(csRec, parentKey);
        }

        // UPDATE an email record if there is an e-mail address in the record
        private void updateEmail(ITRecord targRec, TablePrimaryKey adContPK, TablePrimaryKey parentKey)
        {
            string emailTransID = "SELECT recid FROM contsupp WHERE linkacct = '" + adContPK.getMatchVal().Replace("'", "''") + "'";
            string[][] qRetVal = m_gmPhysDB.query(emailTransID);
            // Only a single linked row is updated; with none or several, the method returns
            // without a change.
            if (qRetVal.Length != 1) {
                return;
            }
            TablePrimaryKey csPK = new TablePrimaryKey(m_gmPhysTable.getTableIndexManager(), qRetVal[0][0]);

            // Only the e-mail columns are set here; RECTYPE, CONTACT, CITY and LINKACCT are not
            // written.
            ITRecord csRec = new ITRecord(m_csRecSchema);
            copyFld(targRec, "Contact", csRec, "ADDRESS2");
            copyFld(targRec, "vfEmailMerge", csRec, "MERGECODES");

            // GM email fields are not username@host, rather 2 fields (like encoding of Line 1 and Line 2)
            ITField vfEmailFld = targRec.getField("vfEmail");
            if (vfEmailFld != null) {
                string email = vfEmailFld.getValAsStr();
                if (email.Length > 35) {
                    string piece2 = email.Substring(35);
                    email = email.Substring(0, 35);
                    base.chkFld(csRec, "CONTSUPREF", email);
                    base.chkFld(csRec, "ADDRESS1", piece2);
                } else {
                    base.chkFld(csRec, "CONTSUPREF", email);
                }
            }
            m_gmPhysTable.updateRecNoIndex(csRec, csPK, parentKey);
        }

        // DELETE any email record
        private void delEmail(TablePrimaryKey adContPK)
        {
            string emailTransID = "SELECT recid FROM contsupp WHERE linkacct = '" + adContPK.getMatchVal().Replace("'", "''") + "'";
            string[][] csRet = m_gmPhysDB.query(emailTransID);
            // As in updateEmail, only a single linked row is deleted; otherwise nothing happens.
            if (csRet.Length != 1) {
                return;
            }

            TablePrimaryKey csPK = new TablePrimaryKey(m_gmPhysTable.getTableIndexManager(), csRet[0][0]);
            m_gmPhysTable.delRecNoIndex(csPK);
        }

        private static readonly ILog dlog = LogManager.GetLogger("debug." + typeof(GMLogTableAdConts).FullName);
    }
}
