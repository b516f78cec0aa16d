using System;
using System.Collections;
using System.Threading.Tasks;

using log4net;

using com.peltatec.utils;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.parser;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;

namespace com.peltatec.inaport.db
{
	/// <summary>
	/// Logical table of one profile table node. For each source record doOp maps it to a target
	/// record and inserts, updates, matches or deletes according to the node's operation, the
	/// matching going through the physical table's indexes. It keeps a cache of chosen values of
	/// the row it last wrote, which child tables read with getCacheVal.
	/// </summary>
	public class DBLogTable : ITableLogical
	{
		protected const string DEBUG_PREFIX = "debug.";
		private static ILog dlog = LogManager.GetLogger(DEBUG_PREFIX + typeof(DBLogTable).FullName);

		/// <summary>
		/// One cached value of the current row; null until the row is written or read.
		/// </summary>
		public class RowCacheEntry
		{
			private object m_val;

			public RowCacheEntry(object val)
			{
				m_val = val;
			}

			public object getVal()
			{
				return m_val;
			}

			public void setVal(object val)
			{
				m_val = val;
			}
		}

		protected IPTableNode myTblNode;
		protected ITablePhysical physTable;
		protected ConnectorBase conBase;
		protected DDTable myDDTable;
		protected ITRecordSchema myRecSchema;
		protected TablePrimaryKey m_currentPrimaryKey;
		/// <summary>Field name to RowCacheEntry; subclasses register the fields they cache.</summary>
		protected Hashtable m_currentRowCache;

		private MathEvaluator m_evaluator;

		public DBLogTable(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
		{
			myTblNode = tblNode;
			this.physTable = physTable;
			conBase = conn;
			myDDTable = tblNode.getDDTable();
			m_currentRowCache = new Hashtable();
		}

		// ---------------- ITableLogical ----------------

		public virtual IntToStr[] getTableOps()
		{
			return DBEnums.TABLEOPS;
		}

		public virtual IntToStr[] getErrOpts()
		{
			return DBEnums.ERROPTS;
		}

		public virtual int[][] getTableOpErrorDef()
		{
			return DBEnums.TABLEOP_ERRORDEF;
		}

		public virtual void init(IUpdateCallback caller)
		{
			physTable.initIndexes(caller);
		}

		public virtual DDTable getDDTable()
		{
			return myDDTable;
		}

		public virtual ITRecordSchema getRecordSchema()
		{
			if (myRecSchema == null)
				myRecSchema = physTable.getRecordSchema();
			return myRecSchema;
		}

		public virtual ITRecord newRecord()
		{
			return new ITRecord(getRecordSchema());
		}

		public virtual ITablePhysical getPhysTable()
		{
			return physTable;
		}

		public virtual Task<ArrayList> getIndexFieldVals(DDTable ddTable, ArrayList fieldNames, IPStrToInt mapNamesToIndex)
		{
			return physTable.getIndexFieldVals(ddTable, fieldNames, mapNamesToIndex);
		}

		public virtual void close()
		{
			physTable.close();
		}

		/// <summary>
		/// Copies each map pair's value into the target record: the value of the source
		/// expression, or else of the named source field. A blank value (empty, null or NULL_VALUE)
		/// is not copied when the pair says to skip blank sources. A processing instruction (ProcInst)
		/// is added to the target record's instructions. Copied fields are marked as mapped, with the pair's
		/// "skip if target not blank" option.
		/// </summary>
		public virtual ITRecord doMap(ITRecord srcRec, ITRecord targRec, IPMapVec map)
		{
			if (map == null)
				return targRec;
			IEnumerator pairs = map.enumMap();
			while (pairs.MoveNext())
			{
				IPMapPair pair = (IPMapPair)pairs.Current;
				object val;
				if (pair.getSrcExpr().Length > 0)
				{
					if (pair.SourceExprStack == null)
						pair.SourceExprStack = Parser.getParser().parse(pair.getSrcExpr());
					val = evaluate(pair.SourceExprStack, srcRec);
				}
				else
				{
					ITField inFld = srcRec.getField(pair.getInRecFldName());
					if (inFld == null)
						throw new MVException(MVErrors.MAP_BADINFLDSCHEMA, pair.getInRecFldName());
					val = inFld.getVal();
				}
				if (val is IProcInst)
				{
					// the instruction goes with the record; skipFld leaves the field, the others write their value
					IProcInst pi = (IProcInst)val;
					targRec.addInstruction(pi);
					if (pi.getName() == ProcInst.PI_RECSPLIT)
						IPRun_Profile.RecSplitAgain = true;
					if (pi.getName() == ProcInst.PI_SKIPFLD)
						continue;
					val = pi.getVal();
				}
				if (pair.getSkipSrcBlank() && (val == null || val.ToString().Length == 0 || "NULL_VALUE".Equals(val)))
					continue;
				if (targRec.getRecSchema().getFieldSchema(pair.getOutRecFldName()) == null)
					throw new MVException(MVErrors.MAP_BADOUTFLDSCHEMA, pair.getOutRecFldName());
				ITField outFld = chkFld(targRec, pair.getOutRecFldName(), val);
				outFld.FieldMapOptions.IsMapped = true;
				outFld.FieldMapOptions.SkipTargetNotBlank = pair.getSkipTargNotBlank();
			}
			return targRec;
		}

		/// <summary>
		/// Runs the node's operation for one source record and returns the keys of the rows it
		/// inserted, updated, matched or deleted; the child nodes run once under each of them.
		/// No match or several matches go by the node's error actions: "continue" gives no keys
		/// (or, for the create operations, an insert), any other action a DBNodeException.
		/// The node's match and write results and counters are set here.
		/// </summary>
		public virtual TablePrimaryKey[] doOp(ITRecord srcRec, TablePrimaryKey parentKey, TablePrimaryKey currentKey)
		{
			preOpPI(srcRec, parentKey, currentKey);
			PreOpExpr(srcRec);
			clearRowCache();
			myTblNode.MatchResult = DBEnums.MatchResult.Undefined;
			myTblNode.TableOpResult = DBEnums.TableOpResult.NotModified;
			myTblNode.ParentPK = parentKey;

			int op = myTblNode.getOp();
			TablePrimaryKey[] keys;
			switch (op)
			{
				case DBEnums.ROW_INSERT:
					keys = new TablePrimaryKey[] { doInsert(srcRec, parentKey) };
					break;

				case DBEnums.ROW_UPDATEALL:
				case DBEnums.ROW_MATCHALL:
				case DBEnums.ROW_DELALL:
					keys = doMatch(srcRec, parentKey, DBEnums.MATCHALL);
					if (keys != null && op != DBEnums.ROW_MATCHALL)
					{
						for (int i = 0; i < keys.Length; i++)
							keys[i] = op == DBEnums.ROW_DELALL ? doDelete(srcRec, keys[i], parentKey)
								: doUpdate(srcRec, keys[i], parentKey, myTblNode.getUpdateMap());
					}
					else if (keys != null)
						m_currentPrimaryKey = keys[keys.Length - 1];
					break;

				default:
					keys = doMatch(srcRec, parentKey, DBEnums.MATCHUNIQUE);
					if (keys == null)
					{
						if (myTblNode.MatchResult == DBEnums.MatchResult.NoMatch
							&& (op == DBEnums.ROW_INSERTNOTEXIST || op == DBEnums.ROW_UPDATECREATE || op == DBEnums.ROW_UPDATECREATEDUAL))
							keys = new TablePrimaryKey[] { doInsert(srcRec, parentKey) };
					}
					else if (op == DBEnums.ROW_UPDATE || op == DBEnums.ROW_UPDATECREATE)
						keys[0] = doUpdate(srcRec, keys[0], parentKey, myTblNode.getUpdateMap());
					else if (op == DBEnums.ROW_UPDATECREATEDUAL)
						keys[0] = doUpdate(srcRec, keys[0], parentKey, myTblNode.getInsertMap());
					else if (op == DBEnums.ROW_DEL)
						keys[0] = doDelete(srcRec, keys[0], parentKey);
					else
						m_currentPrimaryKey = keys[0];
					break;
			}
			myTblNode.CurrentPK = m_currentPrimaryKey;

			PostOpExpr(srcRec);
			postOpPI(srcRec, parentKey, m_currentPrimaryKey);
			return keys;
		}

		private TablePrimaryKey doInsert(ITRecord srcRec, TablePrimaryKey parentKey)
		{
			ITRecord targRec = doMap(srcRec, newRecord(), myTblNode.getInsertMap());
			takeUserPI(targRec);
			TablePrimaryKey key = insertRec(srcRec, targRec, parentKey);
			myTblNode.TableOpResult = DBEnums.TableOpResult.Inserted;
			myTblNode.incInserts();
			return key;
		}

		private TablePrimaryKey doUpdate(ITRecord srcRec, TablePrimaryKey recPK, TablePrimaryKey parentKey, IPMapVec map)
		{
			ITRecord targRec = doMap(srcRec, newRecord(), map);
			takeUserPI(targRec);
			TablePrimaryKey key = updateRec(srcRec, targRec, recPK, parentKey);
			myTblNode.TableOpResult = DBEnums.TableOpResult.Updated;
			myTblNode.incUpdates();
			return key;
		}

		/// <summary>
		/// The owner and user instructions of the record (slxSetOwner, slxSetAcntMgr; setACCPACUser,
		/// setCRMUserByName, setCRMUserById, which carry the Sage CRM user's id) set the node's owner
		/// or user for this record, which the SalesLogix and Sage CRM tables read as they write it; a
		/// record without them leaves the node with the configured ones.
		/// </summary>
		private void takeUserPI(ITRecord targRec)
		{
			myTblNode.setCurrentSLXOwnerId(null);
			myTblNode.setCurrentSLXUserId(null);
			myTblNode.setACCPACUserId(-1);
			IEnumerator pis = targRec.getInstructions();
			while (pis.MoveNext())
			{
				IProcInst pi = (IProcInst)pis.Current;
				if (pi.getName() == ProcInst.PI_SLXSETOWNER)
					myTblNode.setCurrentSLXOwnerId(Func.toStr(pi.getVal()));
				else if (pi.getName() == ProcInst.PI_SLXSETUSER)
					myTblNode.setCurrentSLXUserId(Func.toStr(pi.getVal()));
				else if (pi.getName() == ProcInst.PI_ACPSETUSER || pi.getName() == ProcInst.PI_ACPSETUSERID)
					myTblNode.setACCPACUserId(Convert.ToInt32(pi.getVal()));
			}
		}

		private TablePrimaryKey doDelete(ITRecord srcRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{
			TablePrimaryKey key = delRec(srcRec, newRecord(), recPK, parentKey);
			myTblNode.TableOpResult = DBEnums.TableOpResult.Deleted;
			myTblNode.incDeletes();
			return key;
		}

		/// <summary>
		/// The matching rows, or null when there is none, or several for a single-match operation,
		/// and the node's error action is to continue.
		/// </summary>
		private TablePrimaryKey[] doMatch(ITRecord srcRec, TablePrimaryKey parentKey, int matchType)
		{
			TablePrimaryKey[] matches = physTable.match(srcRec, parentKey, matchType);
			if (matches == null || matches.Length == 0)
			{
				myTblNode.MatchResult = DBEnums.MatchResult.NoMatch;
				myTblNode.incNoMatch();
				if (getErrAct(myTblNode.getErrAct_NoMatch(), DBEnums.TABLEOP_IND_NOMATCH) != DBEnums.ERRACT_CONTINUE)
					throw new DBNodeException(myTblNode, MVErrors.DBROW_NOMATCH, new object[] { myTblNode.getTableName() });
				return null;
			}
			if (matches.Length == 1)
			{
				myTblNode.MatchResult = DBEnums.MatchResult.SingleMatch;
				myTblNode.incSingleMatch();
				return matches;
			}
			myTblNode.MatchResult = DBEnums.MatchResult.MultipleMatch;
			myTblNode.incMultMatch();
			if (getErrAct(myTblNode.getErrAct_MultMatch(), DBEnums.TABLEOP_IND_MULTMATCH) != DBEnums.ERRACT_CONTINUE)
				throw new DBNodeException(myTblNode, MVErrors.DBROW_MULTMATCH, new object[] { myTblNode.getTableName() });
			return matchType == DBEnums.MATCHALL ? matches : null;
		}

		/// <summary>
		/// The node's error action, or when it has none (-1) the default for its operation.
		/// </summary>
		private int getErrAct(int nodeAct, int column)
		{
			if (nodeAct != -1)
				return nodeAct;
			int op = myTblNode.getOp();
			foreach (int[] row in getTableOpErrorDef())
			{
				if (row[DBEnums.TABLEOP_IND_OP] == op)
					return row[column];
			}
			return DBEnums.ERRACT_STOPROW;
		}

		public virtual TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey parentKey)
		{
			TablePrimaryKey key = physTable.insertRec(targRec, parentKey);
			m_currentPrimaryKey = key;
			updateRowCache(targRec);
			return key;
		}

		public virtual TablePrimaryKey updateRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{
			TablePrimaryKey key = physTable.updateRec(targRec, recPK, parentKey);
			m_currentPrimaryKey = key;
			updateRowCache(targRec);
			return key;
		}

		public virtual TablePrimaryKey delRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{
			return physTable.delRec(recPK);
		}

		// ---------------- field helpers ----------------

		/// <summary>
		/// Sets the field to the value, adding it when the record lacks it, and marks it to be
		/// written; a field that the map has already given a value is left as it is. Returns the field.
		/// </summary>
		public virtual ITField chkFld(ITRecord rec, string fldName, object fldVal)
		{
			ITField fld = rec.getField(fldName);
			if (fld == null)
				return rec.addField(fldName, fldVal, true);
			if (fld.FieldMapOptions.IsMapped)
				return fld;
			fld.setVal(fldVal);
			fld.setDirty(true);
			return fld;
		}

		protected void setFld(ITRecord rec, string fldName, object val)
		{
			chkFld(rec, fldName, val);
		}

		/// <summary>
		/// Copies a field of one record into another; nothing when the source lacks the field.
		/// </summary>
		protected void copyFld(ITRecord srcRec, string srcFld, ITRecord targRec, string targFld)
		{
			ITField fld = srcRec.getField(srcFld);
			if (fld != null)
				chkFld(targRec, targFld, fld.getVal());
		}

		/// <summary>
		/// As copyFld, but a missing or blank source gives defVal.
		/// </summary>
		protected void copyFld(ITRecord srcRec, string srcFld, ITRecord targRec, string targFld, object defVal)
		{
			ITField fld = srcRec.getField(srcFld);
			if (fld == null || fld.isNull() || fld.getValAsStr().Length == 0)
				chkFld(targRec, targFld, defVal);
			else
				chkFld(targRec, targFld, fld.getVal());
		}

		// ---------------- row cache ----------------

		/// <summary>
		/// The cached value of a field of the current row, null for a field not cached. A value not
		/// yet known is read from the row in the database.
		/// </summary>
		public string getCacheVal(string fldName)
		{
			RowCacheEntry entry = (RowCacheEntry)m_currentRowCache[fldName];
			if (entry == null)
				return null;
			if (entry.getVal() == null && m_currentPrimaryKey != null)
			{
				ITRecord row = physTable.readRec(m_currentPrimaryKey);
				if (row == null)
					throw new MVException(MVErrors.DB_FAILREADINGROWCACHE, m_currentPrimaryKey.getMatchVal(), myTblNode.getTableName());
				updateRowCache(row);
			}
			return entry.getVal() == null ? null : entry.getVal().ToString();
		}

		/// <summary>The cached value only, without reading the database.</summary>
		public string getCacheValNoQuery(string fldName)
		{
			RowCacheEntry entry = (RowCacheEntry)m_currentRowCache[fldName];
			if (entry == null || entry.getVal() == null)
				return null;
			return entry.getVal().ToString();
		}

		/// <summary>Takes the values of the cached fields that the record holds.</summary>
		protected void updateRowCache(ITRecord rec)
		{
			foreach (DictionaryEntry de in m_currentRowCache)
			{
				ITField fld = rec.getField((string)de.Key);
				if (fld != null)
					((RowCacheEntry)de.Value).setVal(fld.getValAsStr());
			}
		}

		protected void updateRowCache(string fldName, string val)
		{
			RowCacheEntry entry = (RowCacheEntry)m_currentRowCache[fldName];
			if (entry == null)
				m_currentRowCache[fldName] = new RowCacheEntry(val);
			else
				entry.setVal(val);
		}

		/// <summary>Forgets the current row, so nothing of the last record is read for the next.</summary>
		protected void clearRowCache()
		{
			foreach (RowCacheEntry entry in m_currentRowCache.Values)
				entry.setVal(null);
			m_currentPrimaryKey = null;
		}

		// ---------------- hooks around the operation ----------------

		/// <summary>
		/// Processing instructions before and after the operation. No instruction applies to every
		/// table: vendor tables act on theirs (ITRecord.getInstructions) in their own insert and
		/// update.
		/// </summary>
		protected virtual void preOpPI(ITRecord srcRec, TablePrimaryKey parentKey, TablePrimaryKey currentKey)
		{
		}

		protected virtual void postOpPI(ITRecord srcRec, TablePrimaryKey parentKey, TablePrimaryKey currentKey)
		{
		}

		/// <summary>The node's expressions to run before its operation.</summary>
		protected void PreOpExpr(ITRecord srcRec)
		{
			runExprs(myTblNode.PreExprVec, srcRec);
		}

		protected void PostOpExpr(ITRecord srcRec)
		{
			runExprs(myTblNode.PostExprVec, srcRec);
		}

		/// <summary>
		/// Each transform whose check expression is empty or true is evaluated against the source
		/// record; a transform with a target field stores the result there.
		/// </summary>
		private void runExprs(IPVector exprs, ITRecord srcRec)
		{
			if (exprs == null)
				return;
			foreach (IPFieldTransform t in exprs)
			{
				if (string.IsNullOrEmpty(t.getCalcExpr()))
					continue;
				if (!string.IsNullOrEmpty(t.getChkExpr()) && !Convert.ToBoolean(evaluate(t.getCheckStack(), srcRec)))
					continue;
				object val = evaluate(t.getExprStack(), srcRec);
				if (!string.IsNullOrEmpty(t.getTargFldName()))
					chkFld(srcRec, t.getTargFldName(), val);
			}
		}

		private object evaluate(Stack expr, ITRecord rec)
		{
			if (m_evaluator == null)
				m_evaluator = new MathEvaluator();
			return m_evaluator.evaluate(expr, rec);
		}
	}
}
