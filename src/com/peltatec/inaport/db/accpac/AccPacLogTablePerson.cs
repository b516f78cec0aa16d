using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;

namespace com.peltatec.inaport.db.accpac
{
/// <summary>
/// Logical table for Person rows; caches the values of the new or updated person that the child
/// tables (address, phone, email, library, communication) read.
/// </summary>
public class AccPacLogTablePerson : AccPacLogTable
{
	public const string F_PERS_PERSONID = "Pers_PersonId";
	public const string F_PERS_COMPANYID = "Pers_CompanyId";
	public const string F_PERS_FIRSTNAME = "Pers_FirstName";
	public const string F_PERS_LASTNAME = "Pers_LastName";
	public const string F_PERS_PRIMARYADDR = "Pers_PrimaryAddressId";
	public const string F_PERS_CREATEDBY = "Pers_CreatedBy";
	public const string F_PERS_CREATEDDATE = "Pers_CreatedDate";
	public const string F_PERS_UPDATEDBY = "Pers_UpdatedBy";
	public const string F_PERS_UPDATEDDATE = "Pers_UpdatedDate";
	public const string F_PERS_EMAILADDRESS = "Pers_EmailAddress";
	/// <summary>Virtual field: the type of the person's e-mail address.</summary>
	public const string VF_EMAILTYPE = "vf_EmailType";
	/// <summary>The primary address of the person's company; not a Person column, so not cached here.</summary>
	public const string F_COMP_PRIMARYADDR = AccPacLogTableCompany.F_COMP_PRIMARYADDR;

	public AccPacLogTablePerson ( IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn ) : base ( tblNode, physTable, conn )
	{
		foreach ( string fld in new string[] { F_PERS_PERSONID, F_PERS_COMPANYID, F_PERS_FIRSTNAME, F_PERS_LASTNAME,
					F_PERS_PRIMARYADDR, F_PERS_CREATEDBY, F_PERS_CREATEDDATE, F_PERS_UPDATEDBY, F_PERS_UPDATEDDATE } )
			m_currentRowCache.Add( fld, new RowCacheEntry( null ) );
	}

	// the id of the row inserted, updated or matched is cached for the child tables, which read it
	// and the person's company with getCacheValNoQuery; a company not yet known is read from the row
	public override TablePrimaryKey[] doOp( ITRecord srcRec, TablePrimaryKey parentKey, TablePrimaryKey currentKey ) {
		TablePrimaryKey[] keys = base.doOp( srcRec, parentKey, currentKey );
		if ( m_currentPrimaryKey != null ) {
			updateRowCache( F_PERS_PERSONID, m_currentPrimaryKey.getMatchVal() );
			getCacheVal( F_PERS_COMPANYID );
		}
		return keys;
	}
}
}
