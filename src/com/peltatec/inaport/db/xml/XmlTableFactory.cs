/*
 * Supplies the XML implementations to the shared TableFactory: logical tables are XmlLogTable and
 * physical tables are XmlPhysTable, each built from the table node and connector. The table name
 * passed in is not used to choose between them.
 */
using System;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;

namespace com.peltatec.inaport.db.xml
{
	/// <summary>
	/// Summary description for XmlTableFactory.
	/// </summary>
    public class XmlTableFactory : TableFactory
    {
        public XmlTableFactory()
        {
        }

        protected override ITableLogical childGetLogicalTable(String tblName,
                                                     IPTableNode tblNode,
                                                     ITablePhysical physTable,
                                                     ConnectorBase conn)
        {
            return new XmlLogTable(tblNode, physTable, conn);
        }

        protected override ITablePhysical childGetPhysicalTable(String tblName,
                                                      IPTableNode tblNode, ConnectorBase con)
        {
            return  new XmlPhysTable(tblNode, con);
        }

      }
      
}
