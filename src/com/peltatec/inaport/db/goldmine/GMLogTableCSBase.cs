/*
 * Maps logical contact-support fields onto physical rows of a GoldMine-style table, and serves as
 * the shared base for the detail, e-mail and other row kinds. Nested constant classes hold the
 * physical column names (CS) and the logical field labels that subclasses read. insertRec and
 * updateRec each build a fresh record on the physical schema, let the subclass hook fill its
 * columns, and then pass it to the physical table. Insert also sets RECTYPE and CITY before the
 * hook runs. The constructor casts the connector, database and table to their GoldMine types, so
 * other types fail at construction.
 */
using System;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.goldmine;
using com.peltatec.inaport.db.indexes;
using log4net;

namespace com.peltatec.inaport.db.goldmine
{

	public abstract class GMLogTableCSBase : DBLogTable
	{
		/// <summary>
		/// CS names the physical columns written by insertRec and updateRec; the other nested
		/// classes name logical fields that subclasses read from the target record and map onto
		/// these columns.
		/// </summary>
		public class CS
		{
			 public const string ACCOUNTNO = "ACCOUNTNO";
			 public const string RECTYPE = "RECTYPE";
			 public const string CONTACT = "CONTACT";
			 public const string TITLE = "TITLE";
			 public const string CONTSUPREF = "CONTSUPREF";
			 public const string DEAR = "DEAR";
			 public const string PHONE = "PHONE";
			 public const string EXT = "EXT";
			 public const string FAX = "FAX";
			 public const string LINKACCT = "LINKACCT";
			 public const string NOTES = "NOTES";
			 public const string ADDRESS1 = "ADDRESS1";
			 public const string ADDRESS2 = "ADDRESS2";
			 public const string ADDRESS3 = "ADDRESS3";
			 public const string CITY = "CITY";
			 public const string STATE = "STATE";
			 public const string ZIP = "ZIP";
			 public const string COUNTRY = "COUNTRY";
			 public const string MERGECODES = "MERGECODES";
			 public const string STATUS = "STATUS";
			 public const string LINKEDDOC = "LINKEDDOC";
			 public const string LASTUSER = "LASTUSER";
			 public const string LASTDATE = "LASTDATE";
			 public const string LASTTIME = "LASTTIME";
			 public const string RECID = "RECID";
		}
		
		public class EMAIL
		{
			public const string ACCOUNTNO = "ACCOUNTNO";
			public const string ADRS      = "EmailAddress";
			public const string CONT      = "Contact";
			public const string MERGE     = "Merge";
			public const string ISPRIM    = "IsPrimary";
			public const string HTML      = "HTML";
			public const string MIME      = "MIME";
			public const string WRAP      = "WrapLines";
		}
		public class DETAIL
		{
			public const string ACCOUNTNO = "ACCOUNTNO";

			public const string DETAILNAME = "DetailName";
			public const string CONTSUPREF = "Reference";
			public const string FIELD1 = "Field 1 (Title)";
			public const string FIELD2 = "Field 2 (Linkacct)";
			public const string FIELD3 = "Field 3 (Country)";
			public const string FIELD4 = "Field 4 (Zip)";
			public const string FIELD5 = "Field 5 (Ext)";
			public const string FIELD6 = "Field 6 (State)";
			public const string FIELD7 = "Field 7 (Address1)";
			public const string FIELD8 = "Field 8 (Address2)";
			public const string FIELD9 = "Field 9 (Address3)";
			public const string FIELD10 = "Field 10 (Dear)";
			public const string FIELD11 = "Field 11 (Fax)";
			public const string FIELD12 = "Field 12 (Mergecodes)";
			public const string NOTES = "Notes";
			public const string STATUS = "Status";
		}
		public class LINKEDDOC
		{
			public const string TABLENAME = "_LinkedDocs";
			public const string ACCOUNTNO = "ACCOUNTNO";
			public const string USER      = "User (Owner)";
			public const string FILENAME  = "Filename (Including Path)";
			public const string SYNCFLAG  = "Sync Flag";
			public const string DOCNAME   = "Document Name";
			public const string NOTES     = "Notes";
			public const string TYPE      = "Type";
		}

		public class WEB
		{
			public const string ACCOUNTNO = "ACCOUNTNO";
			public const string ADRS      = "WebAddress";
			public const string ISPRIM    = "IsPrimary";
		}
		public class ADCONTS
		{
			public const string ACCOUNTNO = "ACCOUNTNO";

			public const string CONTACT = "Contact";
			public const string TITLE = "Title";
			public const string CONTSUPREF = "Reference";
			public const string DEAR = "Dear";
			public const string PHONE = "Phone";
			public const string EXT = "Ext";
			public const string FAX = "Fax";
			public const string NOTES = "Notes";
			public const string ADDRESS1 = "Address1";
			public const string ADDRESS2 = "Address2";
			public const string ADDRESS3 = "Address3";
			public const string CITY = "City";
			public const string STATE = "State";
			public const string ZIP = "Zip";
			public const string COUNTRY = "Country";
			public const string MERGECODES = "Mergecodes";
			public const string MERGEFLAG = "vfMergecodeFlag";
			
			public const string STATUS = "Status";

			public const string LASTUSER = "LASTUSER";
			public const string LASTDATE = "LASTDATE";
			public const string LASTTIME = "LASTTIME";
			public const string RECID = "RECID";

			public const string VFEMAIL = "vfEmail";
			public const string VFEMAILMERGE = "vfEmailMerge";
		}
		

		/// <summary>
		/// Subclasses each declare their own logger with the same "debug." prefix, so debug output
		/// can be switched on per class.
		/// </summary>
		private static ILog dlog = LogManager.GetLogger("debug."+typeof(GMLogTableCSBase).FullName);

		protected GMPhysDB m_gmPhysDB;
		protected GMPhysTable m_gmPhysTable;
		protected ConnectorGM m_gmCon;

		/// <summary>
		/// Each filter is a WHERE-clause suffix that begins with a space so it can be appended to a
		/// query. Rectype 'P' rows are split by contact value into detail, e-mail and web rows, and
		/// e-mail rows must also have a null or empty linkacct.
		/// </summary>
		internal const string FIL_DETAIL = " where rectype = 'P' and not ((contact = 'E-mail Address') or (contact = 'Web Site'))";
		internal const string FIL_EMAIL =  " where rectype = 'P' and contact = 'E-mail Address' and (linkacct is null or linkacct = '')";
		internal const string FIL_WEB = " where rectype = 'P' and contact = 'Web Site'";
		internal const string FIL_ADCONTS =  " where rectype = 'C'";
		internal const string FIL_LINKEDDOC =  " where rectype = 'L'";

		/// <summary>
		/// m_csRecSchema is the physical table's schema and is used for every outgoing record.
		/// m_rectype is written into RECTYPE on insert, and each subclass constructor assigns it.
		/// </summary>
		protected ITRecordSchema m_csRecSchema;
		protected string m_rectype = "P";
		protected string m_tblName = "";


		public GMLogTableCSBase(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
			// These casts throw InvalidCastException unless conn is a ConnectorGM whose getPhysDB
			// returns a GMPhysDB and physTable is a GMPhysTable.
			m_gmCon = (ConnectorGM)conn;
			m_gmPhysDB = (GMPhysDB)(conn.getPhysDB());
			m_gmPhysTable = (GMPhysTable) physTable;
			m_csRecSchema = physTable.getRecordSchema();
		}

		/// <summary>
		/// Builds a new logical schema on each call from the data-dictionary fields, in enumeration
		/// order. The field index and the label index advance together, so the third field gets 2
		/// for both.
		/// </summary>
		public override ITRecordSchema getRecordSchema()
		{
			ITRecordSchema csRecSchema = new ITRecordSchema();
			ITFieldSchema fieldSchema;
			System.Collections.IEnumerator myEnumerator;
			com.peltatec.inaport.db.datadict.DDField curField;
			int fldIdx=0;
			int flbIdx=0;

			myEnumerator = this.myDDTable.enumFields();
			while(myEnumerator.MoveNext())
			{
				curField = (com.peltatec.inaport.db.datadict.DDField)myEnumerator.Current;

				fieldSchema = new ITFieldSchema(fldIdx, flbIdx, curField.getFldLabel(), curField.getFldName(), curField.getFldType(), curField.getFldFlags());
				
				csRecSchema.addFieldSchema(fieldSchema);
				fldIdx++;
				flbIdx++;
			}
			return (csRecSchema);
		}

		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey parentKey)
		{
			if (dlog.IsDebugEnabled) dlog.Debug("insertRec: ");

			// The physical record starts empty and targRec is never modified here. The RECTYPE and
			// CITY defaults are set before childInsertRec runs, and the key returned by the
			// physical table insert is passed back to the caller.
			ITRecord newCSRec = new ITRecord(m_csRecSchema);

			chkFld(newCSRec, CS.RECTYPE, m_rectype);
			chkFld(newCSRec, CS.CITY, GMUtils.makeUserDateField(m_gmCon));
			childInsertRec(srcRec, targRec, newCSRec, parentKey); 

			return physTable.insertRec(newCSRec, parentKey);
		}

		public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{
			if (dlog.IsDebugEnabled) dlog.Debug("updateRec: ");

			// Update sets no defaults, so the physical update carries only the columns that
			// childUpdateRec fills.
			ITRecord newCSRec = new ITRecord(m_csRecSchema);
			childUpdateRec(srcRec, targRec, newCSRec, recPK, parentKey); 
			return physTable.updateRec(newCSRec, recPK, parentKey);
		}

		/// <summary>
		/// childInsertRec receives no record key. The subclasses shown fill their insert-only
		/// columns and then call childUpdateRec with a null recPK, so the field mapping is shared
		/// between insert and update.
		/// </summary>
		protected abstract void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey parentKey);
		protected abstract void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey recPK, TablePrimaryKey parentKey);
	}
}
