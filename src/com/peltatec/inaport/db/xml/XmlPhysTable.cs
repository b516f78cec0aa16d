/*
 * Writes records to XML through the XML physical database. insertRec passes the record and the
 * table node's insert map to makeXMLFile, then returns a TablePrimaryKey built with an empty key
 * string rather than a key read back from the written data.
 */
using System;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.xml;
using System.Collections;

namespace com.peltatec.inaport.db.xml
{
    public class XmlPhysTable : DBPhysTable {
        static private log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(XmlPhysTable).FullName);

        public XmlPhysTable(IPTableNode tblNode, ConnectorBase conn) : base(tblNode, conn)
        {

        }

        public override TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey  parentKey)
        {
            ((PhysDBXml)myPhysDB).makeXMLFile(rec, myTblNode.getInsertMap());
            TablePrimaryKey tbl_pk = new TablePrimaryKey(indexManager,"");

            // Correct primary key is not returned.
            IEnumerator iter = myTblNode.getInsertMap().enumMap();
            String fldName;
            while(iter.MoveNext())
            {
                fldName = ((IPMapPair)iter.Current).getOutRecFldName();
                rec.getField(fldName); // can be used to set field .Returns Field object.
            }


            return tbl_pk;
        }

    }
}
