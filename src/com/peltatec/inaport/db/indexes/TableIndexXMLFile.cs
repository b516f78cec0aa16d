using System;
using System.Collections;
using System.Xml;

using com.peltatec.utils;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.indexes
{

  /// <summary>
  /// Load an index file (XML format). A map from the target ID to the source(s) is loaded.
  /// </summary>
  public class TableIndexXMLFile : ITableIndex
  {
    private static log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(TableIndexXMLFile).FullName);

    /// <summary>
    /// Two-way index. This maps source ID to the target keys, and rowPKVals maps a target match
    /// value back to the source IDs, so updateRow can find every source that points at a changed
    /// target.
    /// </summary>
    protected Hashtable m_indexVals;  //hashtable keyed on sourceID, and pointing at ArrayList of TablePrimaryKey of target rows
    protected Hashtable rowPKVals;    //key = target PK match value,  value is ArrayList of sourceIDs
    private   string myFileName;
    private string m_srcIDFldName;
    private string m_targIDFldName;
    private TableIndexManager myManager;


    public TableIndexXMLFile(String fileName, TableIndexManager manager)
    {
      if (dlog.IsDebugEnabled)
        dlog.Debug("TableIndexXMLFile: fileName = " + fileName);

      myFileName = fileName;
      myManager = manager;
      m_indexVals = new Hashtable();
      rowPKVals = new Hashtable();
    }

    public IndexExpr getIndexExpr()
    {
      throw new MVException(MVErrors.NOTIMPLEMENTED, new String[] { "TableIndexXML.getIndexExpr" });
    }

    /// <summary>
    /// load Index out of a file - the file is expected to be XML format, id pairs sorted on source id
    /// </summary>
    /// <param name="fldVals">ignored</param>
    /// <param name="mapNamesToIndex">ignored</param>
    /// <param name="caller">IUpdateStatus for updating the GUI state</param>
    public void buildIndex(ArrayList fldVals, IPStrToInt mapNamesToIndex, IUpdateCallback caller)
    {
      caller.updateStatus("Reading index match file " + myFileName);

      //And here's the meat...
      XmlDocument xDoc = new XmlDocument();
      xDoc.Load(myFileName); //it loads the XML document

      ////////////////////////////
      // 1st:  load high level tags - sourceID and targetID fld names
      // compare the tags with the ones from the message

      //Now we use this check: the source "SessionTargIdField" must match the target export field name
      XmlNode nodeSrcIDFldName = xDoc.SelectSingleNode("//SessionSrcIdField");
      // SelectSingleNode returns null when the tag is absent, so a file without SessionSrcIdField
      // fails here with a NullReferenceException.
      m_srcIDFldName = nodeSrcIDFldName.InnerText;

      XmlNode nodeTargIDFldName = xDoc.SelectSingleNode("//SessionTargIdField");
      m_targIDFldName = nodeTargIDFldName.InnerText;

      string matExp = "#" + m_targIDFldName;
      // The manager's key expression must be exactly the target ID field prefixed with '#' (case
      // ignored). Otherwise the match file belongs to a different table or key and loading stops
      // with error 5705.
      if (!matExp.Equals(myManager.getPKExpr().ToString(), StringComparison.OrdinalIgnoreCase))
        throw new MVException(MVErrors.INDEX_XMLTARGIDNOTMATCHTBLPK, new string[]{ myManager.getTableNode().getTableName(), myManager.getPKExpr().getExpr().ToString(), m_targIDFldName });

      //Don't bother to get the source file name, because its not here yet, and it will come in the OpSession

      if (dlog.IsDebugEnabled)
        dlog.Debug("buildIndex: sourceID FieldName: " + m_srcIDFldName + "  targetID FieldName: " + m_targIDFldName);

      ////////////////////////////
      // 2nd:  load group tags (sets of targetIDs for each sourceID)
      XmlNodeList nodeListGroups = xDoc.GetElementsByTagName("Group");
      for (int i=0;i<nodeListGroups.Count;++i)
      {
        XmlNodeList currGroup = nodeListGroups.Item(i).ChildNodes;

        // A group is expected to list srcID before targIDs. The target keys are registered in
        // rowPKVals under whatever srcIDVal holds when targIDs is read, which is null if srcID
        // comes later.
        string srcIDVal=null;
        ArrayList pkList = null;
        for (int j=0; j < currGroup.Count; ++j)
        {
          XmlNode currNode = currGroup.Item(j);
          String currName = currNode.Name;

          if (currName.Equals("srcID", StringComparison.OrdinalIgnoreCase))
          {
            //don't need to [sorta] validate for length because we've got a hash
            srcIDVal = currNode.InnerText;
          }
          else if (currName.Equals("targIDs", StringComparison.OrdinalIgnoreCase))
          {
            pkList = new ArrayList();
            XmlNodeList currTargIDList = currNode.ChildNodes;
            for (int k = 0; k < currTargIDList.Count; ++k)
            {
              String currTargID = currTargIDList.Item(k).InnerText;
              // Built with the single-value constructor, so the key holds only a match value and
              // no per-field values.
              TablePrimaryKey pk = new TablePrimaryKey(myManager, currTargID);
              pkList.Add(pk);

              ArrayList sourceIDList = (ArrayList)rowPKVals[pk.getMatchVal()];
              if (sourceIDList == null)
              {
                sourceIDList = new ArrayList();
                rowPKVals.Add(pk.getMatchVal(), sourceIDList);
              }
              // A target key shared by several groups collects every one of their source IDs here.
              sourceIDList.Add(srcIDVal);
            }
          }
        }

        // Hashtable.Add throws on a repeated source ID, so each srcID may appear in only one
        // group. A group with no targIDs stores a null list, and match treats that as not found.
        m_indexVals.Add(srcIDVal, pkList);
      } //end loop thru groups in file
    } //end of buildIndex

    /// <summary>
    /// given the source rec, return the List of PrimaryKeys of the target rec
    /// </summary>
    /// <param name="inputRec">Source Rec that contains the field w/ the sourceID</param>
    /// <returns>ArrayList of targetPKs or null if not found</returns>
    public ArrayList match(ITRecord inputRec)
    {
      ArrayList rowPKs;

      string srcID = inputRec.getFieldValAsStr(m_srcIDFldName);
      rowPKs = (ArrayList)m_indexVals[srcID];
      // An empty list is reported as null, so callers only need to test for null to see "no
      // match".
      if (rowPKs != null && rowPKs.Count == 0)
        rowPKs = null;

      return rowPKs;
    }

    public ArrayList match(TablePrimaryKey parentKey, ITRecord inputRec)
    {
      throw new MVException(MVErrors.NOTIMPLEMENTED, new String[] { "TableINdexXMLFile.match" });
    }

    /// <summary>
    /// add a row to an XML file based index - a row the run inserts has no source ID in the
    /// match file, so there is nothing to add
    /// </summary>
    /// <param name="targRec"></param>
    /// <param name="newRowPK"></param>
    public void addRow(ITRecord targRec, TablePrimaryKey newRowPK)
    {
    }

    /// <summary>
    /// part of refreshing local row copies - replaces the old target PK with the new one
    /// when the target ID field of the row has changed
    /// </summary>
    /// <param name="targRec"></param>
    /// <param name="oldRowPK"></param>
    /// <param name="newRowPK"></param>
    /// <param name="parentKey"></param>
    public void updateRow(ITRecord targRec, TablePrimaryKey oldRowPK, TablePrimaryKey newRowPK, TablePrimaryKey parentKey)
    {
      String sourceID;
      ArrayList sourceIDs;
      IEnumerator iter;

      ITField fld = targRec.getField(m_targIDFldName);
      // Only a changed target ID field moves the key. A missing or unchanged field leaves the
      // index as it is.
      if (fld == null || !fld.isDirty())
        return;

        oldRowPK.getMatchVal();

        // If the old key is not in rowPKVals, no source points at it and the index is left as it
        // is.
        sourceIDs = (ArrayList)rowPKVals[oldRowPK.getMatchVal()];
        if (sourceIDs == null)
          return;

        iter = sourceIDs.GetEnumerator();
      while (iter.MoveNext())
      {
        sourceID = (string)iter.Current;

        ArrayList targPKs = (ArrayList)m_indexVals[sourceID];
        if (targPKs != null)
        {
          bool replaced = false;
            // Only the first equal key is removed.
            for (int i = 0; i < targPKs.Count && !replaced; ++i)
          {
              replaced = ((TablePrimaryKey)targPKs[i]).Equals(oldRowPK);
              if (replaced)
                targPKs.RemoveAt(i);
            }

          // The new key is appended even when the old one was not found in this source's list.
          targPKs.Add(newRowPK);
        }
      }

        rowPKVals.Remove(oldRowPK.getMatchVal());
      // The same source ID list is moved under the new match value. Hashtable.Add throws if that
      // value is already present.
      rowPKVals.Add(newRowPK.getMatchVal(), sourceIDs);
            }

    public void delRow(TablePrimaryKey delRowPK)
    {
      throw new MVException(MVErrors.NOTIMPLEMENTED);
    }

  }
}
