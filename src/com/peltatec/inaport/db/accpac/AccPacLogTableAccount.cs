using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;

namespace com.peltatec.inaport.db.accpac
{
/// <summary>
/// Logical table for Account rows; caches the values of the new or updated account that the
/// child tables (address, phone, email, library) read.
/// </summary>
public class AccPacLogTableAccount : AccPacLogTable
{
	public const string F_ACC_ACCOUNTID = "Acc_AccountId";
	public const string F_ACC_NAME = "Acc_Name";
	public const string F_ACC_PRIMARYADDR = "Acc_PrimaryAddressId";
	public const string F_ACC_UPDATEDBY = "Acc_UpdatedBy";
	public const string F_ACC_UPDATEDDATE = "Acc_UpdatedDate";

	public AccPacLogTableAccount ( IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn ) : base ( tblNode, physTable, conn )
	{
		foreach ( string fld in new string[] { F_ACC_ACCOUNTID, F_ACC_NAME, F_ACC_PRIMARYADDR,
					F_ACC_UPDATEDBY, F_ACC_UPDATEDDATE } )
			m_currentRowCache.Add( fld, new RowCacheEntry( null ) );
	}

	// the id of the row inserted, updated or matched is cached for the child tables, which read it
	// with getCacheValNoQuery
	public override TablePrimaryKey[] doOp( ITRecord srcRec, TablePrimaryKey parentKey, TablePrimaryKey currentKey ) {
		TablePrimaryKey[] keys = base.doOp( srcRec, parentKey, currentKey );
		if ( m_currentPrimaryKey != null )
			updateRowCache( F_ACC_ACCOUNTID, m_currentPrimaryKey.getMatchVal() );
		return keys;
	}
}
}
