/*
 * Logical table for user-activity rows whose constructor requires, by cast, an SLXPhysTable; all
 * reads and writes fall through to DBLogTable.
 */
using log4net;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.saleslogix
{
	public class SLXLogTableUserActivity : DBLogTable
	{
		private static ILog dlog = LogManager.GetLogger(DEBUG_PREFIX+typeof(SLXLogTableUserActivity).FullName);
		private SLXPhysTable m_physTable;

		public SLXLogTableUserActivity(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
			m_physTable = (SLXPhysTable)physTable;
		}
	}
}
