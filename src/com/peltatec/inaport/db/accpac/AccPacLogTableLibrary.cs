/*
 * Acts as the logical table for Sage CRM Library rows, which register a document file against its
 * parent records. The constructor resolves ancestor Account, Company, Person and Lead logical
 * tables and keeps the connector and physical DB in their Sage CRM SQL types. The schema gains a
 * virtual source path field that insertRec turns into the stored file path and file name, with
 * names taken from the parent tables' cached rows. insertRec then copies the file to the server:
 * before the row insert on SQL connectors, and after it on web service connectors, so the new key
 * can go with the upload.
 */
using System;

using log4net;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;



namespace com.peltatec.inaport.db.accpac
{


/// <summary>
/// Parent references stay null for ancestors the profile tree does not contain.
/// </summary>
public class AccPacLogTableLibrary : AccPacLogTable
{
	private static ILog dlog = LogManager.GetLogger( "debug."+ typeof( AccPacLogTableLibrary ).FullName );
	public const string F_LIBR_PERSONID = "Libr_PersonId";
	public const string F_LIBR_ACCOUNTID = "Libr_AccountId";
	public const string F_LIBR_COMPANYID = "Libr_CompanyId";
	public const string F_LIBR_FILEPATH = "Libr_FilePath";
	public const string F_LIBR_FILENAME = "Libr_FileName";

	/// <summary>
	/// Virtual field names: they are not Library columns and are added to the schema at run time.
	/// </summary>
	public const string F_LIBR_VF_SRCPATH = "vfLibr_SourceFilePath";
	public const string F_LIBR_VF_SRCDATA = "vfLibr_SourceFileContents";

	public const string F_LIBR_CREATEDBY = "Libr_CreatedBy";
	public const string F_LIBR_CREATEDDATE = "Libr_CreatedDate";
	public const string F_LIBR_UPDATEDBY = "Libr_UpdatedBy";
	public const string F_LIBR_UPDATEDDATE = "Libr_UpdatedDate";
	public const string F_LIBR_USERID = "Libr_UserId";

    /// <summary>
    /// The constructor casts the connector and physical DB to these types, so other connector or DB
    /// classes throw InvalidCastException there.
    /// </summary>
    private ConnectorAccPacSQL m_con = null;
	private SageCRMPhysDB_Base m_physDB;
	private ITablePhysical m_physTable;
	private bool m_conIsWS;
    private AccPacLogTableAccount m_parentAccTbl;
	private AccPacLogTableCompany m_parentCompTbl;
	private AccPacLogTablePerson m_parentPersTbl;
	private AccPacLogTableLead   m_parentLeadTbl;


	// **************************************************************************************************************** //
	// *********************************** Constructors, factory-type methods ***************************************** //
	// **************************************************************************************************************** //

	public AccPacLogTableLibrary ( IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn ) : base ( tblNode, physTable, conn )
	{
		m_con = (ConnectorAccPacSQL)conn;
	
		m_conIsWS = conBase is ConnectorAccPacWS;
		m_physDB = (SageCRMPhysDB_Base)conn.getPhysDB();
		m_physTable = physTable;

		IPTableNode prnt = tblNode.getAncestor( "Account" );
		if (prnt != null)
		    m_parentAccTbl = (AccPacLogTableAccount) prnt.getLogTable();

		prnt = tblNode.getAncestor( "Company" );
		if (prnt != null)
		    m_parentCompTbl = (AccPacLogTableCompany) prnt.getLogTable();

		prnt = tblNode.getAncestor( "Person" );
		if (prnt != null)
		    m_parentPersTbl = (AccPacLogTablePerson) prnt.getLogTable();

		prnt = tblNode.getAncestor( "Lead" );
		if (prnt != null)
		    m_parentLeadTbl = (AccPacLogTableLead) prnt.getLogTable();
	}

// ---------------- Methods defined in ITableLogical interface ---------------- //

	public override ITRecordSchema getRecordSchema(){
	   // The schema is built once. The virtual source path field is added to the record schema,
	   // and to the LIBRARY data dictionary table if that table lacks it, so lookups by that name
	   // find a definition.
	   if ( myRecSchema == null ) {
			myRecSchema    = m_physTable.getRecordSchema();
	       	ITFieldSchema vfSchema;
			DDTable vfLibraryTable = conBase.getDatabaseDef().getTable( "LIBRARY" );
			DDField vfLibraryField = null;

			int id = myRecSchema.getMaxFieldId() + 1;
			vfSchema = new ITFieldSchema(
							id, 
							65000, 
							id,
							F_LIBR_VF_SRCPATH,
							F_LIBR_VF_SRCPATH,
							DBEnums.DataType.VARCHAR,
							1 );

			myRecSchema.addFieldSchema( vfSchema );  // to myRecSchema need to contain extended fields

			vfLibraryField = vfLibraryTable.getField( F_LIBR_VF_SRCPATH );  // to DBDataDict need to contain extended fields

			if ( vfLibraryField == null ) {

				vfLibraryField =  new DDField(F_LIBR_VF_SRCPATH, F_LIBR_VF_SRCPATH,
							"", DBEnums.DataType.VARCHAR, 65000 );

				vfLibraryTable.addField( vfLibraryField );
			}
		}
		return myRecSchema;
	}

	// override the base version to provide our own stuff that inserts the relevant foreign keys
	public override TablePrimaryKey insertRec( ITRecord srcRec, ITRecord librRec, TablePrimaryKey parentKey ) {
		TablePrimaryKey insertKey;
		ITField vfSrcPathFld;
		string[] fileInfo = null;
		string srcPath = null;

		string defAccPacUser = Convert.ToString(myTblNode.getACCPACUserId());
		if ( defAccPacUser.Equals( "-1" ) ) 
			defAccPacUser = ( ( ConnectorAccPacSQL ) conBase ).getDefAccPacUser().ToString();

		string parentId = null;
		// Each parent present writes its cached id into its own column, so one record can carry an
		// account, a company and a person id.
		if ( m_parentAccTbl != null ) {
		    parentId = m_parentAccTbl.getCacheVal( AccPacLogTableAccount.F_ACC_ACCOUNTID );
		    chkFld(librRec, F_LIBR_ACCOUNTID, parentId );
		}
		if ( m_parentCompTbl != null ) {
		    parentId = m_parentCompTbl.getCacheVal( AccPacLogTableCompany.F_COMP_COMPANYID );
		    chkFld(librRec, F_LIBR_COMPANYID, parentId );
		}
		if ( m_parentPersTbl != null ) {
		    parentId = m_parentPersTbl.getCacheVal( AccPacLogTablePerson.F_PERS_PERSONID );
		    chkFld(librRec, F_LIBR_PERSONID, parentId );
		}

		// --------------  conversion from source file information ------------------
		if ( ( vfSrcPathFld = librRec.getField( F_LIBR_VF_SRCPATH ) ) != null ) {
			string clientName = null;
			string firstName = null;
			string lastName = null;

			if ( m_parentAccTbl != null ) {
				clientName = m_parentAccTbl.getCacheVal( AccPacLogTableAccount.F_ACC_NAME );
				if ( clientName != null ) {
					clientName = clientName.Trim();
				}
			}
			// Checked after the account, so a company name replaces an account name when both
			// parents exist.
			if ( m_parentCompTbl != null ) {
				clientName = m_parentCompTbl.getCacheVal( AccPacLogTableCompany.F_COMP_NAME );
				if ( clientName != null ) {
					clientName = clientName.Trim();
				}
			}
			if ( m_parentPersTbl != null ) {
				firstName = m_parentPersTbl.getCacheVal( AccPacLogTablePerson.F_PERS_FIRSTNAME );
				if ( firstName != null ) {
					firstName = firstName.Trim();
				}

				lastName = m_parentPersTbl.getCacheVal( AccPacLogTablePerson.F_PERS_LASTNAME );
				if ( lastName != null ) {
					lastName = lastName.Trim();
				}
			}

			srcPath = vfSrcPathFld.getValAsStr();
			// The first result element is written as the file path and the second as the file
			// name.
			fileInfo = m_physDB.getDocumentPath( srcPath, null, clientName, lastName, firstName );

			chkFld( librRec, F_LIBR_FILEPATH, fileInfo[ 0 ] );
			chkFld( librRec, F_LIBR_FILENAME, fileInfo[ 1 ] );
			// Marked clean after the conversion, because only the derived path and name are meant
			// to be stored.
			vfSrcPathFld.clearDirty();
		}

		// On web service connectors the row is inserted first so its key can be passed with the
		// upload. On SQL connectors the file is copied first, so an exception from the copy stops
		// the row from being inserted.
		if ( m_conIsWS ) {

			// Work around for WS inserts - we need to keep track of the facstream identification key (Libr_LibraryId) for file uploading
			// using the WS interface
			insertKey = physTable.insertRec( librRec, parentKey );
			m_currentPrimaryKey = insertKey;

			// No copy is made when the record had no source path field.
			if ( srcPath != null ) {
				m_physDB.copyFileToServer( srcPath, 
                                        fileInfo[ 0 ], 
                                        fileInfo[ 1 ], 
                                        defAccPacUser, 
                                        insertKey.getMatchVal(),
                                        null );
			}
		} else {
			if ( srcPath != null ) {
				m_physDB.copyFileToServer( srcPath, 
                                    fileInfo[ 0 ], 
                                    fileInfo[ 1 ], 
                                    defAccPacUser, 
                                    null,
                                    null );
			}
			insertKey = physTable.insertRec( librRec, parentKey );
			m_currentPrimaryKey = insertKey;
		}

		return insertKey;
	}
}
}
