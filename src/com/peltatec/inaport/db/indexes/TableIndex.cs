using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using log4net;
using com.peltatec.inaport;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.parser;
using com.peltatec.utils;

namespace com.peltatec.inaport.db.indexes
{
	/**
	 * Description:  A single index over the rows of a table.
	 */

	public class TableIndex : ITableIndex
	{
		/// <summary>
		/// Maps index-expression values to the primary keys of a table's rows. Lookup-table indexes
		/// are held in memory. Adhoc indexes resolve each match from a field, an sdquery expression
		/// or a SQL query.
		/// </summary>
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(TableIndex).FullName);

		/// <summary>
		/// m_indexVals maps an index value to the TablePrimaryKey[] of every row with that value.
		/// m_rowPKVals maps a PK match value back to its index value, and delRow and updateRow use
		/// it to find a row's entry.
		/// </summary>
		private SortedList m_indexVals;
		private SortedList m_rowPKVals;						// allows quick-reverse ID Index. NOTE:  This uses memory
		protected IndexExpr m_srcExpr;
		protected IndexExpr m_targExpr;
		protected TableIndexManager m_manager;
		private int m_tableOp;
		private bool m_needIndex;
		private bool m_needRowPKVals;
		private IPhysDB m_physDB;
		// m_srcPhysDB is used when we do an update in a target connection but we are getting the
		// matching value from a source connection
		private IPhysDB m_srcPhysDB;
		private bool m_useSql;
		private string m_sql;
		private string m_pkField;

		private Parser m_parser;
		private MathEvaluator m_eval;
		private Stack m_parsedSDQuery;
		private bool m_haveSDQuery;
		
		private bool m_sqlIsFieldName;
		private string m_sqlFieldName;
		private string m_tableName;

		ArrayList m_sqlBits;
		ArrayList m_fieldNames;
		private bool m_useTargCon = true;
		
		// This constructor used for a lookup table
		public TableIndex(
			IndexExpr srcExpr, 
			IndexExpr targExpr,
			TableIndexManager indexManager,
			IPhysDB physDB
			)
		{
			m_tableName = indexManager.getTableNode().getTableName();

			if (dlog.IsDebugEnabled)
			{
				dlog.Debug("TableIndex: table = "+m_tableName + 
					" m_srcExpr = "+srcExpr.ToString()+
					"  m_targExpr = "+targExpr.ToString());
			
				dlog.Debug("TableIndex: managerID: "+indexManager.GetHashCode()+"  IndexID: "+this.GetHashCode());
			}
			
			m_useSql = false;
			m_sqlIsFieldName = false;
			
			m_srcExpr = srcExpr;
			m_targExpr = targExpr;
			m_manager = indexManager;
			m_tableOp = indexManager.getTableNode().getOp();
			
			
			m_useTargCon = indexManager.getTableNode().getIndexSetup().UseTargCon;
				
			m_physDB = physDB;
			// m_srcPhysDB is set only when the setup says not to use the target connection.
			// Otherwise it stays null and every query goes to physDB.
			if (!m_useTargCon)
			{
				m_srcPhysDB = Globals.SourcePhysDB;
			}

			// Insert-only tables never build an index, so buildIndex, addRow, delRow and updateRow
			// return at once.
			m_needIndex = m_tableOp != DBEnums.ROW_INSERT;
			// When false, the reverse map is never created, and buildIndex and addRow do not fill
			// it.
			m_needRowPKVals = (m_tableOp != 50 && m_tableOp != 70 && m_tableOp != 80 && m_tableOp != 110 && m_tableOp != 120);
																// 50 = REF_SELECT
																// 70 = REL_ADD_REAL
																// 80 = REL_ADD_INTER
																// 110 = NONREF_SEL_ARRAY
																// 120 = NONREF_SEL_DYNAMIC
			
			dlog.Debug("            needIndex = "+m_needIndex+"  needRowPKVals = "+m_needRowPKVals);
		}

		// This constructor used for an "adhoc" table
		// NOTE:  Since WE are giving the sql, we must only use the target connection
		public TableIndex(
			
			string pkExpr,		// Row value - Match Key Expression
			string sql,			// SQL query with row-specific elements
			IndexExpr fkExpr,	// Adhoc - Foreign key expression
			TableIndexManager indexManager,
			IPhysDB physDB
			)
		{
			m_tableName = indexManager.getTableNode().getTableName();

			if (dlog.IsDebugEnabled)
			{
				dlog.Debug("TableIndex: IndexID: "+this.GetHashCode()+" :  table = "+m_tableName + "   sql expr: "+sql);
			}
			
			m_useSql = true;
			m_sqlIsFieldName = false;
			m_sql = sql;
			
			m_srcExpr = null;
			m_targExpr = fkExpr;
			m_manager = indexManager;
			m_tableOp = indexManager.getTableNode().getOp();
			
			m_useTargCon = indexManager.getTableNode().getIndexSetup().UseTargCon;
							
			m_physDB = physDB;
			if (!m_useTargCon)
			{
				m_srcPhysDB = Globals.SourcePhysDB;
			}
			
			// NOTE:  On the next line:
			// the convention is, the pkExpr should look like:  "#rlk" , we want the field name, rlk
			if (pkExpr.StartsWith("#"))
			{
				pkExpr = pkExpr.Substring(1);
			}
			
			m_pkField = pkExpr;
			// An adhoc index holds nothing in memory, and every match call resolves keys afresh.
			m_needIndex = false;
			m_needRowPKVals = false;


			// if m_sql starts with # then it is a just a field name
			if (!m_useTargCon && m_sql.StartsWith("#"))
			{
				if (dlog.IsDebugEnabled)
				{
					dlog.Debug("TableIndex: Source SQL match field: "+m_sql);
				}
				
				m_sqlIsFieldName = true;
				m_sql = m_sql.Trim();
				if (m_sql.StartsWith("#["))
				{
					// it is a bracket enclosed signal field:  ex: #[header.client_id]
					m_sqlFieldName = m_sql.Substring(2,m_sql.Length-1-2);
				}
				else
				{
					// it is a simple signal field:  ex: #header.client_id
					m_sqlFieldName = m_sql.Substring(1);
				}
			}
			else if (m_sql.StartsWith("sdquery",StringComparison.InvariantCultureIgnoreCase))
			{
				// parse the sdquery table index
				m_parser = Parser.getParser();
				m_eval = new MathEvaluator();
			
				// Parse each xform exp that needs it, rather than each time we execute it
				m_parsedSDQuery = m_parser.parse(m_sql);
				m_haveSDQuery = true;
			}
			else
			{
				// otherwise we have some combination of sql stuff and one
				// or more #fieldname values, so it is a "mixed" sql string
				m_sqlBits=new ArrayList();
				m_fieldNames=new ArrayList();
			
				// Each match is either a literal SQL run, in which "##" stands for "#", or one
				// field reference, "#word" or "#[...]". Example: "where a = #code and b = '##1'"
				// yields the bits "where a = " and " and b = '#1'" and the field "code".
				Regex sqlPat = new Regex(@"([^#]+(##)?)+|((#\w+)|(#\[[^\]]+\]))",
					RegexOptions.IgnoreCase);
				string sqlBit;
			
				Match m = sqlPat.Match(sql);
				while (m.Success)
				{
					CaptureCollection cc = m.Captures;
					for (int i = 0; i < cc.Count; i++)
					{
						sqlBit = cc[i].Value;
						if (sqlBit.StartsWith("#["))
						{
							// it is a bracket enclosed signal field:  ex: #[header.client_id]
							m_fieldNames.Add(sqlBit.Substring(2,sqlBit.Length-1-2));
						}
						else if (sqlBit.StartsWith("#"))
						{
							// it is a signal field:  ex: #table_id
							m_fieldNames.Add(sqlBit.Substring(1));
						}	
						else
						{
							if (sqlBit.IndexOf("##") != -1)
							{
								sqlBit = sqlBit.Replace("##","#");
							}
							// Literal bits and field names are kept in separate lists, and match
							// joins bit i with field i.
							m_sqlBits.Add(sqlBit);
						}
					}
				
					m=m.NextMatch();
				}
			}
		}

	    /** 
	     * Accessor method to obtain the IndexExpr of this index.
	     * The method will return the IndexExpr for the target table record.
		 */
	    public IndexExpr getIndexExpr()
	    {
		    return m_targExpr;
	    }

		/**
		 * Method to build the index.
		 * @param fldVals Data values associated with the current table.
		 * @param mapNamesToIndex Mapping of field names to indices in the fldVals.
		 * @returns nothing
		 */
	    public void buildIndex(ArrayList fldVals, IPStrToInt mapNamesToIndex, IUpdateCallback caller)
	    {
			string matchVal;
			string[] flds;
			TablePrimaryKey newRowPK;
			TablePrimaryKey[] pkAry;
			TablePrimaryKey[] addAry;

			int last = fldVals.Count;
			
			if (dlog.IsDebugEnabled)
			{
				dlog.Debug("buildIndex: IndexID: "+this.GetHashCode()+" :  table = "+m_tableName + "  m_needIndex = "+m_needIndex.ToString()+ 
					"   fldVals size = "+last);
			}
			
			if (!m_needIndex)
			{
				return;
			}

			// This is an index of expression values to multiple primary key values.
			if (dlog.IsDebugEnabled)
			{
				dlog.Debug("buildIndex:   m_targExpr = "+m_targExpr.ToString());
			}
			
			// A new list replaces any earlier contents, so this is a full rebuild.
			m_indexVals = new SortedList(last);

			if (m_needRowPKVals)
			{
				m_rowPKVals = new SortedList(last);
			}
			
			bool abort = false;
			
			for(int i = 0; i < last && !abort; i++)
			{
				flds = (string[])fldVals[i];

				if (flds == null)
				{
					// A null row stops the whole build.
					throw new MVException(MVErrors.INDEX_RECISNULL);
				}

				newRowPK = m_manager.getPrimaryKey(flds,mapNamesToIndex);
				matchVal = m_targExpr.doIndexExpr(flds,mapNamesToIndex);
				pkAry = (TablePrimaryKey[])m_indexVals[matchVal];

				// populate
				if(pkAry != null)
				{
					// Arrays are copied and grown by one, so every row added under a shared value
					// copies that value's whole key array.
					addAry = new TablePrimaryKey[pkAry.Length+1];

					for(int j = 0; j < pkAry.Length; j++)
					{
						addAry[j] = pkAry[j];
					}

					addAry[pkAry.Length] = newRowPK;
					m_indexVals[matchVal] = addAry;
				}
				else
				{
					pkAry = new TablePrimaryKey[1];
					pkAry[0] = newRowPK;
					m_indexVals.Add(matchVal,pkAry);
				}

				if (m_needRowPKVals)
				{
					try
					{
						// SortedList.Add rejects an existing key, so a second row with the same
						// primary key is reported as INDEX_DUPPRIMKEY.
						m_rowPKVals.Add(newRowPK.getMatchVal(),matchVal);
					}
					catch(ArgumentException)
					{
						int errCd = MVErrors.INDEX_DUPPRIMKEY;
						object[] msgArgs = {m_manager.getTableNode().getTableName(),newRowPK.getMatchVal()};
						throw new MVException(errCd,msgArgs);
					}
				}
				
				// every 1000 records:  update the GUI
				if (i % 1000 == 0)
				{
					// Runs at rows 0, 1000, 2000 and so on. A true return stops the build, leaving
					// only the rows added so far.
					abort = caller.updateStatus("Adding Index values to Index " + m_targExpr.getExpr().ToString() + "  " + i);
				}
			}
	    }
	
		/**
		 * Method looks for all matching primary keys.
		 * @param inputRec The expression constructed from the input values.
		 * @returns All matching TablePrimaryKey objects.
		 */
	    public ArrayList match(ITRecord inputRec)
		{
			dlog.Debug("match(rec) IndexID: "+this.GetHashCode()+" : managerID: "+m_manager.GetHashCode()+"  indexID: "+this.GetHashCode());
			
			// Returns null, not an empty list, when nothing matches.
			ArrayList rtnAry;
			
			if (!m_useSql)
			{
				if (dlog.IsDebugEnabled)
				{
					if (m_srcExpr == null)
					{
						dlog.Debug("m_srcExpr is NULL");
					}
					else if (m_indexVals == null)
					{
						dlog.Debug("m_indexVals is NULL");
					}
				}
				
				string matchVal = m_srcExpr.doIndexExpr(inputRec);

				// Valid only after buildIndex has created m_indexVals.
				TablePrimaryKey[] tpkAry = (TablePrimaryKey[])m_indexVals[matchVal];

				if (dlog.IsDebugEnabled)
				{
					dlog.Debug("match(rec) IndexID: "+this.GetHashCode()+" : table = "+m_tableName + "  matchVal = :"+matchVal+":  found "+ (tpkAry == null ? "0" : tpkAry.Length.ToString()) + " matches");
				}

				if (tpkAry == null)
				{	
				  	rtnAry = null;
				}
				else
				{
				  	rtnAry = new ArrayList(tpkAry.Length);

					for(int i = 0; i < tpkAry.Length; i++)
					{
						rtnAry.Add(tpkAry[i]);
					}
				}
			}
			else if (m_sqlIsFieldName)
			{
				// Just take the given signal field value
				string val = inputRec.getFieldValAsStr(m_sqlFieldName);
				
				// An empty value or the "NULL_VALUE" marker means no match. Otherwise the field
				// value is taken as the key, without a lookup.
				if (string.IsNullOrEmpty(val) || val.Equals("NULL_VALUE"))
				{
					rtnAry = null;
				}
				else
				{
					rtnAry = new ArrayList(1);
				
					TablePrimaryKey tPK = new TablePrimaryKey(m_manager,val);

					rtnAry.Add(tPK);
				}
			}
			else if (m_haveSDQuery)
			{
				string val = (string)m_eval.evaluate(m_parsedSDQuery,inputRec);

				if (string.IsNullOrEmpty(val) || val.Equals("NULL_VALUE"))
				{
					rtnAry = null;
				}
				else
				{
					rtnAry = new ArrayList();
					TablePrimaryKey tPK = new TablePrimaryKey(m_manager,val);
	
					rtnAry.Add(tPK);
				}
			}
			else
			{
				// Finally we have some combination of sql stuff and one
				// or more #fieldname values, so it is a "mixed" sql string
				StringBuilder sb = new StringBuilder();
				// Bit i is followed by the value of field i, and bits after the last field are
				// appended alone. Empty values become the SQL literal NULL before quoting.
				for (int i = 0; i < m_sqlBits.Count; i++)
				{
					sb.Append((string)m_sqlBits[i]);
					if (i < m_fieldNames.Count)
					{
						string srcFieldName = (string)m_fieldNames[i];

						string fVal = inputRec.getFieldValAsStr(srcFieldName);

						if (string.IsNullOrEmpty(fVal) || fVal.Equals("NULL_VALUE"))
						{
							fVal = "NULL";
						}

						sb.Append(Utils.chkQuotes(fVal));
					}
				}

				string sqlExpr = sb.ToString();

				if (dlog.IsDebugEnabled)
				{
					dlog.Debug("match(rec) IndexID: "+this.GetHashCode()+" :  UseTargCon: "+m_useTargCon.ToString()+"  table = "+m_tableName+"  using sql: "+sqlExpr);
				}
				
				string[][] lkupCols;

				if (m_useTargCon)
				{
					lkupCols = m_physDB.query(sqlExpr);
				}
				else
				{
					lkupCols = m_srcPhysDB.query(sqlExpr);
				}
				
				// A single row whose first column is "NULL_VALUE" counts as no match.
				if (lkupCols == null || lkupCols.Length == 0 || (lkupCols.Length == 1 && lkupCols[0][0].Equals("NULL_VALUE")))
				{	
				  	rtnAry = null;
				}
				else
				{
					rtnAry = new ArrayList(lkupCols.Length);
				
					// Only deal with single column queries
					for (int i = 0; i < lkupCols.Length; i++)
					{
						TablePrimaryKey tPK = new TablePrimaryKey(m_manager,lkupCols[i]);

						rtnAry.Add(tPK);
					}
				}
			}
			return rtnAry;
		}

		/// 
		/// <summary> 
		/// Method looks for all matching primary keys.
		/// </summary>
		/// <param name="parentKey">Primary key of parent table.
		/// </param>
		/// <param name="inputRec">The source record.
		/// </param>
		/// <returns> All matching TablePrimaryKey objects.
		/// </returns>
	    public ArrayList match(TablePrimaryKey parentKey, ITRecord inputRec)
		{
			ArrayList rtnAry;
			
			// The parent's child-key value is preferred, and its match value is used only when
			// that is null.
			string matchVal = parentKey.getChildKeyVal();
			
			if (matchVal == null)
			{
				matchVal = parentKey.getMatchVal();
			}
			
			if (!m_useSql)
			{			
				TablePrimaryKey[] tpkAry;

				// already built into a sorted list
				tpkAry = (TablePrimaryKey[])m_indexVals[matchVal];
				
				if (dlog.IsDebugEnabled)
				{
					dlog.Debug("match(parentKey) IndexID: "+this.GetHashCode()+" :  table = " + m_tableName + "  matchVal = ::"+matchVal+"::  found " + (tpkAry == null ? "0" : tpkAry.Length.ToString()+ " matches"));
				}

				if (tpkAry == null)
				{	
				  	rtnAry = null;
				}
				else
				{
					rtnAry = new ArrayList(tpkAry.Length);

					for(int i = 0; i < tpkAry.Length; i++)
					{
						rtnAry.Add(tpkAry[i]);
					}
				}
			}
			else if (m_haveSDQuery)
			{
				// The constructor sets at most one of the sdquery and field-name flags, so testing
				// them in a different order than match(ITRecord) changes nothing.
				string val = (string)m_eval.evaluate(m_parsedSDQuery,inputRec);

				if (string.IsNullOrEmpty(val) || val.Equals("NULL_VALUE"))
				{
					rtnAry = null;
				}
				else
				{
					rtnAry = new ArrayList();
					TablePrimaryKey tPK = new TablePrimaryKey(m_manager,val);

					rtnAry.Add(tPK);
				}
			}
			else if (m_sqlIsFieldName)
			{
				string val = inputRec.getFieldValAsStr(m_sqlFieldName);

				if (dlog.IsDebugEnabled)
				{
					dlog.Debug("TableIndex.match(parentKey) SQL src field: "+m_sqlFieldName+"   val: "+val);
				}
				
				if (string.IsNullOrEmpty(val) || val.Equals("NULL_VALUE"))
				{
					if (dlog.IsDebugEnabled)
					{
						dlog.Debug("TableIndex.match(parentKey) SQL src field: match NULL");
					}
					
					rtnAry = null;
				}
				else
				{
					rtnAry = new ArrayList(1);

					TablePrimaryKey tPK = new TablePrimaryKey(m_manager,val);

					rtnAry.Add(tPK);

					if (dlog.IsDebugEnabled)
					{
						dlog.Debug("TableIndex.match(parentKey) SQL src field: Matched");
					}
				}
			}
			else
			{
				// Finally we have some combination of sql stuff and one
				// or more #fieldname values, so it is a "mixed" sql string
				StringBuilder sb = new StringBuilder("");
				for (int i = 0; i < m_sqlBits.Count; i++)
				{
					sb.Append((string)m_sqlBits[i]);
					if (i < m_fieldNames.Count)
					{
						string srcFieldName = (string)m_fieldNames[i];
						
						// "#PARENTKEY" in the SQL takes the parent's key instead of a record
						// field. Unlike match(ITRecord), empty field values are quoted unchanged
						// rather than turned into NULL.
						if (srcFieldName.Equals("PARENTKEY"))
						{
							sb.Append(Utils.chkQuotes(matchVal));
						}
						else
						{
							sb.Append(Utils.chkQuotes(inputRec.getFieldValAsStr(srcFieldName)));
						}
					}
				}

				string sqlExpr = sb.ToString();
				
				if (dlog.IsDebugEnabled)
				{
					dlog.Debug("match(parentKey) IndexID: "+this.GetHashCode()+" :  UseTargCon: "+m_useTargCon.ToString()+"  table = "+m_tableName+"   using sql: "+sqlExpr);
				}

				string[][] lkupCols;
				
				if (m_useTargCon)
				{
					lkupCols = m_physDB.query(sqlExpr);
				}
				else
				{
					lkupCols = m_srcPhysDB.query(sqlExpr);
				}
				
				if (lkupCols == null || lkupCols.Length == 0 || (lkupCols.Length == 1 && lkupCols[0][0].Equals("NULL_VALUE")))
				{	
				  	rtnAry = null;
				}
				else
				{
					rtnAry = new ArrayList(lkupCols.Length);
				
					// Only deal with single column queries
					for (int i = 0; i < lkupCols.Length; i++)
					{
						TablePrimaryKey tPK = new TablePrimaryKey(m_manager,lkupCols[i]);
						rtnAry.Add(tPK);
					}
				}
			}
				
			return rtnAry;
		}

		/// 
		/// <summary> add a new row(TablePrimaryKey) to TargetIndex</summary>
		/// <param name="rec">
		/// the record that we need to create the index.
		/// </param>
		/// <param name="newRowPK">
		/// 
		/// </param>
		public void addRow(ITRecord rec, TablePrimaryKey newRowPK)
		{
			if (!m_needIndex) 
			{
				return ;
			}

			string indexVal = m_targExpr.doIndexExpr(rec);

			TablePrimaryKey [] pkAry;

			pkAry = (TablePrimaryKey[])m_indexVals[indexVal];

			// populate
			if(pkAry != null)
			{
				TablePrimaryKey [] addAry = new TablePrimaryKey[pkAry.Length+1];

				for(int i = 0; i < pkAry.Length; i++)
					addAry[i] = pkAry[i];
				addAry[pkAry.Length] = newRowPK;
				m_indexVals[indexVal]= addAry;
			}
			else
			{
				pkAry = new TablePrimaryKey[1];
				pkAry[0] = newRowPK;
				m_indexVals.Add(indexVal,pkAry);
			}
			
			if (dlog.IsDebugEnabled)
			{
				dlog.Debug("addRow( "+m_tableName+" ) IndexID: "+this.GetHashCode()+" : indexVal = "+indexVal+"   newRowPK = "+newRowPK.getMatchVal());
			}
			
			if (m_needRowPKVals)
			{
				// Add throws ArgumentException if this primary key is already in the reverse map.
				m_rowPKVals.Add(newRowPK.getMatchVal(),indexVal);
			}
		}

		/// 
		/// <summary> remove row (TablePrimaryKey) from targetIndex</summary>
		/// <param name="delRowPK">
		/// 
		/// </param>
		public void delRow(TablePrimaryKey delRowPK)
		{
			if (dlog.IsDebugEnabled)
			{
				dlog.Debug("delRow( "+m_tableName+" ) IndexID: "+this.GetHashCode()+" : pk = "+delRowPK.ToString());
			}
			
			if (!m_needIndex) 
			{
				return ;
			}
			
			string indexVal;
			
			string pkVal = delRowPK.getMatchVal();
			// The reverse map gives the row's current value. The key array shrinks by one, and a
			// value left with no rows is removed.
			indexVal = (string)m_rowPKVals[pkVal];

			TablePrimaryKey[] pkAry;
			pkAry = (TablePrimaryKey[])m_indexVals[indexVal];

			// populate
			if(pkAry != null)
			{
				if(pkAry.Length == 1)
				{
					m_indexVals.Remove(indexVal);
				}
				else
				{
					TablePrimaryKey [] addAry = new TablePrimaryKey[pkAry.Length - 1];

					int j=0;
					for(int i = 0; i < pkAry.Length; i++)
					{
						// Relies on TablePrimaryKey.Equals to pick out the row.
						if (! pkAry[i].Equals(delRowPK))
							addAry[j++] = pkAry[i];
					}
					m_indexVals[indexVal] = addAry;
				}
			}
			m_rowPKVals.Remove(pkVal);
		}

		/// 
		/// <summary> update row (TablePrimaryKey) in TargetIndex</summary>
		/// <param name="rec">
		/// the record that contains the updated fields
		/// </param>
		/// <param name="oldRowPK">
		/// old RowPK
		/// </param>
		/// <param name="newRowPK">
		/// new index value from RD
		/// </param>
		public void updateRow(ITRecord rec, TablePrimaryKey oldRowPK, TablePrimaryKey newRowPK, TablePrimaryKey parentKey)
		{
			if (dlog.IsDebugEnabled)
			{
				dlog.Debug("updateRow( "+m_tableName+" )  IndexID: "+this.GetHashCode()+" :  m_needIndex = "+m_needIndex+ "  m_useSql = "+m_useSql + "  oldRowPK = "+oldRowPK.getMatchVal()+"   newRowPK = "+newRowPK.getMatchVal());
			}
			
			if (!m_needIndex) 
			{
				return ;
			}

			if(m_useSql)
			{
				// we don't need to update the index.  When this happens, the
				// SQL is probably load_similar or load_assoc or something
				return;
			}

			// Must determine if a dirty field is in the index expression.  If a dirty field
			// is not contained in the expression, there is no need to reindex all of the table
			bool isIndexDirty = false;
			// The index "things" that we need to check over, per record
			System.Collections.IEnumerator itIdxItms = m_targExpr.getFldNames().GetEnumerator();
			string idxFieldName;
			ITField rndFld;
			// Only fields named in the target expression count, and fields absent from rec are
			// ignored.
			while (itIdxItms.MoveNext())
			{
				idxFieldName = (string) itIdxItms.Current;
				// Get the individual ITField from the source record 
				rndFld = rec.getField(idxFieldName);

				if (rndFld != null)
				// If there was a change in the index based on a value in the source record, we need to reindex
					if (rndFld.isDirty())
					isIndexDirty = true;
			}
			
			// A changed key alone still moves the row to its new key.
			bool keyChanged = !oldRowPK.getMatchVal().Equals(newRowPK.getMatchVal());
			if (!isIndexDirty && !keyChanged)
			{
				if (dlog.IsDebugEnabled) 
					dlog.Debug("updateRow: index not modified");

				return ;
			}

			// A dirty indexed field together with a changed key is refused.
			if (isIndexDirty && keyChanged)
			{	
				int errCd = MVErrors.INDEX_UPDATE_NEWPK_DIFF_OLDPK;
				
				// Throw exception:  implemented for the sake of future work if the two
				// matching primary keys ever get out of sync
				object[] msgArgs = {m_tableName,newRowPK.getMatchVal(),oldRowPK.getMatchVal()};
				throw new MVException(errCd,msgArgs);
			}

			string oldVal, newVal;

			// We're going to remove the old value at the old index and then update the 
			// intern value associated with that row's open column
			oldVal = (string) m_rowPKVals[oldRowPK.getMatchVal()];
			// When only the key changed, the value stays the same and the entry is re-keyed under
			// it.
			newVal = isIndexDirty ? m_targExpr.doIndexExpr(rec) : oldVal;

			if (oldVal.Equals(newVal) && !keyChanged)
			{
				if (dlog.IsDebugEnabled)
				{
					dlog.Debug("updateRow: index not modified");
				}
				
				return;
			}

			// Remove old index
			TablePrimaryKey[] pkAry;
			// Removal comes before insertion, so when oldVal equals newVal the old key leaves the
			// array before newRowPK is appended.
			pkAry = (TablePrimaryKey[])m_indexVals[oldVal];

			// populate
			if(pkAry != null)
			{
				if(pkAry.Length == 1)
				{
					m_indexVals.Remove(oldVal);
				}
				else
				{
					TablePrimaryKey [] addAry = new TablePrimaryKey[pkAry.Length - 1];

					int j=0;
					for(int i = 0; i < pkAry.Length; i++)
					{
						if (! pkAry[i].Equals(oldRowPK))
							addAry[j++] = pkAry[i];
					}
					m_indexVals[oldVal] = addAry;
				}
			}

			// Insert new index
			pkAry = (TablePrimaryKey[])m_indexVals[newVal];

			// populate
			if(pkAry != null)
			{
				TablePrimaryKey [] addAry = new TablePrimaryKey[pkAry.Length + 1];

				for(int i = 0; i < pkAry.Length; i++)
					addAry[i] = pkAry[i];
				addAry[pkAry.Length] = newRowPK;
				m_indexVals[newVal] = addAry;
			}
			else
			{
				pkAry = new TablePrimaryKey[1];
				pkAry[0] = newRowPK;
				m_indexVals.Add(newVal,pkAry);
			}

			// Removing before setting keeps a changed key from leaving a stale reverse entry.
			m_rowPKVals.Remove(oldRowPK.getMatchVal());
			m_rowPKVals[newRowPK.getMatchVal()] = newVal;
		}

		/// 
		/// <summary> toString method</summary>
		public override String ToString()
		{
			StringBuilder ans = new StringBuilder("TableIndex: table = "+m_tableName+" m_srcExpr = "+m_srcExpr.ToString()+"  m_targExpr = "+m_targExpr.ToString());
			if (m_indexVals != null)
			{
				IDictionaryEnumerator et = m_indexVals.GetEnumerator();
				while (et.MoveNext())
				{
					TablePrimaryKey[] pkAry = (TablePrimaryKey[])et.Value;
					ans.Append("\n\t\tval: ");
					ans.Append(et.Key);
					ans.Append("\t\tpks: ");
					// Lists at most 500 keys per value to bound the output size.
					for (int i = 0; i < pkAry.Length && i < 500; i++)
					{
						TablePrimaryKey tpkey = pkAry[i];
						ans.Append(tpkey.ToString());
						if (i < pkAry.Length-1)
							ans.Append(", ");
					}
				}
			}
			ans.Append("\n\t\tReverseIndex: --------------------");
			if (m_rowPKVals != null)
			{
				IDictionaryEnumerator et = m_rowPKVals.GetEnumerator();
				while (et.MoveNext())
				{
					ans.Append("\n\t\tkey: ");
					ans.Append(et.Key);
					ans.Append("\t\tval: ");
					ans.Append(et.Value);
				}
			}
			return ans.ToString();
		}
	}
}
