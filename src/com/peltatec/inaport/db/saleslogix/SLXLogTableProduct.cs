/*
 * Keeps PRODUCTID in a product table's row cache. The constructor seeds that entry with null. Each
 * insert or update first lets the DBLogTable base write the record, then passes it to
 * updateRowCache. SLXLogTableOpportunity reads the value through getCacheVal("PRODUCTID") to fill
 * vf_ProductID on opportunities beneath a product node.
 */
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.indexes;
using log4net;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.saleslogix
{
	public class SLXLogTableProduct : DBLogTable
	{
		public const string F_PRODUCTID = "PRODUCTID";
		public SLXLogTableProduct(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
			//PRODUCT.PRODUCTID is a primary cache var
			m_currentRowCache.Add(F_PRODUCTID, new RowCacheEntry(null));
		}
		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey parentKey)
		{
			TablePrimaryKey myPK = base.insertRec(srcRec, targRec, parentKey);
			updateRowCache(targRec);
			return myPK;
		}
		public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey targRecPK, TablePrimaryKey parentKey)
		{
			TablePrimaryKey myPK = base.updateRec(srcRec, targRec, targRecPK, parentKey);
			updateRowCache(targRec);
			return myPK;
		}
	}
}
