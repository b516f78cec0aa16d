/*
 * Logical table for opportunity-competitor link rows, obtained from the table factory by
 * SLXLogTableOpportunity, which inserts rows through its physical table.
 */
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.saleslogix
{
	public class SLXLogTableOpportunity_Competitor : DBLogTable
	{
		public SLXLogTableOpportunity_Competitor(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
			this.physTable = (SLXPhysTable)physTable;
		}
	}
}
