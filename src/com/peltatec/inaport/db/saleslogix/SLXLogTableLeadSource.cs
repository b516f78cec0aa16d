/*
 * Handles lead-source records through the DBLogTable base. The constructor seeds the row cache
 * with a null LEADSOURCEID entry. Each insert or update lets the base class write the record
 * first, then passes that record to updateRowCache.
 */
using System;
using log4net;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.datadict;

namespace com.peltatec.inaport.db.saleslogix
{
	public class SLXLogTableLeadSource : DBLogTable
	{
		private static ILog dlog = LogManager.GetLogger(DEBUG_PREFIX+typeof(SLXLogTableLeadSource).FullName);
		public const string F_LEADSOURCEID = "LEADSOURCEID";
		public const string F_ADDRESSID = "LEAD_ADDRESSID";
		private PhysDB myPhysDB;

		private SLXTableFactory myTableFac;

		public SLXLogTableLeadSource(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
			string defaultUser = myTblNode.getDefaultUserId();
			if (defaultUser==null || defaultUser.Equals(""))
			{
				defaultUser = ((ConnectorSLXBase)conBase).getDefSLXUserId();
			}
			myTableFac = (SLXTableFactory)conn.getTableFactory();
			myPhysDB = conn.getPhysDB();
			// The cast throws InvalidCastException unless the physical table passed in is an
			// SLXPhysTable.
			this.physTable = (SLXPhysTable)physTable;
			//LEADSOURCEID is a primary cache var
			m_currentRowCache.Add(F_LEADSOURCEID, new RowCacheEntry(null));
			
		}
		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey parentKey)
		{
			// If the base write throws, the exception propagates and updateRowCache is never
			// reached.
			TablePrimaryKey myPK = base.insertRec(srcRec, targRec, parentKey);
			updateRowCache(targRec);
			return myPK;
		}
		public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey targRecPK, TablePrimaryKey parentKey)
		{
			// Same order as insertRec: write first, then refresh the cache from targRec.
			TablePrimaryKey myPK = base.updateRec(srcRec, targRec, targRecPK, parentKey);
			updateRowCache(targRec);
			return myPK;
		}
	}
}
