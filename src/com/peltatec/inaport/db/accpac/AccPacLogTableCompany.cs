using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;

namespace com.peltatec.inaport.db.accpac
{
/// <summary>
/// Logical table for Company rows; caches the values of the new or updated company that the
/// child tables (address, phone, email, library, communication) read.
/// </summary>
public class AccPacLogTableCompany : AccPacLogTable
{
	public const string F_COMP_COMPANYID = "Comp_CompanyId";
	public const string F_COMP_NAME = "Comp_Name";
	public const string F_COMP_PRIMARYADDR = "Comp_PrimaryAddressId";
	public const string F_COMP_CREATEDBY = "Comp_CreatedBy";
	public const string F_COMP_CREATEDDATE = "Comp_CreatedDate";
	public const string F_COMP_UPDATEDBY = "Comp_UpdatedBy";
	public const string F_COMP_UPDATEDDATE = "Comp_UpdatedDate";
	public const string F_COMP_EMAILADDRESS = "Comp_EmailAddress";
	/// <summary>Virtual field: the type of the company's e-mail address.</summary>
	public const string VF_EMAILTYPE = "vf_EmailType";

	public AccPacLogTableCompany ( IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn ) : base ( tblNode, physTable, conn )
	{
		foreach ( string fld in new string[] { F_COMP_COMPANYID, F_COMP_NAME, F_COMP_PRIMARYADDR,
					F_COMP_CREATEDBY, F_COMP_CREATEDDATE, F_COMP_UPDATEDBY, F_COMP_UPDATEDDATE } )
			m_currentRowCache.Add( fld, new RowCacheEntry( null ) );
	}

	// the id of the row inserted, updated or matched is cached for the child tables, which read it
	// with getCacheValNoQuery
	public override TablePrimaryKey[] doOp( ITRecord srcRec, TablePrimaryKey parentKey, TablePrimaryKey currentKey ) {
		TablePrimaryKey[] keys = base.doOp( srcRec, parentKey, currentKey );
		if ( m_currentPrimaryKey != null )
			updateRowCache( F_COMP_COMPANYID, m_currentPrimaryKey.getMatchVal() );
		return keys;
	}
}
}
