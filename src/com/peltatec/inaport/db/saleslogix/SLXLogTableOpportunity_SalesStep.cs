/*
 * Thin DBLogTable subclass; the constructor's cast requires an SLXPhysTable and throws
 * InvalidCastException for any other physical table.
 */
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.saleslogix
{
	public class SLXLogTableOpportunity_SalesStep : DBLogTable
	{
		public SLXLogTableOpportunity_SalesStep(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
			this.physTable = (SLXPhysTable)physTable;
		}
	}
}
