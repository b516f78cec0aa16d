using System;
using System.Collections;

using log4net;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;

namespace com.peltatec.inaport.db.indexes
{
#pragma warning disable IDE1006 // Naming Styles
    public class TableIndexFuzzy : ITableIndex
#pragma warning restore IDE1006 // Naming Styles
    {
		/// <summary>
		/// The logger name is prefixed with "debug." so this class's trace output can be switched
		/// on separately from its other logging.
		/// </summary>
		private static readonly ILog dlog = LogManager.GetLogger(string.Concat("debug.", typeof(TableIndexFuzzy).FullName));

		/// <summary>
		/// These three codes are the allowed values of m_userReview. match() compares against them
		/// to decide whether the review dialog is shown.
		/// </summary>
		public const int USERREVIEW_NONE = 10;
        public const int USERREVIEW_PROB = 20;
        public const int USERREVIEW_ALL = 30;

        private IFuzzyCompare m_fuzzy;
        private SortedList m_clusterVals;
        private SortedList m_reverseIndex;

        protected IndexExpr m_clusterSrcExpr;
        protected IndexExpr m_clusterTargExpr;
        protected IndexExpr m_fuzzySrcExpr;
        protected IndexExpr m_fuzzyTargExpr;
        protected double m_lower;
        protected double m_upper;
        protected int m_userReview;
        protected com.peltatec.inaport.ui.FuzzyReview m_reviewer;
        protected bool m_inUI;	// set by buildIndex: the run's caller is a window (the run dialog), so matches may be reviewed
        protected TableIndexManager m_manager;

        public static readonly IntToStr[] UserReviewActions =
        {
            new IntToStr(USERREVIEW_NONE, "No review - only accept good matches"),
            new IntToStr(USERREVIEW_PROB, "Review POSSIBLE matches, accept GOOD matches"),
            new IntToStr(USERREVIEW_ALL, "Review GOOD and POSSIBLE matches"),
        };
        private int m_tableOp;
        private bool m_needIndex;
        private bool m_needReverseIndex;
        private IPhysDB m_physDB;
        private string m_tableName;



        /// <summary>
        /// Reads the cluster and fuzzy expressions, thresholds and review mode from the index
        /// definition. It also decides whether the forward index and the reverse index must be kept
        /// for this table.
        /// </summary>
        public  TableIndexFuzzy( com.peltatec.inaport.profile.IPTableIndexes indexDef,  TableIndexManager indexManager,  IPhysDB physDB)
        {
            if (dlog.IsDebugEnabled) dlog.Debug("TableIndexFuzzy: table = " + indexManager.getTableNode().getTableName());

            m_tableName = indexManager.getTableNode().getTableName();
            m_fuzzy = new JaroWinkler();
            if (indexDef.getClusterMap() != null && !string.IsNullOrEmpty(indexDef.getClusterMap().getSrcExpr()))
            {
                m_clusterSrcExpr = new IndexExpr(indexDef.getClusterMap().getSrcExpr());
            }
            else
            {
                // With no cluster mapping, a quoted literal is used instead, so every row falls
                // into one shared cluster. Each source value is then scored against every target
                // value.
                m_clusterSrcExpr = new IndexExpr("\"NO_EXPR\"");
            }
            if (indexDef.getClusterMap() != null && !string.IsNullOrEmpty(indexDef.getClusterMap().getTargExpr()))
            {
                m_clusterTargExpr = new IndexExpr(indexDef.getClusterMap().getTargExpr());
            }
            else
            {
                m_clusterTargExpr = new IndexExpr("\"NO_EXPR\"");
            }
            // The fuzzy map has no fallback, unlike the cluster map. Both of its expressions are
            // used as given.
            m_fuzzySrcExpr = new IndexExpr(indexDef.getFuzzyMap().getSrcExpr());
            m_fuzzyTargExpr = new IndexExpr(indexDef.getFuzzyMap().getTargExpr());

            m_lower = indexDef.getFuzzyLower();
            m_upper = indexDef.getFuzzyUpper();
            m_userReview = indexDef.getUserReview();
            m_manager = indexManager;
            m_tableOp = indexManager.getTableNode().getOp();
            m_physDB = physDB;

            // The forward index is built only when the table operation differs from 10. When it is
            // not built, buildIndex, addRow and updateRow return at once.
            m_needIndex = m_tableOp != DBEnums.ROW_INSERT;
            com.peltatec.inaport.profile.IPIndexMap fkMap = indexDef.getFKMap();
            // An FK map counts only if its target expression is non-null and non-empty.
            bool hasFKMap = (fkMap != null && fkMap.getTargExpr() != null && !fkMap.getTargExpr().Equals(""));
            // The reverse index is kept when there is an FK map, or when the table operation is
            // none of 50, 70, 80, 110 or 120. Parent-restricted matching, updateRow and delRow all
            // read from it.
            m_needReverseIndex = hasFKMap ||
                                    !(m_tableOp == 50 ||
                                      m_tableOp == 70 ||
                                      m_tableOp == 80 ||
                                      m_tableOp == 110 ||
                                      m_tableOp == 120);

            if (dlog.IsDebugEnabled)
                dlog.Debug("            needIndex = " + m_needIndex + "  needRowPKVals = " + m_needReverseIndex);
        }

        /// <summary>
        /// Returns a textual representation of this table creation
        /// @param	none
        /// @return     text description of this table
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder("TableIndexFuzzy: table = " + m_tableName +
                                                    "\n\tm_clusterSrcExpr = " + m_clusterSrcExpr +
                                                    "  m_clusterTargExpr = " + m_clusterTargExpr +
                                                    "\n\tm_fuzzySrcExpr = " + m_fuzzySrcExpr +
                                                    "  m_fuzzyTargExpr = " + m_fuzzyTargExpr +
                                                    "\n\tm_lower = " + m_lower +
                                                    "    m_upper = " + m_upper +
                                                    "    m_userReview = " + m_userReview +
                                                    "\n\tm_needIndex = " + m_needIndex +
                                                    "  m_needReverseIndex = " + m_needReverseIndex);
            return buf.ToString();
        }

        public  IndexExpr getIndexExpr()
        {
            return m_fuzzyTargExpr;
        }


        /// <summary>
        ///*****************************************************************
        ///		Adds the column values passed in to this index.
        ///     @param		fldVals	vector of String values for the columns
        ///                 mapNamesToIndex - identifies what position in the fldVals array does the
        ///                     field name map to - so we don't have to use 2 string lookups
        ///                 caller - a callback object that is used for notification during
        ///                     deal with this callbakc
        ///	*******************************************************************
        /// </summary>
        public void buildIndex( ArrayList fldVals,  com.peltatec.utils.IPStrToInt mapNamesToIndex,  IUpdateCallback caller)
        {
            m_inUI = caller is System.Windows.Forms.Form;
            if (dlog.IsDebugEnabled)
                dlog.Debug("buildIndex: table = " + m_manager.getTableNode().getTableName() + "  m_needIndex = " + m_needIndex);
            if (!m_needIndex)
                return;

            if (dlog.IsDebugEnabled) dlog.Debug("buildIndex:  m_clusterTargExpr = " + m_clusterTargExpr);

            string  srcClusterVal, indexVal, exprTxt;
            string[] fldValList;
            int j = fldVals.Count;
            // Forward index shape: cluster value -> (fuzzy value -> array of primary keys). Rows
            // sharing both values end up in one array, in the order they were read.
            m_clusterVals = new SortedList();
            // The reverse index maps a row's match value to {cluster value, fuzzy value}. Those
            // two strings locate the row in the forward index.
            if (m_needReverseIndex)
                m_reverseIndex = new SortedList(j);
            bool cancel = false;
            exprTxt = m_fuzzyTargExpr.getExpr().ToString();
            for (int i = 0; i < j && !cancel; i++)
            {
                fldValList = (string[])fldVals[i];
                // A null row aborts the whole build with error 54000, leaving the index half
                // built.
                if (fldValList == null)
                {
                    throw new MVException(MVErrors.INDEX_RECISNULL);
                }

                srcClusterVal = m_clusterTargExpr.doIndexExpr(fldValList, mapNamesToIndex);
                indexVal = m_fuzzyTargExpr.doIndexExpr(fldValList, mapNamesToIndex);
                TablePrimaryKey newRowPK = m_manager.getPrimaryKey(fldValList, mapNamesToIndex);
                SortedList indexValsToKeys = (SortedList) m_clusterVals[srcClusterVal];
                if (indexValsToKeys == null)
                {
                    indexValsToKeys = new SortedList();
                    m_clusterVals.Add(srcClusterVal, indexValsToKeys);
                }
                TablePrimaryKey[] theseKeys = (TablePrimaryKey[])indexValsToKeys[indexVal];
                if (theseKeys == null)
                {
                    theseKeys = new TablePrimaryKey[1];
                    theseKeys[0] = newRowPK;
                    indexValsToKeys.Add(indexVal, theseKeys);
                }
                else
                {
                    // Arrays are grown by copying to length + 1, so each key array holds exactly
                    // the keys added. For example, three rows with the same cluster and fuzzy
                    // value give arrays of length 1, then 2, then 3.
                    TablePrimaryKey[] newKeys = new TablePrimaryKey[theseKeys.Length + 1];
                    for (int z = 0; z < theseKeys.Length; z++)
                        newKeys[z] = theseKeys[z];
                    newKeys[theseKeys.Length] = newRowPK;
                    indexValsToKeys[indexVal] = newKeys;
                }
                if (m_needReverseIndex)
                {
                    try
                    {
                        // SortedList.Add throws ArgumentException on a duplicate key. Two rows
                        // with the same primary-key match value therefore stop the build with
                        // error 5710, naming the table and the value.
                        m_reverseIndex.Add(newRowPK.getMatchVal(), new string[] { srcClusterVal, indexVal });
                    }
                    catch (System.ArgumentException)
                    {
                        throw new MVException(MVErrors.INDEX_DUPPRIMKEY, new object[] { m_manager.getTableNode().getTableName(), newRowPK.getMatchVal() });
                    }
                }
                // Progress is reported on rows 0, 1000, 2000 and so on. If the callback returns
                // true, the loop stops and the index keeps only the rows read so far.
                if (i%1000 == 0)
                    cancel = caller.updateStatus("Adding Index values to Index " + exprTxt + "  " + i);
            }
            if (dlog.IsDebugEnabled) dlog.Debug("buildIndex: leaving " + ToString());
        }

        /// <summary>
        ///==================================================================
        ///	Method: match  -  does a match
        ///	
        ///	@param rec		the TupleRecord of values from which we'll find our index value from
        ///			the input record and look it up in the hashtable.  If we find a match,
        ///			we will return it.  If not, we'll return NULL
        ///	@param kidsOfParent  vector of child objects.  This is used in conjunction with
        ///			the index cache to do faster matches.  After the cache matches,
        ///			the set of matching candidates could be HUGH, so we need to restrict
        ///			the matching objects to only the matches that belong to a certain parent
        /// </summary>
        public ArrayList match(ArrayList kidsOfParent, ITRecord inputRec)
        {
            SortedList goodVals = new SortedList();
            SortedList possibleVals = new SortedList();

            // The source-side expressions are used here; the target-side ones are used when
            // indexing rows.
            string clusterVal = m_clusterSrcExpr.doIndexExpr(inputRec);
            string srcFuzzyVal = m_fuzzySrcExpr.doIndexExpr(inputRec);

            // get matches out of cache instead of DB.

            // if match is called without input parent, we should return all matching rows
            // otherwise, we have to do a reverse index to see which rows match
            if (kidsOfParent == null)
            {
                // Without a parent, only rows in the same cluster are candidates. A cluster with
                // no entries returns null, not an empty list.
                SortedList indexValsToKeys = (SortedList)m_clusterVals[clusterVal];
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("match rec (no parent): clusterVal = " + clusterVal + "  found " + (indexValsToKeys == null ? "0" : indexValsToKeys.Count.ToString()) + " entries in cluster");
                    dlog.Debug(ToString());
                }
                if (indexValsToKeys == null || indexValsToKeys.Count == 0)
                    return null;
                IEnumerator iter = indexValsToKeys.Keys.GetEnumerator();
                while (iter.MoveNext())
                {
                    string fuzzyVal = (string)iter.Current;
                    TablePrimaryKey[] theseKeys = (TablePrimaryKey[])indexValsToKeys[fuzzyVal];
                    double score = m_fuzzy.Compare(srcFuzzyVal, fuzzyVal);
                    if (dlog.IsDebugEnabled) dlog.Debug("Match: srcFuzzyVal = " + srcFuzzyVal + "  targFuzzyVal = " + fuzzyVal + "   score: " + score);
                    // Scores above m_upper are good. Scores from m_lower up to and including
                    // m_upper are possible, and lower scores are dropped. For example, with lower
                    // 0.80 and upper 0.90: 0.95 is good, 0.90 and 0.80 are possible, and 0.79 is
                    // dropped.
                    if (score > m_upper)
                        goodVals.Add(fuzzyVal, theseKeys);
                    else if (score >= m_lower)
                        possibleVals.Add(fuzzyVal, theseKeys);
                }
            }

            else
            {
                // Parent-restricted matching depends on the reverse index. Without it, this throws
                // error 40.
                if (m_reverseIndex == null)
                    throw new MVException(MVErrors.NOTIMPLEMENTED, new object[] { "TableIndexFuzzy.match m_reverseIndex is NULL" });

                // we need to do a reverse lookup to see what matches we have
                SortedList okPrimMatches = new SortedList();
                SortedList goodPrimMatches = new SortedList();
                IEnumerator iter = kidsOfParent.GetEnumerator();

                while (iter.MoveNext())
                {
                    TablePrimaryKey rowPK = (TablePrimaryKey)iter.Current;
                    string matchStr = rowPK.getMatchVal();
                    // Each key in kidsOfParent is expected to have a reverse-index entry. Only the
                    // stored fuzzy value is scored, so the cluster value plays no part on this
                    // path.
                    string[] thisKey = (string[])m_reverseIndex[matchStr];
                    string fuzzyVal = thisKey[1];
                    double score = m_fuzzy.Compare(srcFuzzyVal, fuzzyVal);
                    if (dlog.IsDebugEnabled) dlog.Debug("Match: rowPK = " + rowPK + "   srcFuzzyVal = " + srcFuzzyVal + "  targFuzzyVal = " + fuzzyVal + "   score: " + score);
                    if (score > m_upper)
                    {
                        ArrayList theseKeys = (ArrayList)goodPrimMatches[fuzzyVal];
                        if (theseKeys == null)
                        {
                            theseKeys = new ArrayList();
                            goodPrimMatches.Add(fuzzyVal, theseKeys);
                        }
                        theseKeys.Add(rowPK);
                    }
                    else if (score >= m_lower)
                    {
                        ArrayList theseKeys = (ArrayList)okPrimMatches[fuzzyVal];
                        if (theseKeys == null)
                        {
                            theseKeys = new ArrayList();
                            okPrimMatches.Add(fuzzyVal, theseKeys);
                        }
                        theseKeys.Add(rowPK);
                    }
                }

                // now translate our primary references into index references - we're done with the map from values to PrimaryKeys,
                // we want our output to be a map from a "fuzzy" value to a list of corresponding primary keys
                iter = goodPrimMatches.Keys.GetEnumerator();
                // Converts the per-value ArrayLists into TablePrimaryKey[] so that both paths hand
                // the same shape to the reviewer and to the selection step.
                while (iter.MoveNext())
                {
                    string fuzzyVal = (string)iter.Current;
                    ArrayList l = (ArrayList)goodPrimMatches[fuzzyVal];
                    TablePrimaryKey[] keys = new TablePrimaryKey[l.Count];
                    for (int i = 0; i < keys.Length; i++)
                        keys[i] = (TablePrimaryKey)l[i];
                    goodVals.Add(fuzzyVal, keys);
                }
                iter = okPrimMatches.Keys.GetEnumerator();
                while (iter.MoveNext())
                {
                    string fuzzyVal = (string)iter.Current;
                    ArrayList l = (ArrayList)okPrimMatches[fuzzyVal];
                    TablePrimaryKey[] keys = new TablePrimaryKey[l.Count];
                    for (int i = 0; i < keys.Length; i++)
                        keys[i] = (TablePrimaryKey)l[i];
                    possibleVals.Add(fuzzyVal, keys);
                }
            }

            // create our final list - the items we are going to return
            ArrayList selections = new ArrayList();

            // With USERREVIEW_NONE, or in a run without a window, only good matches are accepted, with no dialog.
            // USERREVIEW_PROB also accepts good matches without a dialog whenever at least one
            // exists. Either way, if nothing is good the result is an empty list.
            if (m_userReview == USERREVIEW_NONE || !m_inUI || (m_userReview == USERREVIEW_PROB && goodVals.Count > 0))
            {
                // we want to accept the goodMatches list
                if (goodVals.Count > 0)
                {
                    IEnumerator iter = goodVals.Values.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        TablePrimaryKey[] l = (TablePrimaryKey[])iter.Current;
                        for (int i = 0; i < l.Length; i++)
                            selections.Add(l[i]);
                    }
                }
            }

            else if (m_userReview == USERREVIEW_PROB && possibleVals.Count > 0)
            {
                // we need to review possible vals only
                if (m_reviewer == null)
                    m_reviewer = new com.peltatec.inaport.ui.FuzzyReview(m_fuzzy, m_manager, m_physDB, m_fuzzySrcExpr.ToString(), m_fuzzyTargExpr.ToString(), clusterVal, srcFuzzyVal, inputRec);
                // One dialog is created lazily and reused. setData loads the current record each
                // time, so the constructor's record values belong to the first call only.
                m_reviewer.setData(srcFuzzyVal, inputRec, goodVals, possibleVals);
                // If the dialog is cancelled without a stop request, selections stays empty and
                // the record is treated as unmatched. A stop request aborts the run with error
                // 84010.
                if (m_reviewer.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    selections = m_reviewer.getSelectedPKs();
                else if (m_reviewer.stopRun())
                    throw new DBNodeException(m_manager.getTableNode(), 84010, new object[] { "User requested stop" });
            }

            else if (m_userReview == USERREVIEW_ALL)
            {
                // we need to review both good & possibles
                if (goodVals.Count > 0 || possibleVals.Count > 0)
                {
                    if (m_reviewer == null)
                        m_reviewer = new com.peltatec.inaport.ui.FuzzyReview(m_fuzzy, m_manager, m_physDB, m_fuzzySrcExpr.ToString(), m_fuzzyTargExpr.ToString(), clusterVal, srcFuzzyVal, inputRec);
                    m_reviewer.setData(srcFuzzyVal, inputRec, goodVals, possibleVals);
                    if (m_reviewer.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        selections = m_reviewer.getSelectedPKs();
                    else if (m_reviewer.stopRun())
                        throw new DBNodeException(m_manager.getTableNode(), 84010, new object[] { "User requested stop" });
                }
            }
            return selections;
        }
    

        /// <summary>
        /// This overload always throws error 40. Callers go through match(null, inputRec), which
        /// andMatch does for this class.
        /// </summary>
        public  ArrayList match( ITRecord inputRec)
        {
            // We're not handling this case - if we get called with no parent, we should use the
            // two argument version passing null as our parent
            throw new MVException(MVErrors.NOTIMPLEMENTED, new object[] { "TableIndexFuzzy.match(inputRec)" });
        }

    
        /// <summary>
        /// This overload always throws error 40 for the same reason. Parent-restricted matching
        /// goes through match(kidsOfParent, inputRec).
        /// </summary>
        public ArrayList match( TablePrimaryKey parentKey,  ITRecord inputRec)
        {
            // We're not handling this case - To handle this case we have to get all the child rows of the
            // specified parent - we don't have a provider method for doing that
            // so we will just use the two-parameter version passing null for the parent
            throw new MVException(MVErrors.NOTIMPLEMENTED, new object[] { "TableIndexFuzzy.match(parentKey, inputRec)" });
        }

        /// <summary>
        /// Adds one new row to the forward index, and to the reverse index when that is kept. It
        /// assumes buildIndex has already created m_clusterVals.
        /// </summary>
        public void addRow( ITRecord rec,  TablePrimaryKey newRowPK)
        {
            if (!m_needIndex)
                return;

            if (dlog.IsDebugEnabled) dlog.Debug("addRow: " + ToString());

            string clusterVal = m_clusterTargExpr.doIndexExpr(rec);
            string indexVal = m_fuzzyTargExpr.doIndexExpr(rec);
            SortedList indexValsToKeys = (SortedList)m_clusterVals[clusterVal];
            if (indexValsToKeys == null)
            {
                indexValsToKeys = new SortedList();
                TablePrimaryKey[] theseKeys = new TablePrimaryKey[1];
                theseKeys[0] = newRowPK;
                indexValsToKeys.Add(indexVal, theseKeys);
                m_clusterVals.Add(clusterVal, indexValsToKeys);
            }
            else
            {
                TablePrimaryKey[] theseKeys = (TablePrimaryKey[])indexValsToKeys[indexVal];
                if (theseKeys == null)
                {
                    theseKeys = new TablePrimaryKey[1];
                    theseKeys[0] = newRowPK;
                    indexValsToKeys.Add(indexVal, theseKeys);
                }
                else
                {
                    TablePrimaryKey[] newKeys = new TablePrimaryKey[theseKeys.Length + 1];
                    for (int i = 0; i < theseKeys.Length; i++)
                        newKeys[i] = theseKeys[i];
                    newKeys[theseKeys.Length] = newRowPK;
                    indexValsToKeys[indexVal] = newKeys;
                }
            }

            if (dlog.IsDebugEnabled) dlog.Debug("addRow: indexVal = " + clusterVal);

            // Unlike buildIndex, a duplicate match value here is not converted into error 5710.
            // The ArgumentException from SortedList.Add propagates as is.
            if (m_needReverseIndex)
                m_reverseIndex.Add(newRowPK.getMatchVal(), new string[] { clusterVal, indexVal });
            if (dlog.IsDebugEnabled) dlog.Debug("addRow leaving: " + ToString());
        }

        /// <summary>
        /// Moves a changed row to its new position in the index. Work is done only when a field
        /// used by the cluster or fuzzy target expression is dirty, or the primary key changes. The old position is read from
        /// the reverse index, so that must exist.
        /// </summary>
        public void updateRow(ITRecord rec, TablePrimaryKey oldRowPK, TablePrimaryKey newRowPK, TablePrimaryKey parentKey)
        {
            if (!m_needIndex)
                return;

            if (dlog.IsDebugEnabled) dlog.Debug("updateRow: " + ToString());

            // are the new & old index values the same?
            // redo the key values
            // and then re-do the lists
            string newClusterVal;
            string newFuzzyVal;
            SortedList indexValsToKeys;
            TablePrimaryKey[] oldKeys, newKeys;
            IEnumerator iter;

            bool clusterValChanged = false;
            iter = m_clusterTargExpr.getFldNames().GetEnumerator();
            while (iter.MoveNext())
            {
                string fldName = (string)iter.Current;
                ITField tempField = rec.getField(fldName);
                // A field missing from the record counts as unchanged.
                if ((tempField != null) && tempField.isDirty())
                    clusterValChanged = true;
            }
            bool fuzzyValChanged = false;
            iter = m_fuzzyTargExpr.getFldNames().GetEnumerator();
            while (iter.MoveNext())
            {
                string fldName = (string)iter.Current;
                ITField tempField = rec.getField(fldName);
                if ((tempField != null) && tempField.isDirty())
                    fuzzyValChanged = true;
            }
            if (!clusterValChanged && !fuzzyValChanged && oldRowPK.Equals(newRowPK))
                return;   // no work to do
            // The row's old cluster and fuzzy values come from the reverse index, not from the
            // record, because the record already holds the new values.
            string[] oldKey = (string[])m_reverseIndex[oldRowPK.getMatchVal()];
            string oldClusterVal = oldKey[0];
            string oldFuzzyVal = oldKey[1];
            if (clusterValChanged)
                newClusterVal = m_clusterTargExpr.doIndexExpr(rec);
            else
                newClusterVal = oldClusterVal;
            if (fuzzyValChanged)
                newFuzzyVal = m_fuzzyTargExpr.doIndexExpr(rec);
            else
                newFuzzyVal = oldFuzzyVal;
            // A changed primary key means the reverse entry is re-keyed. An unchanged key has its
            // stored array edited in place, which updates the entry because the list holds that
            // same array.
            if (!oldRowPK.Equals(newRowPK))
            {
                m_reverseIndex.Remove(oldRowPK.getMatchVal());
                m_reverseIndex.Add(newRowPK.getMatchVal(), new string[] { newClusterVal, newFuzzyVal });
            }
            else
            {
                oldKey[0] = newClusterVal;
                oldKey[1] = newFuzzyVal;
            }

            // remove old key from indexset
            indexValsToKeys = (SortedList)m_clusterVals[oldClusterVal];
            // Old keys are removed by Equals. A value left with no keys is removed, but its
            // cluster entry is kept even if it becomes empty.
            oldKeys = (TablePrimaryKey[])indexValsToKeys[oldFuzzyVal];
            if (oldKeys != null)
            {
                if (oldKeys.Length == 1)
                    indexValsToKeys.Remove(oldFuzzyVal);
                else
                {
                    newKeys = new TablePrimaryKey[oldKeys.Length - 1];
                    // The new array is one shorter, so it assumes exactly one key equals oldRowPK.
                    // For example, keys [A, B, C] with old key B become [A, C].
                    for (int i = 0, j = 0; i < oldKeys.Length; i++)
                        if (!oldKeys[i].Equals(oldRowPK))
                        {
                            newKeys[j] = oldKeys[i];
                            j++;
                        }
                    indexValsToKeys[oldFuzzyVal] = newKeys;
                }
            }

            // add new key
            indexValsToKeys = (SortedList)m_clusterVals[newClusterVal];
            if (indexValsToKeys == null)
            {
                indexValsToKeys = new SortedList();
                m_clusterVals.Add(newClusterVal, indexValsToKeys);
            }
            oldKeys = (TablePrimaryKey[])indexValsToKeys[newFuzzyVal];
            if (oldKeys != null)  // we already have a list underway
            {
                newKeys = new TablePrimaryKey[oldKeys.Length + 1];
                for (int i = 0; i < oldKeys.Length; i++)
                    newKeys[i] = oldKeys[i];
                newKeys[oldKeys.Length] = newRowPK;
                indexValsToKeys[newFuzzyVal] = newKeys;
            }
            else
            {
                newKeys = new TablePrimaryKey[1];
                newKeys[0] = newRowPK;
                indexValsToKeys.Add(newFuzzyVal, newKeys);
            }

            if (dlog.IsDebugEnabled) dlog.Debug("updateRow leaving:  " + ToString());
        }

        /// <summary>
        /// Removes a row using its reverse-index entry. The row is expected to be present in both
        /// indexes.
        /// </summary>
        public void delRow(TablePrimaryKey oldRowPK)
        {
            string matchStr = oldRowPK.getMatchVal();
            string[] keys = (string[])m_reverseIndex[matchStr];
            string clusterVal = keys[0];
            string indexVal = keys[1];
            m_reverseIndex.Remove(matchStr);
            SortedList indexValsToKeys = (SortedList)m_clusterVals[clusterVal];
            ArrayList theseKeys = new ArrayList((TablePrimaryKey[])indexValsToKeys[indexVal]);
            // ArrayList.Remove drops only the first key equal to oldRowPK.
            theseKeys.Remove(oldRowPK);
            // Empty levels are pruned: first the fuzzy value, then the cluster once it has no
            // values left.
            if (theseKeys.Count == 0)
            {
                indexValsToKeys.Remove(indexVal);
                if (indexValsToKeys.Count == 0)
                    m_clusterVals.Remove(clusterVal);
            }
            else
                indexValsToKeys[indexVal] = (TablePrimaryKey[])theseKeys.ToArray(typeof(TablePrimaryKey));
        }

    }

#pragma warning disable IDE1006 // Naming Styles
    /// <summary>
    /// Holds the primary-key expression and the matching indexes for one table. It evaluates the
    /// OR-of-AND index groups and passes row changes on to the shared index cache.
    /// </summary>
    public class TableIndexManager
#pragma warning restore IDE1006 // Naming Styles
    {
		private static readonly ILog dlog = LogManager.GetLogger(string.Concat("debug.", typeof(TableIndexManager).FullName));
		private  IndexCacheManager m_indexCache;
        private  com.peltatec.inaport.profile.IPTableNode m_tblNode;
        private IndexExpr m_pkExpr;                             // our primary key for a given row
        internal bool m_indexIsSingleField;
        internal string m_pkFldName;
        internal string[] m_pkFldNames;
        internal string m_childKeyFldName;
        /// <summary>
        /// Each element is an ArrayList of ITableIndex objects, all of which must match (AND). The
        /// elements themselves are combined by match() according to matchType.
        /// </summary>
        private ArrayList m_indexes;          // OR list of index object - each item on position 'i' is a set of AND'ed ITableIndex objects -
                                                 // vector indexes are all OR'ed together - Collection of IndexSetup objects
        private ITableIndex m_foreignIndex;

        public  TableIndexManager( com.peltatec.inaport.profile.IPTableNode tblNode,
                                   IndexCacheManager indexCacheManager)

        {
            m_indexes = new ArrayList();
            m_indexCache = indexCacheManager;
            m_tblNode = tblNode;
            m_pkExpr = new IndexExpr(tblNode.getIndexSetup().getPKExpr());
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("TableIndexManager.ctor:  TableIndexManager ID: " + GetHashCode());
                string childKeyExpr = tblNode.getIndexSetup().getChildKeyExpr();
                if (childKeyExpr == null)
                {
                    dlog.Debug("TableIndexManager.ctor: table = " + tblNode.getTableName() +
                           "  pkExpr = " + m_pkExpr.getExpr() +
                           "  pkExpr.m_singleField = " + m_pkExpr.m_singleFld + "  Child Key Expr is NULL");
                } else
                {
                    dlog.Debug("TableIndexManager.ctor: table = " + tblNode.getTableName() +
                           "  pkExpr = " + m_pkExpr.getExpr() +
                           "  pkExpr.m_singleField = " + m_pkExpr.m_singleFld + "  Child Key Expr = " + childKeyExpr);
                }
            }

            // preventing nullptr exception due to lack of checking for null values
            string childKeyFldName = tblNode.getIndexSetup().getChildKeyExpr();
            // A null or empty child key expression leaves m_childKeyFldName null. Otherwise only
            // the first field name of the expression is kept.
            if ((childKeyFldName == null) || (childKeyFldName!=null && childKeyFldName.Equals("")))
            {
                m_childKeyFldName = null;
            } else
            {
                IndexExpr childKeyExpr = new IndexExpr(childKeyFldName);
                m_childKeyFldName = (string)childKeyExpr.getFldNames()[0];
            }


            // A single-field key keeps just its field name. A multi-field key keeps the field
            // names in the order the expression lists them.
            if (m_pkExpr.m_singleFld)
            {
                m_indexIsSingleField = true;
                m_pkFldName = m_pkExpr.m_fldName;
            }
            else
            {
                if (dlog.IsDebugEnabled) dlog.Debug("TableIndexManager.ctor:  about to build m_pkFldNames");
                m_indexIsSingleField = false;
                ArrayList l = m_pkExpr.getFldNames();
                m_pkFldNames = new string[l.Count];
                int i = 0;
                System.Collections.IEnumerator it = l.GetEnumerator();
                while (it.MoveNext())
                {
                    string fldName = (string)it.Current;
                    m_pkFldNames[i] = fldName;
                    if (dlog.IsDebugEnabled) dlog.Debug("TableIndexManager.ctor:  m_pkFldNames[" + i + "]  =  " + fldName);
                    i++;
                }
            }
        }

        public com.peltatec.inaport.db.datadict.DDTable getDDTable()
        {
            return m_tblNode.getLogTable().getDDTable();
        }


        public void addAndVec(ArrayList vec)
        {
            m_indexes.Add(vec);
        }

        public com.peltatec.inaport.profile.IPTableNode getTableNode()
        {
            return m_tblNode;
        }

        public IndexExpr getPKExpr()
        {
            return m_pkExpr;
        }

        public ITableIndex getForeignIndex()
        {
            return m_foreignIndex;
        }

        public void setForeignIndex(ITableIndex index)
        {
            m_foreignIndex = index;
        }

        public TablePrimaryKey getPrimaryKey(ITRecord rec)
        {
            return new TablePrimaryKey(this, rec);
        }

        public TablePrimaryKey getPrimaryKey(string[] fldVals,  com.peltatec.utils.IPStrToInt mapNamesToIndex)
        {
            return new TablePrimaryKey(this, fldVals, mapNamesToIndex);
        }

        /// <summary>
        /// do primary/foreign matching for an indexed field
        /// </summary>
        /// <param name="rec">TupleRecord containing the source data
        /// </param>
        /// <param name="parentKey">TablePrimaryKey of the parent record for this child record
        /// </param>
        /// <param name="matchType">1 (union of all matches), 2 (replace, stop at a single match)
        /// </param>
        /// <returns> matching primareKeys
        /// </returns>
        public virtual TablePrimaryKey[] match(ITRecord rec, TablePrimaryKey parentKey, int matchType)
        {
            // first find all our matches on the parent value
            ArrayList parentMatches;
            // With no parent key, every index searches the whole table. With a parent key, the
            // foreign index limits the candidates, and a null from it means the parent has no
            // rows, so there is no match.
            if (parentKey == null)
            {
                parentMatches = null;
            }
            else
            {
                parentMatches = m_foreignIndex.match(parentKey, rec);
                if (parentMatches == null)
                    return null;   // our parent doesn't even exist, so we're done
            }

            // now find matches of fields within a given parent (or all parents, if we don't have a parent)
            ArrayList matches;
            // With no indexes of its own, the result is the parent's matches. With no parent
            // either, that is null, so the method returns null.
            if (m_indexes.Count == 0)
            {
                // no indexes of our own - use the pkValues we already have matched to our parent
                // if we don't have a parent, we'll only have 1 key which should be our PK
                // from our datasource
                matches = parentMatches;
            }
            else
            {
                // go thru all "OR conditions" for our index.  for each one, set our result
                // vector to the UNION of all the index matchse
                matches = new ArrayList();
                bool done = false;
                IEnumerator e = m_indexes.GetEnumerator();
                while (!done && e.MoveNext())
                {
                    ArrayList indexList = (ArrayList)e.Current;
                    ArrayList vals = andMatch(parentMatches, indexList, rec);
                    // matchType 1 unions the results of all OR groups. For example, {A,B} and
                    // {B,C} give {B,C,A}. matchType 2 keeps only the latest group's result and
                    // stops early once a group yields exactly one key. Any other value throws
                    // error 10.
                    switch (matchType)
                    {
                        case 1:
                            matches = union(matches, vals);
                            break;
                        case 2:
                            matches = vals;
                            if (vals != null && vals.Count == 1)
                                // if we're replacing, and we only got one, we're done,
                                // no point in testing other matches
                                done = true;
                            break;
                        default:
                            throw new MVException(MVErrors.SWITCH, new object[] { "tableIndexManager.match", matchType.ToString() });
                    }
                }
            }

            // An empty result is returned as null, never as an empty array.
            if (matches == null || matches.Count == 0)
                return null;

            TablePrimaryKey[] vec = new TablePrimaryKey[matches.Count];
            for (int i = 0; i < matches.Count; i++)
                vec[i] = (TablePrimaryKey)matches[i];
            return vec;
        }

        /// <summary> takes a list of a list of tableIndexes, and does the requird
        /// AND matching to find a dup
        ///
        /// </summary>
        /// <param name="indexes">
        /// </param>
        /// <returns> 
        /// </returns>
        private ArrayList andMatch(ArrayList parentMatches,  ArrayList indexes,  ITRecord rec)
        {
            // if parent is null, we don't have a parent index
            // since we have a list of required matches, we first find all our potential
            // parents - if we have any, we then find all matches for the first index
            // in our list, of those matches, we continue to find matches of the remaining
            // indexes.
            IEnumerator indexIter = indexes.GetEnumerator();
            ArrayList matches = parentMatches;
            while (indexIter.MoveNext())
            {
                ITableIndex index = (ITableIndex)indexIter.Current;
                ArrayList newMatches;
                // A fuzzy index is given the parent's matches rather than the running
                // intersection. Other indexes search the whole table and are narrowed only by the
                // intersection.
                if (index is TableIndexFuzzy)
                    newMatches = ((TableIndexFuzzy)index).match(parentMatches, rec);
                else
                    newMatches = index.match(rec);
                if (matches == null)
                    matches = newMatches;
                else
                    matches = intersection(matches, newMatches);
                if (matches == null || matches.Count == 0)   // if we don't have any matches
                    return null;                                // so return nothing
            }
            return matches;
        }

        /// <summary>
        /// Returns the keys of v1 that also appear in vec2, in v1's order. A matched key is removed
        /// from the working copy, so duplicates pair up one for one. For example, [A,A,B] with
        /// [A,B] gives [A,B]. If either input is null, the result is null.
        /// </summary>
        private ArrayList intersection(ArrayList v1,  ArrayList vec2)
        {
            if (v1 == null || vec2 == null)
                return null;
            ArrayList result;
            ArrayList v2 = new ArrayList(vec2);
            result = new ArrayList();
            for (int i = 0; i < v1.Count; i++)
            {
                TablePrimaryKey key1 = (TablePrimaryKey)v1[i];
                bool matched = false;
                for (int j = 0; !matched && j < v2.Count; j++)
                {
                    TablePrimaryKey key2 = (TablePrimaryKey)v2[j];
                    if (dlog.IsDebugEnabled) dlog.Debug("intersection: key1 = " + key1 + "  key2 = " + key2);
                    matched = key1.Equals(key2);
                    if (matched)
                    {
                        result.Add(key1);
                        v2.RemoveAt(j);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns v2 followed by the keys of v1 not found in v2. If one side is null, the other
        /// list itself is returned, not a copy.
        /// </summary>
        private ArrayList union(ArrayList v1,  ArrayList v2)
        {
            if (v1 == null && v2 == null)
                return null;
            if (v1 == null)
                return v2;
            if (v2 == null)
                return v1;
            ArrayList result = new ArrayList(v2);
            for (int i = 0; i < v1.Count; i++)
            {
                TablePrimaryKey key1 = (TablePrimaryKey)v1[i];
                bool matched = false;
                for (int j = 0; !matched && j < v2.Count; j++)
                {
                    TablePrimaryKey key2 = (TablePrimaryKey)v2[j];
                    matched = key1.Equals(key2);
                }
                if (!matched)
                    result.Add(key1);
            }
            return result;
        }


        //
        //********************************************
        // operations on indexed columns
        //********************************************
        //

        /// <summary>
        /// Adds the record to the cache
        /// </summary>
        /// <param name="rec">record to add to the cache
        /// </param>
        /// <returns> primaryKey for this row
        /// </returns>
        public TablePrimaryKey add(ITRecord rec)
        {
            TablePrimaryKey newRowPK = getPrimaryKey(rec);
            m_indexCache.add(m_tblNode.getTableName(), rec, newRowPK);
            return newRowPK;
        }

        /// <summary>
        /// Update an indexed record
        /// </summary>
        /// <param name="rec">record to update
        /// </param>
        /// <param name="oldRowPK">original primaryKey for this row
        /// </param>
        /// <param name="parentKey">TablePrimaryKey for the parent record
        /// </param>
        /// <returns> new primary key
        /// </returns>
        public TablePrimaryKey update(ITRecord rec,
                                             TablePrimaryKey oldRowPK,
                                             TablePrimaryKey parentKey)
        {
            // see if the columns are part of the keys - if we're not, don't bother
            // creating a new key in the cache - we only need to re-key in the cache
            // if the key columns on the updated row don't match the old row
            // otherwise leave it alone
            TablePrimaryKey newRowPK;
            string fldName;
            IEnumerator iter;
            // A new key is computed only if a dirty field belongs to the primary-key expression.
            // Otherwise the old key is passed on as the new one, so index updates see the two keys
            // as equal.
            bool reIndex = false;
            iter = m_pkExpr.getFldNames().GetEnumerator();
            while (iter.MoveNext())
            {
                fldName = (string)iter.Current;
                ITField tempField = rec.getField(fldName);
                if (tempField != null && tempField.isDirty())
                    reIndex = true;
            }
            if (reIndex)
                newRowPK = getPrimaryKey(rec);
            else
                newRowPK = oldRowPK;
            m_indexCache.update(m_tblNode.getTableName(), rec, oldRowPK, newRowPK, parentKey);

            return newRowPK;
        }

        /// <summary>
        /// Deletes a record from the cache
        /// </summary>
        /// <param name="pk">original primaryKey of the record
        /// </param>
        public void del(TablePrimaryKey pk)
        {
            m_indexCache.del(m_tblNode.getTableName(), pk);
        }
    }
}
