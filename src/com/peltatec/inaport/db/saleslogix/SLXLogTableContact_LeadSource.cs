/*
 * Logical table for CONTACT_LEADSOURCE; it keeps its physical table as an SLXPhysTable, which
 * SLXLogTableContact inserts into directly.
 */
namespace com.peltatec.inaport.db.saleslogix
{
	using com.peltatec.inaport.db.connectors;
	using com.peltatec.inaport.db.indexes;
	using com.peltatec.inaport.profile;


	public class SLXLogTableContact_LeadSource : DBLogTable
	{
		public SLXLogTableContact_LeadSource(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
			: base(tblNode, physTable, conn)
		{
			this.physTable = (SLXPhysTable) physTable;
		}
	}
}
