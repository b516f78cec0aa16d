/*
 * Abstract base for tables that write rows into the CONTHIST history table. The constructor casts
 * the connector, physical database and table to their GoldMine types, keeps the physical record
 * schema, and reads the login user name and contact-set code once. getRecordSchema builds the
 * logical schema from the data dictionary and adds EXT when the physical table has it. insertRec
 * and updateRec each create an empty record on the physical schema, let the subclass fill it
 * through childInsertRec or childUpdateRec, and then hand it to the physical table. updateRec also
 * stamps the modification fields before the subclass runs, so the subclass can overwrite them.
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
	/// <summary>
	/// Base for tables that write activity history rows into CONTHIST.
	/// </summary>
	public abstract class GMLogTableHisBase : DBLogTable
	{
		/// <summary>
		/// The logger name is "debug." plus the full type name, so this class's trace lines can be
		/// switched on alone; they are written only when debug is enabled.
		/// </summary>
		private static ILog dlog = LogManager.GetLogger("debug."+typeof(GMLogTableHisBase).FullName);

		#region constants & enums
		/// <summary>
		/// Row filters that choose history or sales rows by srectype.
		/// </summary>
		public const string FIL_HISTORY =
			" where ((srectype = 'A') or (srectype = 'C') or (srectype = 'D') or (srectype = 'E') or (srectype = 'O') or (srectype = 'T'))";
		/// <summary>
		/// Only 'S' rows match this filter, and 'S' is not one of FIL_HISTORY's six letters, so a
		/// row matches at most one of the two filters.
		/// </summary>
		public const string FIL_HIST_SALE =
			" where (srectype = 'S')";

		/// <summary>
		/// Physical CONTHIST column names.
		/// </summary>
		public class CONTHIST
		{
			public const string USERID = "USERID";
			public const string ACCOUNTNO = "ACCOUNTNO";
			public const string SRECTYPE = "SRECTYPE";
			public const string RECTYPE = "RECTYPE";
			public const string ONDATE = "ONDATE";
			public const string ONTIME = "ONTIME";
			public const string ACTVCODE = "ACTVCODE";
			public const string RESULTCODE = "RESULTCODE";
			public const string STATUS = "STATUS";
			/// <summary>
			/// getRecordSchema checks for this column in the physical schema, so the logical schema
			/// has EXT only when the database table has it.
			/// </summary>
			public const string EXT = "EXT";
			public const string DURATION = "DURATION";
			public const string NUMBER1 = "NUMBER1";
			public const string UNITS = "UNITS";
			public const string REF = "REF";
			public const string NOTES = "NOTES";
			public const string LINKRECID = "LINKRECID";
			public const string LOPRECID = "LOPRECID";
			public const string CREATEBY = "CREATEBY";
			public const string CREATEON = "CREATEON";
			public const string CREATEAT = "CREATEAT";
			public const string LASTUSER = "LASTUSER";
			public const string LASTDATE = "LASTDATE";
			public const string LASTTIME = "LASTTIME";
			public const string RECID = "RECID";
		}
		/// <summary>
		/// Friendly history field names, as they appear in the import target record.
		/// </summary>
		public class HISTORY
		{
			public const string USERID = "UserID";
			public const string ONDATE = "OnDate";
			public const string ONTIME = "OnTime";
			public const string ENDDATE = "EndDate";
			public const string ACTVCODE = "ActivityCode";
			public const string RESULTCODE = "ResultCode";
			public const string DURATION = "Duration (HH:mm:ss)";
			public const string UNITS = "Units";
			public const string RECTYPE = "EventType";
			public const string SRECTYPE = "ShortRecType";
			public const string REF = "Reference";
			public const string NOTES = "Notes";
			public const string STATUS = "Status";
			public const string EXT = "EXT";
			public const string ISSUCCESSFUL = "IsSuccessful";
			public const string ISPRIVATE = "IsPrivate";
			public const string LINKRECID = "LINKRECID";
			public const string LOPRECID = "LinkedOpportunity";
			public const string CREATEBY = "CreateBy";
			public const string CREATEON = "CreateOn";
			public const string CREATEAT = "CreateAt";
			public const string LASTUSER = "LastUser";
			public const string LASTDATE = "LastDate";
			public const string LASTTIME = "LastTime";
			public const string ACCOUNTNO = "ACCOUNTNO";
			public const string RECID = "RECID";
		}
		/// <summary>
		/// Friendly sales field names; DURATION and REF are mapped to Amount and Product.
		/// </summary>
		public class SALE
		{
			public const string TABLENAME = "_Sale";
			public const string USERID = "UserID";
			public const string ONDATE = "OnDate";
			public const string ONTIME = "OnTime";
			public const string ENDDATE = "EndDate";
			public const string ACTVCODE = "ActivityCode";
			public const string DURATION = "Amount";
			public const string NUMBER1 = "AmountNbr";
			public const string UNITS = "Units";
			public const string RECTYPE = "RecType";
			public const string SRECTYPE = "SRECTYPE";
			public const string STATUS = "STATUS";
			public const string REF = "Product";
			public const string NOTES = "Notes";
			public const string LINKRECID = "LINKRECID";
			public const string LOPRECID = "LinkedOpportunity";
			public const string CREATEBY = "CreateBy";
			public const string CREATEON = "CreateOn";
			public const string CREATEAT = "CreateAt";
			public const string LASTUSER = "LastUser";
			public const string LASTDATE = "LastDate";
			public const string LASTTIME = "LastTime";
			public const string RESULTCODE = "ResultCode";
			public const string SUCCESSFLAG = "SuccessFlag";
			public const string ACCOUNTNO = "ACCOUNTNO";
			public const string RECID = "RECID";
		}
		#endregion

		protected GMPhysDB m_gmPhysDB;
		protected GMPhysTable m_gmPhysTable;
		protected ConnectorGM m_gmCon;
		/// <summary>
		/// Built by GMUtils.makeUserName from the connector's login name; updateRec writes it as
		/// the last user.
		/// </summary>
		protected string m_userName;
		/// <summary>
		/// The connector's short contact-set code; it is protected, so subclasses can read it.
		/// </summary>
		protected string m_dirCode;

		/// <summary>
		/// The physical table's schema, not the logical one from getRecordSchema; both insertRec
		/// and updateRec build their outgoing records on it.
		/// </summary>
		protected ITRecordSchema m_hisRecSchema;

		/// <summary>
		/// Login user name and short contact-set code are read once here and used for every row
		/// this table writes.
		/// </summary>
		public GMLogTableHisBase(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
			// m_gmCon must be assigned first, because the user name and contact-set code below are
			// read from it.
			m_gmCon = (ConnectorGM)conn;
			m_gmPhysDB = (GMPhysDB)(conn.getPhysDB());
			m_gmPhysTable = (GMPhysTable) (physTable);
			m_hisRecSchema = physTable.getRecordSchema();

			m_userName = GMUtils.makeUserName(m_gmCon.getBDELoginName());
			m_dirCode = m_gmCon.getBDEContSetShort();
		}

		/// <summary>
		/// Dictionary fields come first, then EXT, with indexes that continue the same count.
		/// </summary>
		public override ITRecordSchema getRecordSchema()
		{
			ITRecordSchema hisRecSchema;
			ITRecordSchema csDBHisSchema;
			ITFieldSchema fieldSchema;
			System.Collections.IEnumerator myEnumerator;
			com.peltatec.inaport.db.datadict.DDField curField;
			int fldIdx=0;
			int flbIdx=0;

			// This physical schema is used only to test whether EXT exists; none of its fields are
			// copied.
			csDBHisSchema = this.m_gmPhysDB.getRecordSchema("CONTHIST");
			hisRecSchema = new ITRecordSchema();
			
			myEnumerator = this.myDDTable.enumFields();
			while(myEnumerator.MoveNext())
			{
				curField = (com.peltatec.inaport.db.datadict.DDField)myEnumerator.Current;

				// The field and label indexes advance together, so with 24 dictionary fields the
				// indexes run 0 to 23 and EXT gets index 24.
				fieldSchema = new ITFieldSchema(fldIdx, flbIdx, curField.getFldLabel(), curField.getFldName(), curField.getFldType(), curField.getFldFlags());
				
				hisRecSchema.addFieldSchema(fieldSchema);
				fldIdx++;
				flbIdx++;
			}
			// EXT is added only when the physical CONTHIST table has that column.
			if(csDBHisSchema.getFieldSchema(CONTHIST.EXT) != null)
			{
				// EXT is typed VARCHAR and flagged as both primary key and nullable.
				fieldSchema = new ITFieldSchema(fldIdx, flbIdx, CONTHIST.EXT, CONTHIST.EXT, com.peltatec.inaport.db.DBEnums.DataType.VARCHAR, (long)(ITRecord.FldFlags.PKEY | ITRecord.FldFlags.NULLABLE));
				hisRecSchema.addFieldSchema(fieldSchema);
			}

			return (hisRecSchema);
		}

		/// <summary>
		/// No base stamps on insert; the subclass supplies the defaults.
		/// </summary>
		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey parentKey)
		{
			if (dlog.IsDebugEnabled) dlog.Debug("insertRec: ");

			ITRecord newCSRec = new ITRecord(m_hisRecSchema);

			// Nothing is set before this call, so any field the subclass leaves untouched stays
			// unset in the record passed to the physical table.
			childInsertRec(srcRec, targRec, newCSRec, parentKey);
			
			// The key returned by the physical insert is passed back to the caller unchanged.
			return physTable.insertRec(newCSRec, parentKey);
		}

		/// <summary>
		/// The modification date, time and user are set from the current clock before the subclass
		/// mapping runs.
		/// </summary>
		public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{
			if (dlog.IsDebugEnabled) dlog.Debug("updateRec: ");

			ITRecord newCSRec = new ITRecord(m_hisRecSchema);
			DateTime curTime =  DateTime.Now; ;
			// The date and the time both come from the single curTime reading, so they describe
			// the same instant.
			chkFld(newCSRec,HISTORY.LASTDATE, GMUtils.FormatGMDate(curTime));
			chkFld(newCSRec,HISTORY.LASTTIME, GMUtils.FormatGMTime(curTime));
			chkFld(newCSRec,HISTORY.LASTUSER, m_userName);
		
			// The stamps are already in the record at this point, so the subclass can overwrite
			// them.
			childUpdateRec(srcRec, targRec, newCSRec, recPK, parentKey);
			// recPK and parentKey are passed unchanged to both the subclass and the physical
			// update.
			return physTable.updateRec(newCSRec, recPK, parentKey);
		}

		/// <summary>
		/// Subclasses fill physHistRec from targRec. In the history subclass, childInsertRec calls
		/// childUpdateRec with a null recPK, and a null recPK is what marks an insert there.
		/// </summary>
		protected abstract void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord physHistRec, TablePrimaryKey parentKey);
		protected abstract void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord physHistRec, TablePrimaryKey recPK, TablePrimaryKey parentKey);

	}
}
