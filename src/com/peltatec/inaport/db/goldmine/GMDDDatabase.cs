/*
 * Describes the GoldMine data layout to the data-dictionary layer. The constructor registers each
 * logical table through addTable, and several of them point at the same physical table with a
 * where filter that picks one slice of its rows. Each table then gets a RECID or ACCOUNTNO primary
 * key, foreign keys back to the contact tables, and fields that map a display name onto a physical
 * column. Every call goes to whichever table addTable last returned, so moving a line into another
 * section moves it to another table.
 */
using com.peltatec.inaport.db.datadict;
using System;

namespace com.peltatec.inaport.db.goldmine
{
    /// <summary>
    /// All table definitions are made in the constructor; the class declares no other members.
    /// </summary>
    public class GMDDDatabase : DDDatabase
    {

        /// <summary>
        /// tbl and key are reused throughout: tbl is reassigned by each addTable call, and key is
        /// rebuilt with new DDKey before each setPrimKey or addForeignKey. Keys already handed over
        /// are therefore not changed by later setKeyNotes or setIsForeignKey calls.
        /// </summary>
        public GMDDDatabase()
            : base("GoldMine", "GoldMine", "")
        {
            // -- Fields - Contact1

            DDTable tbl = addTable("_Contact1", "CONTACT1", "", "_Contact1",
                "Inaport will create ACCOUNTNO and RECID values when creating records");

            // CONTACT1 declares only its ACCOUNTNO field. The primary key below names the same
            // column, and the FK_Account keys of the later tables use the same "#ACCOUNTNO" token.
            tbl.addField("ACCOUNTNO", "AccountNo", "");

            DDKey key  = new DDKey("ACCOUNTNO", "Primary Key", "AccountNo", "#ACCOUNTNO");
			 // The note travels with the key object, so the same warning is repeated for each
			 // table's RECID key below.
			 key.setKeyNotes("Do NOT map to AccountNo field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

			// -- Fields - Contact2
	         tbl = addTable("_Contact2", "CONTACT2", "", "_Contact2",
	             "Inaport will create AccountNo and RecID values when creating records");

			 // CONTACT2 is keyed by RECID rather than ACCOUNTNO. It reaches CONTACT1 only through
			 // the FK_Account foreign key that follows.
			 tbl.addField("RECID", "RecID","");

	         key  = new DDKey("RECID", "Primary Key", "RecID", "#RECID");

			 key.setKeyNotes("Do NOT map to RecID field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         // Foreign keys take the same constructor as primary keys. They are marked with
	         // setIsForeignKey(true) and name their target through setRelatedTblName, here the
	         // contact table.
	         key = new DDKey("FK_Account", "CONTACT1", "Foreign key CONTACT1 table", "#ACCOUNTNO");
	         key.setIsForeignKey(true);
             key.setRelatedTblName("_CONTACT1");
	         tbl.addForeignKey(key);

			// -- Fields - EMail

			tbl = addTable("_Email", "CONTSUPP",
				" where rectype = 'P' and contact = 'E-mail Address' and (linkacct is null or linkacct = '')",
				"_Email", "");

			// _Email reads CONTSUPP rows matching its filter: rectype 'P', contact 'E-mail
			// Address', and linkacct null or empty. _Web and _Details below read other 'P' slices
			// of the same CONTSUPP table.
			tbl.addField("RECID", "RecID","");

	         key  = new DDKey("RECID", "Primary Key", "RecID", "#RECID");
			 key.setKeyNotes("Do NOT map to RecID field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         key = new DDKey("FK_Account", "CONTACT1", "Foreign key CONTACT1 table", "#ACCOUNTNO");
             key.setIsForeignKey(true);
             key.setRelatedTblName("_CONTACT1");
	         tbl.addForeignKey(key);

             // Declares the ACCOUNTNO column that the FK_Account key's "#ACCOUNTNO" token names,
             // so rows in this table can carry the account number.
             tbl.addField ("ACCOUNTNO", "ACCOUNTNO", "ACCOUNTNO", "AccountNo");
			 tbl.addField ("EmailAddress", "CONTSUPREF", "EmailAddress", "Email address");
			 tbl.addField ("Contact", "ADDRESS2", "Contact", "Contact Name");
			 tbl.addField ("Merge", "MERGECODES", "Merge", "Merge Codes");
			 // IsPrimary, MIME, HTML and WrapLines all map to the single STATUS column and use the
			 // addField overload with a trailing 1. A change to how STATUS is handled touches all
			 // four.
			 tbl.addField ("IsPrimary", "STATUS", "IsPrimary", "Set true to make primary email address",
				1);
			 tbl.addField ("MIME", "STATUS", "MIME", "Set TRUE to send as MIME data",
				1);
			 tbl.addField ("HTML", "STATUS", "HTML", "Set TRUE to send as HTML data",
				1);
			 tbl.addField ("WrapLines", "STATUS", "WrapLines", "Set TRUE to wrap lines",
				1);



			// -- Fields - Web

			tbl = addTable("_Web", "CONTSUPP",
				" where rectype = 'P' and contact = 'Web Site'",
				"_Web", "");

			// _Web takes 'P' rows whose contact is 'Web Site'. Unlike _Email, its filter has no
			// linkacct condition.
			tbl.addField("RECID", "RecID","");

	         key  = new DDKey("RECID", "Primary Key", "RecID", "#RECID");
			 key.setKeyNotes("Do NOT map to RecID field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         key = new DDKey("FK_Account", "CONTACT1", "Foreign key CONTACT1 table", "#ACCOUNTNO");
             key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT1");
	         tbl.addForeignKey(key);

             tbl.addField ("ACCOUNTNO", "ACCOUNTNO", "ACCOUNTNO", "AccountNo");
			 tbl.addField ("WebAddress", "CONTSUPREF", "WebAddress", "Web address");
			 // As in _Email, IsPrimary maps to STATUS through the overload with a trailing 1.
			 tbl.addField ("IsPrimary", "STATUS", "IsPrimary", "Set true to make primary web address",
				1);




			// -- Fields - Details

			tbl = addTable("_Details", "CONTSUPP",
				" where rectype = 'P' and not ((contact = 'E-mail Address') or (contact = 'Web Site'))",
				"_Details", "");

			// _Details takes 'P' rows whose contact is neither 'E-mail Address' nor 'Web Site'. An
			// 'E-mail Address' row with a non-empty linkacct matches none of _Email, _Web or
			// _Details.
			tbl.addField("RECID", "RecID","");

	         key  = new DDKey("RECID", "Primary Key", "RecID", "#RECID");
			 key.setKeyNotes("Do NOT map to RecID field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         key = new DDKey("FK_Account", "CONTACT1", "Foreign key CONTACT1 table", "#ACCOUNTNO");
             key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT1");
	         tbl.addForeignKey(key);

             tbl.addField ("ACCOUNTNO", "ACCOUNTNO", "ACCOUNTNO", "AccountNo");
			 // DetailName is the one field here mapped to CONTACT, the column the table filter
			 // tests. It is declared with a trailing argument of 17.
			 tbl.addField ("DetailName", "CONTACT", "Reference", "Detail Header name", 17);
			 tbl.addField ("Reference", "CONTSUPREF", "Reference", "Detail reference");
			 tbl.addField ("Notes", "NOTES", "Notes", "Notes");
			 tbl.addField ("Status", "STATUS", "Status", "Status");
			 // Fields 1 to 12 map fixed CONTSUPP columns in the order Title, Linkacct, Country,
			 // Zip, Ext, State, Address1 to 3, Dear, Fax, Mergecodes. This is the same order as
			 // FLDKEY_1 to FLDKEY_12 in GMDetailHdr.
			 tbl.addField ("Field 1 (Title)", "TITLE", "Field 1 (Title)", "Field 1");
			 tbl.addField ("Field 2 (Linkacct)", "LINKACCT", "Field 2 (Linkacct)", "Field 2");
			 tbl.addField ("Field 3 (Country)", "COUNTRY", "Field 3 (Country)", "Field 3");
			 tbl.addField ("Field 4 (Zip)", "ZIP", "Field 4 (Zip)", "Field 4");
			 tbl.addField ("Field 5 (Ext)", "EXT", "Field 5 (Ext)", "Field 5");
			 tbl.addField ("Field 6 (State)", "STATE", "Field 6 (State)", "Field 6");
			 tbl.addField ("Field 7 (Address1)", "ADDRESS1", "Field 7 (Address1)", "Field 7");
			 tbl.addField ("Field 8 (Address2)", "ADDRESS2", "Field 8 (Address2)", "Field 8");
			 tbl.addField ("Field 9 (Address3)", "ADDRESS3", "Field 9 (Address3)", "Field 9");
			 tbl.addField ("Field 10 (Dear)", "DEAR", "Field 10 (Dear)", "Field 10");
			 tbl.addField ("Field 11 (Fax)", "FAX", "Field 11 (Fax)", "Field 11");
			 tbl.addField ("Field 12 (Mergecodes)", "MERGECODES", "Field 12 (Mergecodes)", "Field 12");




			// -- Fields - Links

			tbl = addTable("_LinkedDocs", "CONTSUPP",
				" where rectype = 'L'",
				"_LinkedDocs", "");

			// _LinkedDocs takes the CONTSUPP rows with rectype 'L'.
			tbl.addField("RECID", "RecID","");

	         key  = new DDKey("RECID", "Primary Key", "RecID", "#RECID");
			 key.setKeyNotes("Do NOT map to RecID field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         key = new DDKey("FK_Account", "CONTACT1", "Foreign key CONTACT1 table", "#ACCOUNTNO");
	         key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT1");
	         tbl.addForeignKey(key);

			 // Document Name and Filename are the only fields in this table declared with the
			 // trailing 1.
			 tbl.addField("Document Name", "CONTSUPREF", "Reference", "Document Name", 1);
			 tbl.addField("Filename (Including Path)", "ADDRESS1", "Reference",
				"Filename (including Path)", 1);
			 tbl.addField("Notes", "NOTES", "Reference", "Notes");
			 tbl.addField("User (Owner)", "LASTUSER", "Notes", "Owner");
			 tbl.addField("Sync Flag", "STATUS", "Status", "Syncronisation Flag");
			 tbl.addField("ACCOUNTNO", "ACCOUNTNO", "ACCOUNTNO", "AccountNo");
			 tbl.addField("Type", "TITLE", "Type", "Type");


			// -- Fields - Additional contacts

			tbl = addTable("_AdditionalContacts", "CONTSUPP",
				" where rectype = 'C'",
				"_AdditionalContacts", "");

			// _AdditionalContacts takes the CONTSUPP rows with rectype 'C'.
			tbl.addField("RECID", "RecID","");

	         key  = new DDKey("RECID", "Primary Key", "RecID", "#RECID");
			 key.setKeyNotes("Do NOT map to RecID field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         key = new DDKey("FK_Account", "CONTACT1", "Foreign key to CONTACT1 table", "#ACCOUNTNO");
	         key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT1");
	         tbl.addForeignKey(key);

	         // This second key reuses the name FK_Account and the "#ACCOUNTNO" token. It differs
	         // from the first only in its related table, _CONTACT2.
	         key = new DDKey("FK_Account", "CONTACT2", "Foreign key to CONTACT1 table", "#ACCOUNTNO");
	         key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT2");
	         tbl.addForeignKey(key);

			 tbl.addField("Contact", "CONTACT", "Reference", "Contact");
			 tbl.addField("Title", "TITLE", "Title", "Title");
			 tbl.addField("Dear", "DEAR", "Dear", "Dear");
			 // vfEmail shares the STATUS column with the plain Status field further down, and
			 // vfMergecodeFlag shares MERGECODES with Mergecodes. Only the vf entries carry the
			 // trailing 1.
			 tbl.addField("vfEmail", "STATUS", "vfEmail", "Email", 1);
			 tbl.addField("Address1", "ADDRESS1", "Address1", "Address 1");
			 tbl.addField("Address2", "ADDRESS2", "Address2", "Address 2");
			 tbl.addField("Address3", "ADDRESS3", "Address3", "Address 3");
			 tbl.addField("City", "CITY", "City", "City");
			 tbl.addField("State", "STATE", "State", "State");
			 tbl.addField("Country", "COUNTRY", "Country", "Country");
			 tbl.addField("Zip", "ZIP", "Zip", "Zip");
			 tbl.addField("Phone", "PHONE", "Phone", "Phone");
			 tbl.addField("Ext", "EXT", "Ext", "Ext");
			 tbl.addField("Fax", "FAX", "Fax", "Fax");
			 tbl.addField("Reference", "CONTSUPREF", "Reference", "Reference");
			 tbl.addField("Mergecodes", "MERGECODES", "Mergecodes", "Merge Codes");
			 tbl.addField("vfMergecodeFlag", "MERGECODES", "vfMergecodeFlag", "Mergecode flag", 1);
			 tbl.addField("Status", "STATUS", "Status", "Status");
			 tbl.addField("Notes", "NOTES", "Notes", "Status");
			 tbl.addField("ACCOUNTNO", "ACCOUNTNO", "ACCOUNTNO", "AccountNo");




			// -- Fields - Calendar
			tbl = addTable("_Calendar", "CAL",
				" where ((rectype like 'A') or (rectype like 'C') or (rectype like 'D') or (rectype like 'E') or (rectype like 'O') or (rectype like 'T'))",
				"", "");

			// _Calendar reads CAL rows whose rectype is one of six letters, and _SalesForecast
			// below reads the 'S' rows of the same table. CAL rows with any other rectype belong
			// to neither. This table passes an empty fourth argument where the others repeat their
			// name.
			tbl.addField("RECID", "RecID","");

	         key  = new DDKey("RECID", "Primary Key", "RecID", "#RECID");
			 key.setKeyNotes("Do NOT map to RecID field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         key = new DDKey("FK_Account", "CONTACT1", "Foreign key CONTACT1 table", "#ACCOUNTNO");
             key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT1");
	         tbl.addForeignKey(key);

			tbl.addField ("ActivityCode", "ACTVCODE", "ActivityCode", "Activity code");
			tbl.addField ("ActivityColour", "APPTUSER", "ActivityColour", "Activity colour");
			tbl.addField ("OnDate", "ONDATE", "OnDate", "Start date");
			tbl.addField ("OnTime", "ONTIME", "OnTime", "Start time");
			tbl.addField ("Duration Mins", "DURATION", "Duration Mins", "Duration (minutes)");
			tbl.addField ("EndDate", "ENDDATE", "EndDate", "End date");
			tbl.addField ("Company", "COMPANY", "Company", "Company or contact");
			tbl.addField ("Reference", "REF", "Reference", "Event reference");
			tbl.addField ("Notes", "NOTES", "Notes", "Notes");
			tbl.addField ("AlarmDate", "ALARMDATE", "AlarmDate", "Alarm date");
			tbl.addField ("AlarmTime", "ALARMTIME", "AlarmTime", "Alarm time");
			tbl.addField ("AlarmFlag", "ALARMFLAG", "AlarmFlag", "Alarm flag");
			tbl.addField ("UserID", "USERID", "UserID", "User ID");
			// NUMBER1 and NUMBER2 keep their column names here. _SalesForecast maps the same
			// columns as SalesPotential and Units.
			tbl.addField ("NUMBER1", "NUMBER1", "NUMBER1", "Sales potentail");
			tbl.addField ("NUMBER2", "NUMBER2", "NUMBER2", "Sales units");
			tbl.addField ("LOPRECID", "LOPRECID", "LOPRECID", "Linked Opportunity");
			tbl.addField ("ContactSet", "DIRCODE", "ContactSet", "Contact set");
			tbl.addField ("RecType", "RECTYPE", "RecType", "Record Type");
			tbl.addField ("LDOCRECID", "LDOCRECID", "LDOCRECID", "Reserved for future use");
			tbl.addField ("ACCOUNTNO", "ACCOUNTNO", "ACCOUNTNO", "Reserved for future use");
			tbl.addField ("STATUS", "STATUS", "STATUS", "Status flag");
			tbl.addField ("EXT", "EXT", "ACCOUNTNO", "Reserved for future use");



			// -- Fields for Sales Forecast

			tbl = addTable("_SalesForecast", "CAL",
				" where rectype like 'S'",
				"_SalesForecast", "");

			tbl.addField("RECID", "RecID","");

	         key  = new DDKey("RECID", "Primary Key", "RecID", "#RECID");
			 key.setKeyNotes("Do NOT map to RecID field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         key = new DDKey("FK_Account", "CONTACT1", "Foreign key CONTACT1 table", "#ACCOUNTNO");
             key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT1");
	         tbl.addForeignKey(key);

			tbl.addField ("ActivityCode", "ACTVCODE", "ActivityCode", "Activity code");
			tbl.addField ("ActivityColour", "APPTUSER", "ActivityColour", "Activity colour");
			tbl.addField ("OnDate", "ONDATE", "OnDate", "Start date");
			tbl.addField ("OnTime", "ONTIME", "OnTime", "Start time");
			// _SalesForecast reuses the CAL columns under other names: Probability is the DURATION
			// column, Product is REF, SalesPotential is NUMBER1, and Units is NUMBER2.
			tbl.addField ("Probability", "DURATION", "Probability", "Duration (minutes)");
			tbl.addField ("EndDate", "ENDDATE", "EndDate", "End date");
			tbl.addField ("Company", "COMPANY", "Company", "Company or contact");
			tbl.addField ("Product", "REF", "Product", "Event reference");
			tbl.addField ("Notes", "NOTES", "Notes", "Notes");
			tbl.addField ("AlarmDate", "ALARMDATE", "AlarmDate", "Alarm date");
			tbl.addField ("AlarmTime", "ALARMTIME", "AlarmTime", "Alarm time");
			tbl.addField ("AlarmFlag", "ALARMFLAG", "AlarmFlag", "Alarm flag");
			tbl.addField ("UserID", "USERID", "UserID", "User ID");
			tbl.addField ("SalesPotential", "NUMBER1", "SalesPotential", "Sales potentail");
			tbl.addField ("Units", "NUMBER2", "Units", "Sales units");
			tbl.addField ("LOPRECID", "LOPRECID", "LOPRECID", "Linked Opportunity");
			tbl.addField ("ContactSet", "DIRCODE", "ContactSet", "Contact set");
			tbl.addField ("RecType", "RECTYPE", "RecType", "Record Type");
			tbl.addField ("LDOCRECID", "LDOCRECID", "LDOCRECID", "Reserved for future use");
			tbl.addField ("ACCOUNTNO", "ACCOUNTNO", "ACCOUNTNO", "Accountno");



			// -- Fields for Sales

			tbl = addTable("_Sale", "CONTHIST",
				" where (srectype = 'S')",
				"_Sale", "");

			// _Sale and _History both read CONTHIST and split its rows by srectype. _Sale takes
			// 'S', and _History takes the same six letters _Calendar uses for CAL rectype.
			tbl.addField("RECID", "RecID","");

	         key  = new DDKey("RECID", "Primary Key", "RecID", "#RECID");
			 key.setKeyNotes("Do NOT map to RecID field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         key = new DDKey("FK_Account", "CONTACT1", "Foreign key CONTACT1 table", "#ACCOUNTNO");
             key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT1");
	         tbl.addForeignKey(key);

	         key = new DDKey("FK_Account", "CONTACT2", "Foreign key CONTACT2 table", "#ACCOUNTNO");
	         key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT2");
	         tbl.addForeignKey(key);

			tbl.addField ("ActivityCode", "ACTVCODE", "ActivityCode", "Activity code");
			tbl.addField ("OnDate", "ONDATE", "OnDate", "Start date");
			tbl.addField ("OnTime", "ONTIME", "OnTime", "Start time");
			// Amount is stored in the DURATION column.
			tbl.addField ("Amount", "DURATION", "Amount", "Duration (minutes)");
			tbl.addField ("Product", "REF", "Product", "Event reference");
			tbl.addField ("Notes", "NOTES", "Notes", "Notes");
			tbl.addField ("UserID", "USERID", "UserID", "User ID");
			tbl.addField ("LinkedOpportunity", "LOPRECID", "LinkedOpportunity", "Linked Opportunity");
			tbl.addField ("Units", "UNITS", "Units", "Units");
			tbl.addField ("RecType", "RECTYPE", "RecType", "Record Type");
			tbl.addField ("SRECTYPE", "SRECTYPE", "SRECTYPE", "Record Type");
			tbl.addField ("ResultCode", "RESULTCODE", "ResultCode", "Result code");
			tbl.addField ("SuccessFlag", "STATUS", "SuccessFlag", "Set TRUE to mark as successful");


			// -- Fields - History

			tbl = addTable("_History", "CONTHIST",
				" where ((srectype = 'A') or (srectype = 'C') or (srectype = 'D') or (srectype = 'E') or (srectype = 'O') or (srectype = 'T'))",
				"_History", "");

			tbl.addField("RECID", "RecID","");

	         key  = new DDKey("RECID", "Primary Key", "RecID", "#RECID");
			 key.setKeyNotes("Do NOT map to RecID field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         key = new DDKey("FK_Account", "CONTACT1", "Foreign key CONTACT1 table", "#ACCOUNTNO");
             key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT1");
	         tbl.addForeignKey(key);

	         key = new DDKey("FK_Account", "CONTACT2", "Foreign key CONTACT2 table", "#ACCOUNTNO");
	         key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT2");
	         tbl.addForeignKey(key);

			tbl.addField ("Reference", "REF", "Reference", "Event reference");
			tbl.addField ("Notes", "NOTES", "Notes", "Notes");
			tbl.addField ("OnDate", "ONDATE", "OnDate", "Start date");
			tbl.addField ("OnTime", "ONTIME", "OnTime", "Start time");
			tbl.addField ("Duration (HH:mm:ss)", "DURATION", "Duration (HH:mm:ss)", "Duration (HH:mm:ss)");
			tbl.addField ("ActivityCode", "ACTVCODE", "ActivityCode", "Activity code");
			tbl.addField ("ResultCode", "RESULTCODE", "ResultCode", "Result code");
			// IsSuccessful, IsPrivate and EventType all map the RECTYPE column. The table filter
			// tests SRECTYPE, which is exposed as ShortRecType.
			tbl.addField ("IsSuccessful", "RECTYPE", "IsSuccessful", "Successful");
			tbl.addField ("IsPrivate", "RECTYPE", "IsPrivate", "Private");
			tbl.addField ("UserID", "USERID", "UserID", "UserID");
			tbl.addField ("EventType", "RECTYPE", "EventType", "RecordType");
			tbl.addField ("ShortRecType", "SRECTYPE", "ShortRecType", "ShortRecordType");
			tbl.addField ("LinkedOpportunity", "LOPRECID", "LinkedOpportunity", "LinkedOpportunity");
			tbl.addField ("LINKRECID", "LINKRECID", "LINKRECID", "LINKRECID");
			tbl.addField ("CreateOn", "CREATEON", "CreateOn", "CreateDate");
			tbl.addField ("CreateAt", "CREATEAT", "CreateAt", "CreateTime");
			tbl.addField ("CreateBy", "CREATEBY", "CreateBy", "CreateBy");
			tbl.addField ("LastDate", "LASTDATE", "LastDate", "ModifyDate");
			tbl.addField ("LastTime", "LASTTIME", "LastTime", "ModifyTime");
			tbl.addField ("LastUser", "LASTUSER", "LastUser", "ModifyBy");
			tbl.addField ("ACCOUNTNO", "ACCOUNTNO", "ACCOUNTNO", "AccountNo");
			tbl.addField ("Status", "STATUS", "Status", "Status");




			// -- Fields for Attachments

			tbl = addTable("_MailBox", "MAILBOX", "","_MailBox",
				"Inaport will create RECID values when creating records");

			// _MailBox declares only RECID. Its links go through the "#LINKRECID" token to history
			// or calendar rows rather than through ACCOUNTNO.
			tbl.addField("RECID", "RecId","");

	         key  = new DDKey("RECID", "Primary Key", "RecId", "#RECID");
			 key.setKeyNotes("Do NOT map to RecId field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         // There are two foreign keys on the same "#LINKRECID" token: FK_ContHist relates to
	         // _HISTORY and FK_Cal to _CALENDAR.
	         key = new DDKey("FK_ContHist", "CONTHIST", "Foreign key CONTHIST table", "#LINKRECID");
	         key.setIsForeignKey(true);
			 key.setRelatedTblName("_HISTORY");
	         tbl.addForeignKey(key);

	         key = new DDKey("FK_Cal", "CAL", "Foreign key CAL table", "#LINKRECID");
	         key.setIsForeignKey(true);
			 key.setRelatedTblName("_CALENDAR");
	         tbl.addForeignKey(key);



			// -- Fields - Opportunity

			tbl = addTable("_Opportunity", "OPMGR",
				" where (rectype like 'O')",
				"_Opportunity", "");

			// _Opportunity reads OPMGR rows with rectype 'O' and links to CONTACT1 through
			// FK_Account.
			tbl.addField("RECID", "RecID","");

	         key  = new DDKey("RECID", "Primary Key", "RecID", "#RECID");
			 key.setKeyNotes("Do NOT map to RecID field when creating records. Inaport will automatically create safe values");
	         tbl.setPrimKey(key);

	         key = new DDKey("FK_Account", "CONTACT1", "Foreign key CONTACT1 table", "#ACCOUNTNO");
             key.setIsForeignKey(true);
			 key.setRelatedTblName("_CONTACT1");
	         tbl.addForeignKey(key);

			 tbl.addField("RecType", "RECTYPE", "RecType", "RecType");
			 tbl.addField("OpportunityID", "OPID", "OpportunityID", "Opportunity ID");
			 tbl.addField("OpportunityName", "NAME", "OpportunityName", "Opportunity Name");
			 tbl.addField("Company", "COMPANY", "Company", "Linked Account Company");
			 tbl.addField("Contact", "CONTACT", "Contact", "Linked Account Contact");
			 tbl.addField("Status", "STATUS", "Status", "Opportunity Status");
			 tbl.addField("Stage", "STAGE", "Stage", "Opportunity Stage");
			 tbl.addField("Source", "SOURCE", "Source", "Opportunity Source");
			 tbl.addField("Code", "CYCLE", "Code", "Opportunity Code");
			 // Units and UnitPrice both name the F3 column. ForecastAmount on FORAMT is described
			 // as their product.
			 tbl.addField("Units", "F3", "Units", "Units");
			 tbl.addField("UnitPrice", "F3", "UnitPrice", "Unit Price - virtual field");
			 tbl.addField("F1", "F1", "F1", "F1");
			 tbl.addField("F2", "F2", "F2", "F2");
			 tbl.addField("ForecastAmount", "FORAMT", "ForecastAmount", "Unit Price * Units");
			 tbl.addField("Probability", "FORPROB", "Probability", "Probability");
			 tbl.addField("StartDate", "STARTDATE", "StartDate", "Start Date - default now()");
			 tbl.addField("CloseBy", "CLOSEBY", "CloseBy", "Forecast close date");
			 tbl.addField("ActualClose", "CLOSEDDATE", "ActualClose", "Actual close date");
			 tbl.addField("CloseAmount", "CLOSEAMT", "CloseAmount", "Actual close amount");
			 tbl.addField("Notes", "Notes", "Notes", "Notes");
			 tbl.addField("UAMOUNT","UAMOUNT","UAMOUNT", "UAmount");
			 tbl.addField("UCUR", "UCUR", "UCUR", "UCur");
			 tbl.addField("USERID", "USERID", "USERID", "Manager");
             tbl.addField("Accountno", "ACCOUNTNO", "Accountno", "Linked Account");
		}

	}
}
