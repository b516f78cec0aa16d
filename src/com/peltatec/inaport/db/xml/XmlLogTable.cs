using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.text;

namespace com.peltatec.inaport.db.xml
{
    /// <summary>
    /// Logical table for XML output. Like text output it only appends new records, and its record
    /// schema is that of the source record.
    /// </summary>
    public class XmlLogTable : TextLogTable
    {
        public XmlLogTable(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
        {
        }
    }
}
