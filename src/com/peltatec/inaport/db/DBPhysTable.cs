using System;
using System.Collections;
using System.Text;
using System.Threading.Tasks;

using log4net;

using com.peltatec.utils;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;

namespace com.peltatec.inaport.db
{
	/// <summary>
	/// Physical table over an SQL database reached through the connector's PhysDB. Rows are
	/// written with SQL built from the dirty fields of a record (fields named "vf_..." are virtual
	/// and never written), values formatted by the connector. Rows are found through the
	/// table's index manager.
	/// </summary>
	public class DBPhysTable : ITablePhysical
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(DBPhysTable).FullName);

		protected string myName;
		protected PhysDB myPhysDB;
		protected IPTableNode myTblNode;
		protected ConnectorBase myConnector;
		protected bool needFK;
		protected TableIndexManager indexManager;

		private ITRecordSchema m_recSchema;

		public DBPhysTable(IPTableNode tblNode, ConnectorBase conn)
		{
			myTblNode = tblNode;
			myConnector = conn;
			if (tblNode != null)
			{
				myName = tblNode.getPhysTableName();
				// A child row needs its parent's key when the node maps one (a map with a target expression).
				IPIndexMap fkMap = tblNode.getIndexSetup().getFKMap();
				needFK = fkMap != null && !string.IsNullOrEmpty(fkMap.getTargExpr());
			}
			if (conn != null)
				myPhysDB = conn.getPhysDB();
		}

		public virtual ITRecordSchema getRecordSchema()
		{
			if (m_recSchema == null)
				m_recSchema = myPhysDB.getRecordSchema(myName);
			return m_recSchema;
		}

		public virtual ITRecord newRecord()
		{
			return new ITRecord(getRecordSchema());
		}

		public virtual TableIndexManager getTableIndexManager()
		{
			return indexManager;
		}

		/// <summary>
		/// The index manager is made in the run's index cache, which the run then builds. A table
		/// without a primary-key expression (a text file, say) has nothing to index and keeps none;
		/// a node whose operation matches can't do without one.
		/// </summary>
		public virtual void initIndexes(IUpdateCallback caller)
		{
			if (string.IsNullOrEmpty(myTblNode.getIndexSetup().getPKExpr()))
			{
				if (myTblNode.getOp() != DBEnums.ROW_INSERT)
					throw new MVException(MVErrors.INDEX_PKEXPRMISSING, myName);
				return;
			}
			indexManager = IPRun_Profile.getIndexCacheManager().makeTableIndexManager(myTblNode, myPhysDB, caller);
		}

		/// <summary>
		/// Reads the requested columns of every row; mapNamesToIndex gets each name's column.
		/// </summary>
		public virtual Task<ArrayList> getIndexFieldVals(DDTable ddTable, ArrayList fieldNames, IPStrToInt mapNamesToIndex)
		{
			string tblName = ddTable != null ? ddTable.getPhysTblName() : myName;
			StringBuilder sql = new StringBuilder("SELECT ");
			for (int i = 0; i < fieldNames.Count; i++)
			{
				mapNamesToIndex.add((string)fieldNames[i], i);
				if (i > 0)
					sql.Append(", ");
				sql.Append(myConnector.FormatFieldNameForSQL((string)fieldNames[i]));
			}
			sql.Append(" FROM ");
			sql.Append(myConnector.formatTableName(tblName));
			return Task.FromResult(myPhysDB.queryAL(sql.ToString()));
		}

		public virtual TablePrimaryKey[] match(ITRecord srcRec, TablePrimaryKey parentKey, int matchType)
		{
			return indexManager.match(srcRec, parentKey, matchType);
		}

		/// <summary>
		/// Reads the row with the key into a new record (null when there is none); SQL NULLs are
		/// left out of the record.
		/// </summary>
		public virtual ITRecord readRec(TablePrimaryKey recPK)
		{
			ITRecordSchema schema = getRecordSchema();
			ArrayList names = new ArrayList();
			StringBuilder sql = new StringBuilder("SELECT ");
			foreach (ITFieldSchema fs in schema)
			{
				if (fs.getProgFieldName().StartsWith("vf_"))
					continue;
				if (names.Count > 0)
					sql.Append(", ");
				sql.Append(myConnector.FormatFieldNameForSQL(fs.getProgFieldName()));
				names.Add(fs.getProgFieldName());
			}
			sql.Append(" FROM ");
			sql.Append(myConnector.formatTableName(myName));
			sql.Append(" WHERE ");
			sql.Append(recPK.buildWhere());
			string[][] rows = myPhysDB.query(sql.ToString());
			if (rows.Length == 0)
				return null;
			ITRecord rec = new ITRecord(schema);
			for (int i = 0; i < names.Count; i++)
			{
				if (!"NULL_VALUE".Equals(rows[0][i]))
					rec.addField((string)names[i], rows[0][i], false);
			}
			return rec;
		}

		public virtual TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey)
		{
			checkPKFields(rec, parentKey);
			myPhysDB.insert(buildSqlInsert(rec));
			return indexManager == null ? null : indexManager.add(rec);
		}

		/// <summary>
		/// Writes the dirty fields. A mapped field marked "skip if target not blank" is left out
		/// when the row already holds a value; with the node's check-target-different set, fields
		/// whose value is unchanged are left out too. Nothing is sent when no field is left.
		/// </summary>
		public virtual TablePrimaryKey updateRec(ITRecord rec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{
			bool checkDifferent = myTblNode.getCheckTargetDifferent();
			ITRecord current = null;
			if (checkDifferent || hasSkipTargNotBlank(rec))
			{
				current = readRec(recPK);
				if (current == null)
					throw new DBRowException(MVErrors.DB_FAILREADINFORCHECTARGDIFFERENT, new object[] { myName + " WHERE " + recPK.buildWhere() });
			}
			StringBuilder sql = new StringBuilder("UPDATE ");
			sql.Append(myConnector.formatTableName(myName));
			sql.Append(" SET ");
			bool haveFields = false;
			foreach (ITField fld in rec)
			{
				string fldName = fld.getFieldSchema().getProgFieldName();
				if (!fld.isDirty() || fldName.StartsWith("vf_"))
					continue;
				if (current != null)
				{
					ITField targFld = current.getField(fldName);
					string targVal = targFld == null ? "" : targFld.getValAsStr();
					if (fld.FieldMapOptions.IsMapped && fld.FieldMapOptions.SkipTargetNotBlank && targVal.Length > 0)
						continue;
					if (checkDifferent && targVal.Equals(fld.getValAsStr()))
						continue;
				}
				if (haveFields)
					sql.Append(", ");
				sql.Append(myConnector.FormatFieldNameForSQL(fldName));
				sql.Append(" = ");
				myConnector.formatFieldForSQL(sql, fld, myTblNode.getTruncateFlds());
				haveFields = true;
			}
			if (!haveFields)
				return recPK;
			sql.Append(" WHERE ");
			sql.Append(recPK.buildWhere());
			myPhysDB.update(sql.ToString());
			return indexManager == null ? recPK : indexManager.update(rec, recPK, parentKey);
		}

		private static bool hasSkipTargNotBlank(ITRecord rec)
		{
			foreach (ITField fld in rec)
			{
				if (fld.isDirty() && fld.FieldMapOptions.IsMapped && fld.FieldMapOptions.SkipTargetNotBlank)
					return true;
			}
			return false;
		}

		public virtual TablePrimaryKey delRec(TablePrimaryKey recPK)
		{
			myPhysDB.delete("DELETE FROM " + myConnector.formatTableName(myName) + " WHERE " + recPK.buildWhere());
			if (indexManager != null)
				indexManager.del(recPK);
			return recPK;
		}

		/// <summary>
		/// The PhysDB is shared by all tables of the connector; the connector closes it.
		/// </summary>
		public virtual void close()
		{
		}

		/// <summary>
		/// Before an insert: the foreign-key fields of a child row that the mapping left missing or
		/// blank are filled from the parent's key.
		/// </summary>
		internal virtual void checkPKFields(ITRecord rec, TablePrimaryKey parentKey)
		{
			if (!needFK || parentKey == null || indexManager == null || indexManager.getForeignIndex() == null)
				return;
			foreach (string fldName in indexManager.getForeignIndex().getIndexExpr().getFldNames())
			{
				ITField fld = rec.getField(fldName);
				if (fld == null)
					rec.addField(fldName, parentKey.getValFor(fldName), true);
				else if (fld.getValAsStr().Equals(""))
					fld.setValAsStr(parentKey.getValFor(fldName));
			}
		}

		/// <summary>
		/// INSERT of the record's dirty, non-virtual fields; identity columns are left to the
		/// database.
		/// </summary>
		protected string buildSqlInsert(ITRecord rec)
		{
			StringBuilder names = new StringBuilder();
			StringBuilder vals = new StringBuilder();
			foreach (ITField fld in rec)
			{
				string fldName = fld.getFieldSchema().getProgFieldName();
				if (!fld.isDirty() || fldName.StartsWith("vf_") || myConnector.isSQLIdenityType(myName, fldName))
					continue;
				if (names.Length > 0)
				{
					names.Append(", ");
					vals.Append(", ");
				}
				names.Append(myConnector.FormatFieldNameForSQL(fldName));
				myConnector.formatFieldForSQL(vals, fld, myTblNode.getTruncateFlds());
			}
			return "INSERT INTO " + myConnector.formatTableName(myName) + " (" + names + ") VALUES (" + vals + ")";
		}

		/// <summary>Sets the field, adding it when the record lacks it; it is written as changed.</summary>
		protected ITField chkFld(ITRecord rec, string fldName, object val)
		{
			ITField fld = rec.getField(fldName);
			if (fld == null)
				return rec.addField(fldName, val, true);
			fld.setVal(val);
			fld.setDirty(true);
			return fld;
		}

		protected void setFld(ITRecord rec, string fldName, object val)
		{
			chkFld(rec, fldName, val);
		}
	}
}
