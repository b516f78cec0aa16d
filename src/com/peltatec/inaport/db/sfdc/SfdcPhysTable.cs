/*
 * Writes the records of one profile table to the Salesforce database through SfdcPhysDb and keeps
 * the table's index manager in step. Inserts copy foreign-key values from the parent key, insert
 * the row, then set the primary key from the last inserted ID and add the record to the index.
 * Updates read the target's current values for dirty mapped fields, clear the dirty flag on fields
 * that should not be written, and send an update only if a non-key field stays dirty. Deletes
 * remove the row, then its index entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;
using com.peltatec.utils;
using com.peltatec.inaport.exceptions;


namespace com.peltatec.inaport.db.sfdc
{
	/// <summary>
	/// Summary description for SFDCPhysTable.
	/// </summary>
	public class SfdcPhysTable : DBPhysTable
	{

        static ILog dlog = LogManager.GetLogger("debug." + typeof(SfdcPhysTable).FullName);

		private ConnectorSfdc m_con;
		private SfdcPhysDb  m_db;
		private string m_pkFldName;
		/// <summary>
		/// Name of the parent table node, or null for a top-level node; it is passed on every
		/// Insert, Update and Delete call.
		/// </summary>
		private string m_parentName;

		//---------------------------------------------------------------------

		public SfdcPhysTable( IPTableNode tblNode, ConnectorBase conn ) : base(tblNode, conn)	
		{
			m_con = (ConnectorSfdc)myConnector;
			m_db = (SfdcPhysDb)myPhysDB;
			IPTableNode pNode = tblNode.getParent();
			if (pNode != null){
				m_parentName = pNode.getTableName();
			}else{
                m_parentName = null;
			}
		}

		//---------------------------------------------------------------------

		public override async Task<System.Collections.ArrayList> getIndexFieldVals(DDTable ddTable, System.Collections.ArrayList fieldNames, IPStrToInt mapNamesToIndex){
			string tblName;
			if (ddTable != null){
				tblName = ddTable.getPhysTblName();
			}else{
				tblName = myName;
			}
			if (dlog.IsDebugEnabled) {
				dlog.Debug( "getIndexFieldVals:  " + tblName);
			}
			// Passing mapNamesToIndex makes BuildSelectSql record each field's column position, so
			// callers can find a field's value in each returned row.
			string sql = BuildSelectSql(tblName, fieldNames, null, mapNamesToIndex);
			return m_db.queryAL(sql);
		}

		/// <summary>
		/// Example: fields [Id, Name], table Account and no where clause give "select Id, Name from
		/// Account", and map Id to 0 and Name to 1. Field and table names are appended as given,
		/// without quoting.
		/// </summary>
		private string BuildSelectSql(string tableName, System.Collections.ArrayList fieldNames,
			string whereClause, IPStrToInt mapNamesToIndex) {
			System.Text.StringBuilder strbuf = new System.Text.StringBuilder(200);
			strbuf.Append("select ");
			string[] fldArray = (string[])fieldNames.ToArray(typeof(string));
			for(int i = 0; i < fldArray.Length; i++){
				if (mapNamesToIndex != null){
					mapNamesToIndex.add(fldArray[i], i);
				}
				strbuf.Append(fldArray[i]);
                if( i < fldArray.Length -1 ) {
				     strbuf.Append(", ");
                }
			}
			strbuf.Append(" from ");
			strbuf.Append(tableName);
			if (whereClause != null){
				strbuf.Append(" where ");
				strbuf.Append(whereClause);
			}
			return strbuf.ToString();
		}

		private static string QuotedVal(string val) {
			if (val == null) {
				return "''";
			}
			// Backslashes are escaped before quotes so that the backslashes added for quotes are
			// not doubled. Example: O'Brien becomes 'O\'Brien'.
			return "'" + val.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
		}


		//---------------------------------------------------------------------

		public override TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey) {
			if (dlog.IsDebugEnabled) {
				dlog.Debug( "insertRec:");
			}

			// child record requires extra fields
			if (needFK && parentKey != null) {
				// For a child record, each field of the foreign index is taken from the parent key
				// when the record lacks it or holds an empty string; a non-empty value is kept.
				IEnumerator idxFields = indexManager.getForeignIndex().getIndexExpr().getFldNames().GetEnumerator();
				while (idxFields.MoveNext()) {
					string fkFldName = (string)idxFields.Current;

					// is fk in record?
					ITField fld = rec.getField(fkFldName);
					if (fld == null) {
						// add it with value from parent
						fld = rec.addField(fkFldName, parentKey.getValFor(fkFldName), true);

					} else if (fld.getValAsStr().Equals("")){
						// set it to parent val
						fld.setValAsStr(parentKey.getValFor(fkFldName));
					}

					// indicate that it is a foreign key. not sure this is being used
					// but it doesn't hurt
					fld.IsForeignKey = true;
				}
			}

			TablePrimaryKey pkRec = null;
			// insert record into physical table
			try {
				m_db.Insert(myName, m_parentName, rec, myTblNode);
			}
			catch (AggregateException e)
			{
                if (dlog.IsDebugEnabled) {
                    dlog.DebugFormat("insert: exception: {0}", Logging.BuildExceptionMsg(e, true));
                }
				// Only AggregateException is wrapped as DBRowException; any other exception
				// propagates unchanged, after the finally block has run.
				throw new DBRowException(86154, new string[]{myName, Logging.BuildExceptionMsg(e, false)}); 
			}			
			finally
			{
				// Set the primary key field of the inserted row
				// before adding the record to the indexes
				if (m_db.WasInserted) { 
					// The finally block runs even when the insert threw, so if WasInserted is set
					// the key and index are still updated before the exception leaves the method.
					if (m_pkFldName == null){
						// cache the field name for this physical table
						m_pkFldName = indexManager.getPKExpr().getSingleFldName();				
					}
				
					setFld(rec, m_pkFldName, m_db.LastInsertedID);
				
					pkRec = indexManager.add(rec);
				}
			}
			// Null when WasInserted is not set, because no index entry was added.
			return pkRec;
		}

		//---------------------------------------------------------------------

		public override TablePrimaryKey updateRec(ITRecord rec, TablePrimaryKey pkRec, TablePrimaryKey parentKey) {
			Dictionary<String, String> origTgtFldMap = new Dictionary<String, String>();
			bool chkTgtDiff = myTblNode.getCheckTargetDifferent();
			if (dlog.IsDebugEnabled) {
				dlog.Debug("updateRec: primary key = " + pkRec.getMatchVal() +  "  chkTargDiff: " + chkTgtDiff);
			}
			string pkFldName = indexManager.getPKExpr().getSingleFldName();

			chkFld(rec, pkFldName, pkRec.getMatchVal());

			try {
				// get the orig values for all fields that have one of the following conditions
				//	1) field is dirty
				//  2) field is mapped to a connector (not a computed field) and with one of the following options
				//       a)  global chkTargDiff setting is enabled
				//       b)  the field has its individual skipTargNotBlank setting enabled
				System.Collections.ArrayList origTgtFldList = new System.Collections.ArrayList();
				foreach( ITField fld in rec){
					if (fld.FieldMapOptions.IsMapped){
						if (fld.isDirty()){
							// Fields whose programmatic name starts with "vf" are never read back
							// from the target, so their dirty state is left as is.
							if (chkTgtDiff  ||  fld.FieldMapOptions.SkipTargetNotBlank){
								string fldName = fld.getFieldSchema().getProgFieldName();
								if (! fldName.StartsWith("vf")){
									origTgtFldList.Add(fldName);
								}
							}
						}
					}
				}

				if (origTgtFldList.Count > 0){
					// matched val is SSS-NNNN
					string whereClause = indexManager.getPKExpr().getSingleFldName() + " = " +
						QuotedVal(pkRec.getMatchVal());
					System.Collections.ArrayList vals = m_db.queryAL(BuildSelectSql(myName, origTgtFldList, whereClause, null));
					if (vals == null || vals.Count == 0 || vals.Count > 1){
						throw new DBRowException(MVErrors.DB_FAILREADINFORCHECTARGDIFFERENT, new string[]{myName});
					}

					string[] valObjs = (string[])vals[0];
					for (int j = 0; j < origTgtFldList.Count; j++){
						origTgtFldMap.Add(((string)origTgtFldList[j]), valObjs[j]);
					}

					// now compare off values with the source values
					// clear the modified setting on the source value if it
					// should NOT be written to the target

					foreach( ITField fld in rec){
						if (fld.FieldMapOptions.IsMapped){
							bool skipNotBlank = fld.FieldMapOptions.SkipTargetNotBlank;
							if (fld.isDirty()){
								if (chkTgtDiff  || skipNotBlank){
									string fldName = fld.getFieldSchema().getProgFieldName();
									if (dlog.IsDebugEnabled) {
										dlog.Debug("updateRec: checking field " + fldName + ":  skipTargNotBlank: " + skipNotBlank + 
											"   srcVal ::" + fld.getValAsStr() + 
											"::   targVal ::" + (origTgtFldMap.ContainsKey(fldName) ? origTgtFldMap[fldName] : null) + "::");
									}
									if (origTgtFldMap.ContainsKey(fldName)){
										string targVal = origTgtFldMap[fldName];
										// A target value counts as blank when it is null, empty or
										// the text NULL_VALUE.
										bool targIsBlank = (targVal == null || targVal.Equals("") || targVal.Equals("NULL_VALUE"));
										if (skipNotBlank){
											// With SkipTargetNotBlank, a field is not written over
											// a target value that is not blank.
											if (! targIsBlank){
												fld.clearDirty();
											}
										}else{
											string srcVal = fld.getValAsStr();
											bool srcIsBlank = (srcVal == null || srcVal.Equals("") || srcVal.Equals("NULL_VALUE"));
											// Otherwise the field is not written when both sides
											// are blank or equal ignoring case. Example: source
											// "ACME" against target "acme" clears the dirty flag.
											if((srcIsBlank && targIsBlank) || srcVal.Equals(targVal, StringComparison.OrdinalIgnoreCase)) {
												fld.clearDirty();
											}
										}
									}
								}
							}
						}
					}
				}

				bool haveDirtyFields = false;
				foreach( ITField fld in rec){
					string fldName = fld.getFieldSchema().getProgFieldName();
					
					dlog.Debug( "updateRec: fld " + fldName + "   isDirty: " + fld.isDirty());

					// The primary key field is left out, so a record whose only dirty field is the
					// key sends no update.
					if (! fldName.Equals(pkFldName)){
						if (fld.isDirty()){
							haveDirtyFields = true;
						}
					}
				}

				if (dlog.IsDebugEnabled) {
					dlog.Debug("updateRec: haveDirtyFields is " + haveDirtyFields);
				}

				if(haveDirtyFields) {
					m_db.Update(myName, m_parentName, pkRec.getMatchVal(), rec, myTblNode);
				}

				// The index is updated whether or not the Update call was made.
				indexManager.update( rec, pkRec, parentKey);
			} 
			catch (AggregateException e) 
			{
                dlog.DebugFormat("update: exception: {0}", Logging.BuildExceptionMsg(e, true));
				throw new DBRowException(MVErrors.SFDC_UPDATEFAIL, new string[]{myName, Logging.BuildExceptionMsg(e, false)}); 
			}
			return pkRec;
		}

		//---------------------------------------------------------------------

		public override TablePrimaryKey delRec(TablePrimaryKey pkRec) {
			// The row is deleted before its index entry is removed; without an index manager only
			// the row is deleted.
			m_db.Delete(myName, m_parentName, pkRec.getMatchVal());
			if (indexManager != null){
				indexManager.@del(pkRec);
			}
			return pkRec;
		}
		
	}
}
