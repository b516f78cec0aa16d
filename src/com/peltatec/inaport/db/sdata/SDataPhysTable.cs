/*
 * Adapts one SData resource to the table layer. It forwards inserts and updates to PhysDB_SData
 * with the parent table name from the profile tree, and keeps the index manager in step with what
 * was written. Index values are read by querying every row of the resource through queryUrl.
 * Inserts into a child table first copy the parent's foreign key fields into the record. Updates
 * stamp the record with the primary key's Key value so the PUT reaches the right resource.
 */
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;
using com.peltatec.utils;
using log4net;
using System.Collections;
using System.Threading.Tasks;

namespace com.peltatec.inaport.db.sdata
{
    public class SDataPhysTable : DBPhysTable
    {
        private static ILog dlog = LogManager.GetLogger("debug." + typeof(SDataPhysTable).FullName);

        private Connector_SData m_con = null;
        private PhysDB_SData m_db = null;

        private IPTableNode m_parentNode = null;
        private string m_parentName = null;

        public SDataPhysTable(IPTableNode tblNode, ConnectorBase conn)
            : base(tblNode, conn)
        {
            m_con = (Connector_SData)myConnector;
            m_db = (PhysDB_SData)myPhysDB;

            // The parent table name is resolved once here and passed with every insert and update.
            m_parentNode = tblNode.getParent();

            if (m_parentNode != null)
                m_parentName = m_parentNode.getTableName();
            else
                m_parentName = null;
        }


      /// <summary>
      /// Reads index values by fetching all rows of the table through queryUrl, with no filter and
      /// pages of DEFAULTPAGESIZE. Each field's position in fieldNames is registered in
      /// mapNamesToIndex first, which matches the column order of the returned string arrays. The
      /// physical name from the dictionary table is used when one is given, otherwise this table's
      /// own name.
      /// </summary>
      public override async Task<ArrayList> getIndexFieldVals(DDTable ddTable, 
                                ArrayList fieldNames, IPStrToInt mapNamesToIndex)
        {
            string[] sFieldNames;
            string sTableName;

            if (ddTable != null)
                sTableName = ddTable.getPhysTblName();
            else
                sTableName = myName;

            
            sFieldNames = (string[]) fieldNames.ToArray(typeof(string));

            for (int i = 0; i < sFieldNames.Length; i++)
            {
                mapNamesToIndex.add(sFieldNames[i], i);
            }

            return (m_db.queryUrl(sTableName, sFieldNames, null, PhysDB_SData.DEFAULTPAGESIZE ));
        }

        override public TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey)
        {
            TablePrimaryKey pkDestRec;

            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("insertRec: Table = " + myName);
            }

            // Foreign index fields are filled in only when the table needs a foreign key and a
            // parent key is supplied. A field holding an empty string is overwritten with the
            // parent's value.
            if (needFK && parentKey != null)
            {
                if (dlog.IsDebugEnabled)
                {
                    if (indexManager == null)
                        dlog.Debug("insertRec: indexManager = NULL");
                    else
                        if (indexManager.getForeignIndex() == null)
                        dlog.Debug("insertRec: indexManager.getForeignIndex() == null");
                    else if (indexManager.getForeignIndex().getIndexExpr() == null)
                        dlog.Debug("insertRec: indexManager.getForeignIndex().getIndexExpr() == null");
                    else if (indexManager.getForeignIndex().getIndexExpr().getFldNames() == null)
                        dlog.Debug("insertRec: indexManager.getForeignIndex().getIndexExpr().getFldNames() == null");
                }

                foreach (string sFld in indexManager.getForeignIndex().getIndexExpr().getFldNames())
                {
                    // Don't ignore value just because it doesn't match the field name
                    // in this destination table.  Create one that matches the source table
                    // Particularly useful for foreign keys.
                    ITField fld = rec.getField(sFld);
                    if (fld == null)
                    {
                        fld = rec.addField(sFld, parentKey.getValFor(sFld), true);
                    }
                    else if (fld.getValAsStr().Equals(""))
                    {
                        fld.setValAsStr(parentKey.getValFor(sFld));
                    }
                }
            }

            // The insert must come first, because it writes the server-assigned Key into rec
            // before the record is handed to indexManager.add.
            m_db.insert(myName, m_parentName, rec, myTblNode);
            pkDestRec = indexManager.add(rec);

            return (pkDestRec);
        }

        override public TablePrimaryKey updateRec(ITRecord rec, TablePrimaryKey pkRec, TablePrimaryKey parentKey)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("updateRec: Table = " + myName);
            }

            // Puts the primary key's match value into Key so the PUT identifies the resource being
            // changed.
            chkFld(rec, "Key", pkRec.getMatchVal());

            m_db.update(myName, m_parentName, rec, myTblNode);

            if (indexManager != null)
            {
                indexManager.update(rec, pkRec, parentKey);
            }

            return (pkRec);
        }

    }
}
