using System;
using System.Collections;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;
using log4net;


namespace com.peltatec.inaport.db.goldmine
{
    /// <summary>
    /// Common insert and update flow for calendar-style tables; subclasses fill the physical CAL
    /// record from the logical target record.
    /// </summary>
    public abstract class GMLogTableCalBase : DBLogTable
    {
        // ==============================================================

        public class CAL
        {
            /// <summary>
            /// Physical CAL table column names; the trailing notes give type, width and use.
            /// </summary>
            public const string USERID     = "USERID";       //  cs      20  Owner
            public const string ACCOUNTNO  = "ACCOUNTNO";    //  cs      10  Linked Contact1 Account Number
            public const string ONDATE     = "ONDATE";       //  date     8  Egs CC/YYYY
            public const string ONTIME     = "ONTIME";       //  time     8     0HMS
            public const string ENDDATE    = "ENDDATE";      //  date     8  Egs CC/YYYY
            public const string ALARMFLAG  = "ALARMFLAG";    //  bool     1
            public const string ALARMTIME  = "ALARMTIME";    //  time     8
            public const string ALARMDATE  = "ALARMDATE";    //  date     8  Egs CC/YYYY
            public const string ACTVCODE   = "ACTVCODE";     //  cs      10  Linked INP = Inprogress
            public const string RSVP       = "RSVP";         //  bool     1  'N'
            public const string DURATION   = "DURATION";     //  cs      32
            public const string RECTYPE    = "RECTYPE";      //  cs       4  E=Email, A=Calendar, D=DayOnly, P=Lookup
            public const string ACONFIRM   = "ACONFIRM";     //  cs      10
            public const string APPTUSER   = "APPTUSER";     //  cs      20  Slx Activity.User
            public const string STATUS     = "STATUS";       //  cs      12  Slx Activity.Status
            public const string EXT        = "EXT";          //  cs       4  Slx Activity.Notes
            public const string DIRCODE    = "DIRCODE";      //  cs       2  Egs IG
            public const string NUMBER1    = "NUMBER1";      //  Numeric  0
            public const string NUMBER2    = "NUMBER2";      //  Numeric  0
            public const string COMPANY    = "COMPANY";      //  cs      32  From linked Contact1
            public const string REF        = "REF";          //  cs      32  Egs "Purchase Order"
            public const string NOTES      = "NOTES";        //  memo     1
            public const string LINKRECID  = "LINKRECID";    //  cs      10
            public const string LDOCRECID  = "LDOCRECID";    //  cs      10
            public const string LOPRECID   = "LOPRECID";     //  cs      10
            public const string CREATEBY   = "CREATEBY";     //  cs      20
            public const string CREATEON   = "CREATEON";     //  date     8
            public const string CREATEAT   = "CREATEAT";     //  time     8
            public const string LASTUSER   = "LASTUSER";     //  cs      20
            public const string LASTDATE   = "LASTDATE";     //  date     8
            public const string LASTTIME   = "LASTTIME";     //  time     8
            public const string RECID      = "RECID";        //  cs      10
        };

        /// <summary>
        /// Logical field names for the sales forecast view of the calendar table.
        /// </summary>
        public class SALESFORECAST
        {
            public const string TABLENAME  = "_SalesForecast";
            public const string USERID     = "UserID";       //  cs      20  Owner
            public const string ONDATE     = "OnDate";       //  date     8  Egs CC/YYYY
            public const string ONTIME     = "OnTime";       //  time     8     0HMS
            public const string ENDDATE    = "EndDate";      //  date     8  Egs CC/YYYY
            public const string ALARMDATE  = "AlarmDate";    //  date     8  Egs CC/YYYY
            public const string ALARMTIME  = "AlarmTime";    //  time     8
            public const string ALARMFLAG  = "AlarmFlag";    //  bool     1
            public const string ACTVCODE   = "ActivityCode"; //  cs      10  Linked SQ = SalesQtr
            public const string COLOUR     = "ActivityColour";
            public const string NUMBER1    = "SalesPotential";//  Numeric  0 M Represents the total sales potential for this
                                                            // product in this sales period. Although your sales potential
                                                            // reflects the amount and value of orders you hope to make for
                                                            // this product, you enter this amount in total base currency.
                                                            // When you enter values in other currencies they are converted
                                                            // into base currency. LIMITED TO 2 DECIMAL PLACES
            public const string NUMBER2    = "Units";        //  Numeric  0 M I
            /// <summary>
            /// Stored in the physical DURATION column; holds a probability from 0 to 100.
            /// </summary>
            public const string DURATION   = "Probability";  //  cs       3 Displays a read-only representation of the present
                                                            // probability, from 0 to 100, that the forecasted products
                                                            // will sell within the current sales period. This probability
                                                            // displays a percentage based on the Percentage field on the
                                                            // Pricing & Period tab.
            public const string RECTYPE    = "RecType";      //  cs       4  E=Email, A=Calendar, D=DayOnly, P=Lookup, S = Sales Forecast (Quarter)
            public const string APPTCOL    = "Colour";       //  cs       7      (RGB values displayed in HKR sequence as seen in System Registry)
            public const string STATUS     = "STATUS";       //  cs       3 Y - Completed (used)
            public const string DIRCODE    = "ContactSet";   //  cs      50 Egs IG
            public const string COMPANY    = "Company";      //  cs      50 From linked Contact1
            public const string REF        = "Product";      //  cs      50 Product assigned
            public const string NOTES      = "Notes";        //  memo     1
            public const string CREATEBY   = "CreateBy";     //  cs      20
            public const string CREATEON   = "CreateOn";     //  date     8
            public const string CREATEAT   = "CreateAt";     //  time     8
            public const string LASTUSER   = "LastUser";     //  cs      20
            public const string LASTDATE   = "LastDate";     //  date     8
            public const string LASTTIME   = "LastTime";     //  time     8
            public const string ACCOUNTNO  = "ACCOUNTNO";    //  cs      10  Linked Contact1 Account Number
            public const string LDOCRECID  = "LDOCRECID";    //  cs      10   Parent user
            public const string LOPRECID   = "LOPRECID";     //  cs      10  Parent opp
            public const string RECID      = "RECID";        //  cs      10  SlxID
        };

        /// <summary>
        /// Logical field names for calendar entries, mapped onto the CAL columns by
        /// GMLogTableCalendar.
        /// </summary>
        public class CALENDAR
        {
            /// <summary>
            /// Empty table name; the comment shows the logical name it stands for.
            /// </summary>
            public const string TABLENAME  = "";             // _Calendar
            public const string USERID     = "UserID";       //  cs      20  Owner
            public const string ONDATE     = "OnDate";       //  date     8  Egs CC/YYYY
            public const string ONTIME     = "OnTime";       //  time     8     0HMS
            public const string ENDDATE    = "EndDate";      //  date     8  Egs CC/YYYY
            public const string ALARMDATE  = "AlarmDate";    //  date     8  Egs CC/YYYY
            public const string ALARMTIME  = "AlarmTime";    //  time     8
            public const string ALARMFLAG  = "AlarmFlag";    //  bool     1
            public const string ACTVCODE   = "ActivityCode"; //  cs      10  Linked INP = Inprogress
            public const string COLOUR     = "ActivityColour";//  cs   10
            public const string NUMBER1    = "NUMBER1";      //  Numeric  0
            public const string NUMBER2    = "NUMBER2";      //  Numeric  0
            /// <summary>
            /// The logical name contains a space, so it must match the data dictionary label
            /// exactly.
            /// </summary>
            public const string DURATION   = "Duration Mins";//  cs      32
            public const string RECTYPE    = "RecType";      //  cs       4  E=Email, A=Calendar, D=DayOnly, P=Lookup
            public const string APPTCOL    = "Colour";       //  cs      20
            public const string STATUS     = "STATUS";       //  cs      12  Slx Activity.Status
            public const string EXT        = "EXT";          //  cs       4  Slx Activity.Notes
            public const string DIRCODE    = "ContactSet";   //  cs      50  Egs IG
            public const string COMPANY    = "Company";      //  cs      50  From linked Contact1
            public const string REF        = "Reference";    //  cs      50  Egs "Purchase Order"
            public const string NOTES      = "Notes";        //  memo     1
            public const string CREATEBY   = "CreateBy";     //  cs      20
            public const string CREATEON   = "CreateOn";     //  date     8
            public const string CREATEAT   = "CreateAt";     //  time     8
            public const string LASTUSER   = "LastUser";     //  cs      20
            public const string LASTDATE   = "LastDate";     //  date     8
            public const string LASTTIME   = "LastTime";     //  time     8
            public const string ACCOUNTNO  = "ACCOUNTNO";    //  cs      10  Linked Contact1 Account Number
            public const string LDOCRECID  = "LDOCRECID";    //  cs      10  Parent user
            public const string LOPRECID   = "LOPRECID";     //  cs      10  Parent opp
            public const string RECID      = "RECID";        //  cs      10  SlxID
        };

        // A Filter for the Calendar tables
        public const string FIL_CALENDAR = " where ((rectype like 'A') or " +
                                                    "(rectype like 'C') or " +
                                                    "(rectype like 'D') or " +
                                                    "(rectype like 'E') or " +
                                                    "(rectype like 'O') or " +
                                                    "(rectype like 'T'))";

        // A Filter for the Sales Forecast table
        public const string FIL_SALESFORECAST = " where rectype like 'S'";

        /// <summary>
        /// Casts below fail with an exception if the connector or table is not the GM type.
        /// </summary>
        protected GMPhysDB m_gmPhysDB;
        protected GMPhysTable m_gmPhysTable;
        protected connectors.ConnectorGM m_gmCon;
        protected string m_userName;
        protected string m_dirCode;
        protected ITRecordSchema m_calRecSchema;
        protected GMLogTableCont1 m_parentCont1;
        protected bool m_haveParentCont1;
        protected GMLogTableOppProjBase m_parentOpp;
        protected bool m_haveParentOpp;


        // Abstract methods
        protected abstract void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord calRec, TablePrimaryKey parentKey);
        protected abstract void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord calRec, TablePrimaryKey recPK, TablePrimaryKey parentKey);

        // ============================================================

        public GMLogTableCalBase(profile.IPTableNode tblNode, ITablePhysical physTable, connectors.ConnectorBase conn)
            : base(tblNode, physTable, conn)
        {
            m_gmCon = (connectors.ConnectorGM)conn;
            m_gmPhysDB = (GMPhysDB)conn.getPhysDB();
            m_gmPhysTable = (GMPhysTable)physTable;

            m_calRecSchema = physTable.getRecordSchema();
            m_userName = GMUtils.makeUserName(m_gmCon.getBDELoginName());
            m_dirCode = m_gmCon.getBDEContSetShort();

            // find relevant parent
            m_parentCont1 = null;
            // The parents are looked up once here; linked account numbers are copied only when the
            // ancestor exists.
            IPTableNode parentNode = tblNode.getAncestor("_Contact1");
            if (parentNode != null) {
                m_parentCont1 = (GMLogTableCont1)parentNode.getLogTable();
            }
            m_haveParentCont1 = m_parentCont1 != null;

            m_parentOpp = null;
            parentNode = tblNode.getAncestor("_Opportunity");
            if (parentNode != null) {
                m_parentOpp = (GMLogTableOppProjBase) parentNode.getLogTable();
            }
            m_haveParentOpp = m_parentOpp != null;
        }

        /// <summary>
        /// Builds the schema from the data dictionary in field order; position and schema ID are
        /// always equal and start at 0.
        /// </summary>
        public override ITRecordSchema getRecordSchema()
        {
            IEnumerator enumFields = myDDTable.enumFields();
            ITRecordSchema retVal = new ITRecordSchema();
            int recPos = 0;
            int schemaID = 0;

            while (enumFields.MoveNext()) {
                DDField ddFld = (DDField)enumFields.Current;
                ITFieldSchema fldSchema = new ITFieldSchema(recPos, schemaID, ddFld.getFldLabel(), ddFld.getFldName(),
                                                            ddFld.getFldType(), ddFld.getFldFlags());
                retVal.addFieldSchema(fldSchema);
                ++recPos; ++schemaID;
            }

            return retVal;
        }



        public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey parentKey)
        {
            if (dlog.IsDebugEnabled)  {
                dlog.Debug("insertRec: ");
            }

            // default values
            ITRecord calRec = new ITRecord(m_calRecSchema);
            // RSVP defaults to N on every insert.
            base.chkFld(calRec, CAL.RSVP, "N");

            // copy linked data from parent tables, if present
            string val;
            // The contact parent runs after the opportunity parent, so its account number wins
            // when both are present.
            if (m_haveParentOpp) {
                val = m_parentOpp.getCacheVal("OPID");
                // Written into the target record, so the subclass copy into the CAL record picks
                // them up.
                chkFld(targRec, CAL.LOPRECID, val);

                val = m_parentOpp.getCacheVal("ACCOUNTNO");
                chkFld(targRec, CAL.ACCOUNTNO, val);
            }
            if (m_haveParentCont1) {
                val = m_parentCont1.getCacheVal("ACCOUNTNO");
                chkFld(targRec, CAL.ACCOUNTNO, val);
            }

            childInsertRec(srcRec, targRec, calRec, parentKey);
            // The subclass must have filled calRec before this insert.
            return physTable.insertRec(calRec, parentKey);
        }

        public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
        {
            if (dlog.IsDebugEnabled)  {
                dlog.Debug("updateRec: ");
            }

            // Every update stamps the last-changed date, time and user before the subclass copies
            // fields.
            ITRecord calRec = new ITRecord(m_calRecSchema);
            DateTime now = DateTime.Now;
            base.chkFld(calRec, CAL.LASTDATE, GMUtils.FormatGMDate(now));
            base.chkFld(calRec, CAL.LASTTIME, GMUtils.FormatGMTime(now));
            base.chkFld(calRec, CAL.LASTUSER, m_userName);

            childUpdateRec(srcRec, targRec, calRec, recPK, parentKey);
            return physTable.updateRec(calRec, recPK, parentKey);
        }

        // Debugging logger
        private static readonly ILog dlog = LogManager.GetLogger("debug." + typeof(GMLogTableCalBase).FullName);
    }
}
