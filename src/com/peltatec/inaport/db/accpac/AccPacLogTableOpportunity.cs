using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;

namespace com.peltatec.inaport.db.accpac
{
/// <summary>
/// Logical table for Opportunity rows; caches the id of the current opportunity, which a child
/// Communication reads as "oppo_opportunityid".
/// </summary>
public class AccPacLogTableOpportunity : AccPacLogTable
{
	public const string F_OPPO_OPPORTUNITYID = "oppo_opportunityid";

	public AccPacLogTableOpportunity ( IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn ) : base ( tblNode, physTable, conn )
	{
		m_currentRowCache.Add( F_OPPO_OPPORTUNITYID, new RowCacheEntry( null ) );
	}

	public override TablePrimaryKey[] doOp( ITRecord srcRec, TablePrimaryKey parentKey, TablePrimaryKey currentKey ) {
		TablePrimaryKey[] keys = base.doOp( srcRec, parentKey, currentKey );
		if ( m_currentPrimaryKey != null )
			updateRowCache( F_OPPO_OPPORTUNITYID, m_currentPrimaryKey.getMatchVal() );
		return keys;
	}
}
}
