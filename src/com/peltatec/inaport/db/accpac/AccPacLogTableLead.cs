using System;

using log4net;

using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;


namespace com.peltatec.inaport.db.accpac
{
/// <summary>
/// Logical table for Lead rows. It defaults the assigned user and caches the new lead id so child
/// tables can read it.
/// </summary>
public class AccPacLogTableLead : AccPacLogTable
{
	private static ILog dlog = LogManager.GetLogger( "debug."+ typeof( AccPacLogTableLead ).FullName );
	
	public const string F_LEAD_LEADID = "Lead_LeadId";
	public const string F_LEAD_ASSIGNEDUSERID = "Lead_AssignedUserID";
        
    private DBLogTable myLogTblParent;
	private PhysDB myPhysDB;
	private ITablePhysical m_physTable;

	private TableFactory myTableFac;

	// **************************************************************************************************************** //
	// *********************************** Constructors, factory-type methods ***************************************** //
	// **************************************************************************************************************** //

	public AccPacLogTableLead ( IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn ) : base ( tblNode, physTable, conn )
	{
		myTableFac = conn.getTableFactory();
		myPhysDB = conn.getPhysDB();

		m_physTable = physTable;
		// The lead id entry must exist before the first insert, so child tables can look it up
		// through the row cache.
		m_currentRowCache.Add(F_LEAD_LEADID,
                new RowCacheEntry(null));
	}

// ---------------- Methods defined in ITableLogical interface ---------------- //

	// ... as opposed to our old physical implementation where you had to call another method
	// in the physical table, we now delegate to the physical table's initIndexes method to load
	// and initialise the indexes we need
	public override void init( IUpdateCallback caller ) {
		m_physTable.initIndexes( caller );
	}

    public void setParentTbl(DBLogTable parentTbl)
        {
        myLogTblParent = parentTbl;
        }

	public override ITRecordSchema getRecordSchema(){
	   if ( myRecSchema == null ) {
			myRecSchema    = m_physTable.getRecordSchema();
		}
		return myRecSchema;
	}

	// override the base version to provide our own stuff that inserts the relevant foreign keys
	public override TablePrimaryKey insertRec( ITRecord srcRec, ITRecord leadRec, TablePrimaryKey parentKey ) {
        TablePrimaryKey insertKey;

		string defAccPacUser = Convert.ToString(myTblNode.getACCPACUserId());
		if ( defAccPacUser.Equals( "-1" ) ) 
			defAccPacUser = ( ( ConnectorAccPacSQL ) conBase ).getDefAccPacUser().ToString();

		// An assigned user the source already gave is kept. The default user is applied only when
		// the field is absent.
		if ( leadRec.getField( F_LEAD_ASSIGNEDUSERID ) == null )
			leadRec.addField( F_LEAD_ASSIGNEDUSERID, defAccPacUser, true );
		
		insertKey = m_physTable.insertRec( leadRec, parentKey );

		// The generated key is written back into the record before the cache refresh, so children
		// see the new lead id.
		chkFld( leadRec, F_LEAD_LEADID, insertKey.getMatchVal() );

		updateRowCache( leadRec );
        m_currentPrimaryKey = insertKey;
        return insertKey;
	}

	// override the base version to provide our own stuff that inserts the relevant foreign keys
	public override TablePrimaryKey updateRec( ITRecord srcRec, ITRecord leadRec, TablePrimaryKey emailKey, TablePrimaryKey parentKey ) {
		
		TablePrimaryKey updateKey = m_physTable.updateRec( leadRec, emailKey, parentKey );

		// The lead id is written back into the record before the cache refresh, so children
		// see the updated lead id.
		chkFld( leadRec, F_LEAD_LEADID, updateKey.getMatchVal() );

		updateRowCache( leadRec );
        m_currentPrimaryKey = emailKey;

		return updateKey;
	}

}
}
