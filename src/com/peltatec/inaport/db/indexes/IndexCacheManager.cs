/*
 * Caches table indexes by table name so that several table managers for the same table share one
 * index per distinct definition. makeTableIndexManager builds a TableIndexManager for a table
 * node. It attaches a foreign index and one or more AND groups of indexes chosen by the node's
 * match type. It also adds every field those indexes read to a per-table list in reqFields.
 * buildIndexes later reads those fields once per table and feeds the same rows to each cached
 * index. update, add and del pass row changes to every cached index of a table, so a table must go
 * through makeTableIndexManager before any of these use its name.
 */
using System;
using System.Collections;
using log4net;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.IPExtension;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.parser;
using com.peltatec.utils;
using com.peltatec.inaport.db.datadict;

namespace com.peltatec.inaport.db.indexes
{
	public class IndexCacheManager
	{
		private static ILog dlog = LogManager.GetLogger( "debug." + typeof(IndexCacheManager).FullName);

		/// <summary>
		/// Maps a table name to its IndexCacheObject; index definitions already built for that
		/// table are reused instead of being built again.
		/// </summary>
		private Hashtable cache;
		/// <summary>
		/// Maps a table name to the field names buildIndexes must read for it; names are kept once
		/// each, compared without regard to case.
		/// </summary>
		private Hashtable reqFields;
		/// <summary>
		/// Overwritten by each makeTableIndexManager call and read by addIndex, so a new index gets
		/// the database from the most recent call.
		/// </summary>
		private IPhysDB m_targPhysDb;
		private Parser parser;
		public IndexCacheManager()
		{
			cache = new Hashtable();
			reqFields = new Hashtable();
			parser = com.peltatec.inaport.parser.Parser.getParser();
		}

		public TableIndexManager makeTableIndexManager(IPTableNode tblNode, IPhysDB targPhysDb, IUpdateCallback caller)
		{
			if (dlog.IsDebugEnabled) {
				dlog.Debug("makeIndexManager: tableNode = " + tblNode.getTableName()
						+ "  tableOp = " + tblNode.getOp()	+ "   -------------------------------------------------------------------------");
			}
			m_targPhysDb = targPhysDb;
			TableIndexManager manager = new TableIndexManager(tblNode, this);
			string tblName = tblNode.getTableName();
			IndexCacheManager.IndexCacheObject cacheObj;
			// Only the first call for a table creates its entry, from that node's logical and
			// data-dictionary tables; later nodes for the same table reuse it.
			if((cacheObj = (IndexCacheObject)cache[tblName]) ==null){
				cacheObj = new IndexCacheObject(tblNode.getLogTable(),manager.getDDTable(), new Hashtable());
				cache.Add(tblName, cacheObj);
			}

			ArrayList fields;
			if((fields = (ArrayList)reqFields[tblName]) == null){
				fields = new ArrayList();
				reqFields.Add(tblName, fields);
			}
			IPTableIndexes ti = tblNode.getIndexSetup();
			int matchType = ti.getMatchType();
			if (dlog.IsDebugEnabled) {
				dlog.Debug("makeIndexManager: indexSetp: " + ti);
			}
			// Foreign matching with an FK map builds its own index for the manager and does not
			// cache it; without a map (or with one that has no target expression, as every node
			// has from IPTableIndexes' constructor) it is handled in the switch below.
			if(matchType == IPTableIndexes.MATCHTYPE_SQL){
				if(ti.getFKMap() != null && !ti.getFKMap().getTargExpr().Equals("")){
					string targExpr;
					if (manager.getDDTable() != null) {
						// The FK target expression is turned from logical to physical names only
						// when a data-dictionary table exists; otherwise it is used as written.
						targExpr = manager.getDDTable().logExprToPhys(ti.getFKMap().getTargExpr());
					}
					else {
						targExpr = ti.getFKMap().getTargExpr();
					}

					// This foreign index is given to the manager but never added to cacheObj, so
					// buildIndexes, update, add and del do not reach it.
					TableIndex newIndex = new TableIndex(ti.getPKExpr(),ti.getSql(), new IndexExpr(targExpr), manager, targPhysDb);
					manager.setForeignIndex(newIndex);
				}
			}
			else{ // std indices
				// For every match type except SQL, the primary-key expression's fields are added
				// to the fields read during buildIndexes.
				addFields(manager, fields, ti.getPKExpr());
				// processMap returns null when there is no FK map or its target is empty, so the
				// manager's foreign index can be set to null here.
				TableIndex newIndex = processMap(fields, ti.getFKMap(), cacheObj, manager);
				manager.setForeignIndex(newIndex);
				string childKeyExpr = ti.getChildKeyExpr();
				if (childKeyExpr != null && !childKeyExpr.Equals("")) {
					addFields(manager, fields, ti.getChildKeyExpr());
				}
			}

			switch(matchType){
				case IPTableIndexes.MATCHTYPE_SQL:{
					// SQL indexes without an FK target are cached under their SQL text, so two
					// nodes with identical SQL share one TableIndex.
					if(ti.getFKMap() == null || ti.getFKMap().getTargExpr().Equals("")){
						string key = ti.getSql();
						ITableIndex newIndex = (ITableIndex)cacheObj.indexes[key];
						if(newIndex == null){
							newIndex = new TableIndex(ti.getPKExpr(),ti.getSql(), null, manager, targPhysDb);
							cacheObj.indexes.Add(key, newIndex);
						}
						// addAndVec takes a list; here it holds a single index.
						ArrayList vector = new ArrayList();
						vector.Add(newIndex);
						manager.addAndVec(vector);
					}
					break;
				}
				case IPTableIndexes.MATCHTYPE_FUZZY:{
					IPIndexMap map = ti.getClusterMap();
					string targExpr = map != null ? map.getTargExpr() : null;
					// getTargExpr is called only when the map is present.
					if(map != null && targExpr != null && !targExpr.Equals("")){
						addFields(manager, fields, targExpr);
					}

					map = ti.getFuzzyMap();
					targExpr = map != null ? map.getTargExpr() : null;
					if(map != null && targExpr != null && !targExpr.Equals("")){
						addFields(manager, fields, targExpr);
					}

					// map is now the fuzzy map, and the key joins its source and target, e.g.
					// source "A" and target "B" give "AB".
					string key = map.getSrcExpr() + targExpr;
					ITableIndex newIndex = (ITableIndex)cacheObj.indexes[key];
					if(newIndex == null){
						newIndex = new TableIndexFuzzy(ti, manager, targPhysDb);
						cacheObj.indexes.Add(key, newIndex);
					}
					ArrayList vector = new ArrayList();
					vector.Add(newIndex);
					manager.addAndVec(vector);
					break;
				}
				case IPTableIndexes.MATCHTYPE_EXT:{
				// External-match indexes are cached by file name, so each file is loaded into one
				// shared index per table.
				string key = ti.getExtMatchFileName();
				ITableIndex index = (ITableIndex)cacheObj.indexes[key];
				if(index == null){
					index = new TableIndexXMLFile(ti.getExtMatchFileName(), manager);
					cacheObj.indexes.Add(key, index);
				}
				ArrayList vector = new ArrayList();
				vector.Add(index);
				manager.addAndVec(vector);
				break;
			}
			default:{ // user defined
					// Each outer element becomes one AND group; processMap may return null, and
					// that null is added to the group as it is.
					IEnumerator outerIterator = ti.getUserIndexes().GetEnumerator();
					while (outerIterator.MoveNext())
					{
						IPVector indexVec = (IPVector)outerIterator.Current;
						ArrayList vector = new ArrayList();

						IEnumerator iterator = indexVec.GetEnumerator();
						while (iterator.MoveNext())
						{
							IPIndexMap map = (IPIndexMap)iterator.Current;
							TableIndex newIndex = processMap(fields, map, cacheObj, manager);
							vector.Add(newIndex);
						}
						manager.addAndVec(vector);
					}
					break;
				}
			}
			return manager;
		}
		/// <summary>
		/// Adds the map's target fields to the required list and returns the shared index for the
		/// map, or null when the map or its target expression is missing or empty.
		/// </summary>
		private TableIndex processMap(ArrayList tblFields, IPIndexMap map, IndexCacheObject cacheObj, TableIndexManager manager)
		{
			if (dlog.IsDebugEnabled) {
				dlog.Debug("processMap:  map is " + ((map == null) ? "NULL" : map.getTargExpr()));
			}
			if(map != null && map.getTargExpr() != null && !map.getTargExpr().Equals("")){
				addFields(manager, tblFields, map.getTargExpr());
				return addIndex(cacheObj, map, manager);
			}
			return null;
		}
		private void addFields(TableIndexManager manager, ArrayList fields, string logExpr)
		{
			// Insert-only tables record no fields; buildIndexes skips tables whose list stays
			// empty.
			if (manager.getTableNode().getOp() == DBEnums.ROW_INSERT)
				return;
			string physExpr = "";
			Stack stack;
			try
			{
				if (manager.getDDTable() != null)
				{
					physExpr = manager.getDDTable().logExprToPhys(logExpr);
				}
				else
				{
					physExpr = logExpr;
				}
				// The expression is parsed in physical form, and a parse failure is rethrown with
				// the table name and both logical and physical expressions.
				stack = parser.parse(physExpr);
			}
			catch (ParseException)
			{
				throw new MVException(MVErrors.F_INDEXPARSEERROR, new String[]{manager.getTableNode().getTableName(),logExpr,physExpr});
			}
			// All tokens are popped, but only field tokens are kept; when names differ only in
			// case, the spelling seen first stays in the list.
			while(stack.Count != 0){
				object obj = stack.Pop();
				if(obj is RecFieldToken){
					string fieldName = ((RecFieldToken)obj).FieldName;
					bool inList = false;
					IEnumerator enumer = fields.GetEnumerator();
					while (enumer.MoveNext() && !inList)	{
						inList = ((string)enumer.Current).Equals(fieldName,StringComparison.OrdinalIgnoreCase);
					}
					if(!inList)	{
						fields.Add(fieldName);
					}
				}
			}
		}

		/// <summary>
		/// Caches by the untranslated source and target text; only the target is turned into
		/// physical names, and only when a new index is created.
		/// </summary>
		private TableIndex addIndex(IndexCacheObject cacheObj, IPIndexMap map, TableIndexManager manager)
		{
			string targExpr = map.getTargExpr();
			string key = map.getSrcExpr() + targExpr;
			TableIndex newIndex = (TableIndex)cacheObj.indexes[key];
			if(newIndex == null){
				IndexExpr correlatingExpr =  new IndexExpr(map.getSrcExpr());
				if (manager.getDDTable() != null) {
					targExpr = manager.getDDTable().logExprToPhys(targExpr);
				}
				IndexExpr indexExp = new IndexExpr(targExpr);
				newIndex = new TableIndex(correlatingExpr, indexExp, manager, m_targPhysDb);
				cacheObj.indexes.Add(key, newIndex);
			}
			return newIndex;
		}

		/// <summary>
		/// Asks the caller for status once per table, and a true result stops the remaining tables;
		/// a table's rows are read once and shared by all its cached indexes.
		/// </summary>
		public async System.Threading.Tasks.Task buildIndexes(IUpdateCallback caller)
		{
			if (dlog.IsDebugEnabled) {
				dlog.Debug("buildIndexes");
			}

			bool stopFlag = false;
			IEnumerator enumTbls = cache.Keys.GetEnumerator();
			while(enumTbls.MoveNext() && !stopFlag){

				string tblName = (string) enumTbls.Current;
				IndexCacheObject ici = (IndexCacheObject)cache[tblName];
				stopFlag = caller.updateStatus("Building indexes");
				if(!stopFlag){
					ArrayList fields = (ArrayList)reqFields[tblName];
					if (dlog.IsDebugEnabled) {
						string fldList = "";
						IEnumerator enumer = fields.GetEnumerator();
						while(enumer.MoveNext()){
							fldList = fldList + (string)enumer.Current + "  ";
						}
						dlog.Debug("buildIndexes: on table " + tblName + "  required fields: '" + fldList + "  '");
					}

					// A table with no required fields is neither read nor has its indexes built.
					if(fields.Count > 0){
						IPStrToInt mapNamesToIndex = new IPStrToInt();
						DDTable ddTable = ((IndexCacheObject)cache[tblName]).ddTable;
						caller.updateStatus("Building indexes: reading index fields for table " + tblName);

						// mapNamesToIndex is passed to the read and then to each buildIndex, so
						// indexes find field positions through the same map.
						ArrayList tableRec = await ici.logTable.getIndexFieldVals(ddTable, fields, mapNamesToIndex);
						IEnumerator enumInd = ((IndexCacheObject)cache[tblName]).indexes.Values.GetEnumerator();
						while(enumInd.MoveNext() && !stopFlag){
							ITableIndex index = (ITableIndex)enumInd.Current;
							// The index is built even when this status call returns true; the flag
							// ends the loop only before the next index.
							if(index is TableIndexXMLFile)
								stopFlag = caller.updateStatus("Building XML index on table " + tblName);
							else
								stopFlag = caller.updateStatus("Building indexes: " + index.getIndexExpr() + " on table " + tblName);
							index.buildIndex(tableRec, mapNamesToIndex, caller); 
						}
					}
					
				}
			}
		}

		/// <summary>
		/// Forwards the change to every cached index of the table; the table must already have a
		/// cache entry.
		/// </summary>
		public void update(string tblName, ITRecord rec, TablePrimaryKey oldRowPK, TablePrimaryKey newRowPK, TablePrimaryKey parentKey)
		{
			if (dlog.IsDebugEnabled) {
				dlog.Debug("update: tblname = " + tblName);
			}

			IEnumerator enumInd = ((IndexCacheObject)cache[tblName]).indexes.Values.GetEnumerator();
			while(enumInd.MoveNext()){
				((ITableIndex)enumInd.Current).updateRow(rec,oldRowPK, newRowPK, parentKey); 
			}
		}

		public void add(string tblName, ITRecord targRec, TablePrimaryKey newRowPK)
		{
			if (dlog.IsDebugEnabled) {
				dlog.Debug("add: tblName = " + tblName);
			}
			IEnumerator enumInd = ((IndexCacheObject)cache[tblName]).indexes.Values.GetEnumerator();
			while(enumInd.MoveNext()){
				((ITableIndex)enumInd.Current).addRow(targRec, newRowPK);
			}
		}
	
		public void del(string tblName, TablePrimaryKey delRowPK)
		{
			if (dlog.IsDebugEnabled) {
				dlog.Debug("del: tblname = " + tblName + "  delPK = " + delRowPK.getMatchVal());
			}
			IEnumerator enumInd = ((IndexCacheObject)cache[tblName]).indexes.Values.GetEnumerator();
			while(enumInd.MoveNext()){
				((ITableIndex)enumInd.Current).delRow(delRowPK);
			}
		}
		/// <summary>
		/// Holds one table's logical table, data-dictionary table and its indexes keyed by
		/// definition text.
		/// </summary>
		private class IndexCacheObject
		{
			public ITableLogical logTable;
			public DDTable ddTable;
			public Hashtable indexes;

			internal IndexCacheObject(ITableLogical logTable, DDTable ddTable, Hashtable indexes)
			{
				this.logTable = logTable;
				this.ddTable = ddTable;
				this.indexes = indexes;
			}
		}
	}
}
