/*
 * DBLogTable subclass that adds only a constructor cast requiring the physical table to be an
 * SLXPhysTable.
 */
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.saleslogix
{
	public class SLXLogTableOpportunity_User : DBLogTable
	{
		public SLXLogTableOpportunity_User(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
			this.physTable = (SLXPhysTable)physTable;
		}
	}
}
