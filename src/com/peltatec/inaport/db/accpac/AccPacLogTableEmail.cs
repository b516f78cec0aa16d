/*
 * Acts as the logical table for Sage CRM Email rows and writes them either as child records of a
 * company or person, or from the email address held on a parent record. The constructor finds the
 * Account, Company and Person logical tables above this node in the profile tree. On 7.1 and 7.2
 * SQL connectors it also reuses or builds an EmailLink table, and insertRec then writes a link row
 * instead of putting parent ids into the email itself. The insBusEmail_* and updBusEmail_* methods
 * build email records from a parent record's address and type fields, reading the parent table's
 * cached current-row ids. The update variants query for an existing undeleted email of the same
 * type, then insert, update the single match, or throw when several match.
 */
using System;

using log4net;

using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.exceptions;


namespace com.peltatec.inaport.db.accpac
{
/// <summary>
/// The parent table references are set from ancestor nodes in the constructor and can be replaced
/// later through setParentTbl; the other fields are set once in the constructor.
/// </summary>
public class AccPacLogTableEmail : AccPacLogTable
{
	private static ILog dlog = LogManager.GetLogger( "debug."+ typeof( AccPacLogTableEmail ).FullName );

	/// <summary>
	/// Email column names, used both as record field names and inside the SQL text built by the
	/// update methods.
	/// </summary>
	public const string F_EMAI_EMAILID			= "Emai_EmailId";
    public const string F_EMAI_COMPANYID		= "Emai_CompanyID";
    public const string F_EMAI_PERSONID			= "Emai_PersonID";
    public const string F_EMAI_TYPE				= "Emai_Type";
    public const string F_EMAI_CREATEDBY		= "Emai_CreatedBy";
    public const string F_EMAI_CREATEDDATE		= "Emai_CreatedDate";
    public const string F_EMAI_UPDATEDBY		= "Emai_UpdatedBy";
    public const string F_EMAI_UPDATEDDATE		= "Emai_UpdatedDate";
    public const string F_EMAI_EMAILADDRESS		= "Emai_EmailAddress";

    /// <summary>
    /// Type value used whenever neither the incoming record nor the parent supplies one, for both
    /// Emai_Type and ELink_Type.
    /// </summary>
    public const string F_FLDVAL_EMAILTYPE_BUS  = "Business";

    /// <summary>
    /// Name of a virtual field added to the schema on 7.1+ connectors; insertLinkRec copies its
    /// value into ELink_Type when a record carries it.
    /// </summary>
    public const string F_EMAI_VF_EMAILTYPE     = "vf_EmailType";

    /// <summary>
    /// Each stays null when the node has no ancestor of that name and setParentTbl has not supplied
    /// one.
    /// </summary>
    private AccPacLogTableAccount   m_parentAccTbl;
    private AccPacLogTableCompany   m_parentCompTbl;
    private AccPacLogTablePerson    m_parentPersTbl;

	/// <summary>
	/// EmailLink logical table, created only on 7.1+ connectors; init checks it for null because it
	/// stays unset otherwise.
	/// </summary>
	private ITableLogical m_LinkTbl;
	private bool m_conIsWS;
	private bool m_isCRM71plus;

	private PhysDB myPhysDB;
	private TableFactory myTableFac;

	// **************************************************************************************************************** //
	// *********************************** Constructors, factory-type methods ***************************************** //
	// **************************************************************************************************************** //

	public AccPacLogTableEmail ( IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn ) : base ( tblNode, physTable, conn )
	{
		// Both flags are fixed here and choose the insert path: parent ids in Email columns, or a
		// separate EmailLink row on 7.1+ SQL connectors.
		m_conIsWS = conBase is ConnectorAccPacWS;
		m_isCRM71plus = conBase is ConnectorSCRM_71_SQL || conn is ConnectorSCRM_72_SQL;
	
		
		// myPhysDB is kept for the raw SELECTs that the update methods send.
		myTableFac = conn.getTableFactory();
		myPhysDB = conn.getPhysDB();	
		
		this.physTable = physTable;
		// The cast assumes the ancestor's logical table has the matching class, and it throws
		// InvalidCastException if not.
		IPTableNode prnt = tblNode.getAncestor( "Account" );
		if (prnt != null)
		    m_parentAccTbl = (AccPacLogTableAccount) prnt.getLogTable();

		prnt = tblNode.getAncestor( "Company" );
		if (prnt != null)
		    m_parentCompTbl = (AccPacLogTableCompany) prnt.getLogTable();

		prnt = tblNode.getAncestor( "Person" );
		if (prnt != null)
		    m_parentPersTbl = (AccPacLogTablePerson) prnt.getLogTable();

		if ( m_isCRM71plus ) {
			// An EmailLink node already declared above this one in the profile is reused as is.
			IPTableNode tN = tblNode.getAncestor( "EmailLink" );
			
			if ( tN != null )  {
				m_LinkTbl = myTableFac.getLogicalTable( tN, conn );
			}
			else {
				
				// Otherwise an EmailLink node is built here, with this node passed in, and set up
				// before the factory turns it into a logical table.
				tN = new IPTableNode( "EmailLink", tblNode );
				
				// An id of -1 means the node has no user set, so the connector's default user id
				// is used.
				string userId = Convert.ToString( myTblNode.getACCPACUserId() );
				if ( userId.Equals( "-1" ) ) 
					userId = ( ( ConnectorAccPacSQL ) conBase ).getDefAccPacUser().ToString();
		
				tN.setDefaultUserId( userId );
				
				tN.setOp( 10 );	
					
				IPTableIndexes tIn = new IPTableIndexes();
				
				// The primary key expression comes from the data dictionary's EmailLink
				// definition; the child key is set to ELink_RecordId.
				DDTable tableDef = conn.getDatabaseDef().getTable( "EmailLink" );
				tIn.setPKExpr( tableDef.getPrimKey().getKeyExpr() );
			
				tIn.setChildKeyExpr( "#ELink_RecordId" );
				// This is the foreign key from EmailLink to EMAIL; an empty expression means the
				// dictionary defines none.
				string s_entityLink_to_email = tableDef.getForeignKeyFor( "EMAIL" ).getKeyExpr() ;
				if ( s_entityLink_to_email.Equals( "" ) )
					//Prevents parser exception IPTableIndex 481: "Missing foreign key map"
					tIn.setFKMap( null );
				else 
					tIn.setFKMap( new IPIndexMap( tableDef.getPrimKey().getKeyExpr(), s_entityLink_to_email, "" ) );	
				
				// All index and flag setup must happen before getLogicalTable, which receives the
				// finished node.
				tN.setIndexSetup( tIn );

	    		tN.setCheckTargetDifferent( tblNode.getCheckTargetDifferent() );
	    		tN.setTruncateFlds(false);
	        	m_LinkTbl = myTableFac.getLogicalTable( tN, conBase );
			}
			
		}
	}


// ---------------- Methods defined in ITableLogical interface ---------------- //

	// ... as opposed to our old physical implementation where you had to call another method
	// in the physical table, we now delegate to the physical table's initIndexes method to load
	// and initialise the indexes we need
	public override void init( IUpdateCallback caller ) {
		// The email table's indexes are loaded first, then the link table's, when there is one.
		physTable.initIndexes( caller );
	    if ( m_LinkTbl != null )
		    m_LinkTbl.init( caller );
	}

    /// <summary>
    /// A later call replaces the parent taken from the profile tree; any other table type is
    /// ignored.
    /// </summary>
    public void setParentTbl(DBLogTable parentTbl)
        {
        if (parentTbl is AccPacLogTableCompany)
            m_parentCompTbl = (AccPacLogTableCompany) parentTbl;
        else if (parentTbl is AccPacLogTablePerson)
            m_parentPersTbl = (AccPacLogTablePerson) parentTbl;
        }

	/// <summary>
	/// The schema is built once and cached in myRecSchema, so the virtual field is added only once.
	/// For example, if the highest existing field id is 20, vf_EmailType gets id 21.
	/// </summary>
	public override ITRecordSchema getRecordSchema(){
	   if ( myRecSchema == null ) {
			myRecSchema    = physTable.getRecordSchema();            
			if ( m_isCRM71plus ) {  // add in a field for the email type
	            
	            int id = myRecSchema.getMaxFieldId() + 1;
	            ITFieldSchema vf = new ITFieldSchema(
	                id,
	                64000,
	                id,
	                F_EMAI_VF_EMAILTYPE,
	                F_EMAI_VF_EMAILTYPE,
	                DBEnums.DataType.VARCHAR,
	                1 );
	            
	            myRecSchema.addFieldSchema( vf );
			}
			
		}
		return myRecSchema;
	}

	// override the base version to provide our own stuff that inserts the relevant foreign keys
	public override TablePrimaryKey insertRec( ITRecord srcRec, ITRecord emailRec, TablePrimaryKey parentKey ) {
		TablePrimaryKey insertKey;
		string emailId = null;
		string entityRecId;
		int entityTypeId = -1;
		
		// These defaults remain, the string "NULL" and -1, when no company or person parent
		// exists.
		entityRecId = "NULL";
		if ( m_isCRM71plus ) {  //CRM 7.1 E-Mail Link Info
			if ( m_parentCompTbl != null ) {
				entityTypeId = 5; // Account = 1, Contact = 2, Opportunity = 3, Lead = 4, Company = 5
				entityRecId = m_parentCompTbl.getCacheVal(AccPacLogTableCompany.F_COMP_COMPANYID );
			}
			// Checked after the company, so when both parents exist the link row points at the
			// person.
			if ( m_parentPersTbl != null ) {
				entityTypeId = 13; // Profile = 12, Person = 13
				entityRecId = m_parentPersTbl.getCacheVal(AccPacLogTablePerson.F_PERS_PERSONID );
			}
		}
		else {
			// The type defaults to Business only when the record has no type field at all.
			if ( emailRec.getField( F_EMAI_TYPE ) == null && !m_isCRM71plus )  //Not used with 7.1
				emailRec.addField(  F_EMAI_TYPE, F_FLDVAL_EMAILTYPE_BUS, true );

			// Both ids can be set here: with a company and a person parent, the record gets
			// Emai_CompanyID and Emai_PersonID.
			if ( m_parentCompTbl != null ) {
				emailId = m_parentCompTbl.getCacheVal( AccPacLogTableCompany.F_COMP_COMPANYID );
				chkFld(emailRec, F_EMAI_COMPANYID, emailId );
			}
			if ( m_parentPersTbl != null ) {
				emailId = m_parentPersTbl.getCacheVal( AccPacLogTablePerson.F_PERS_PERSONID );
				chkFld(emailRec, F_EMAI_PERSONID, emailId );
			}
		}
		insertKey = physTable.insertRec( emailRec, parentKey );
        m_currentPrimaryKey = insertKey;

		// Web service connectors get the email row only and no EmailLink row.
		if ( m_isCRM71plus && !m_conIsWS ) {
			insertLinkRec( insertKey, emailRec, entityTypeId, entityRecId );
		}

		return insertKey;
	}

	/// <summary>
	/// ELink_EmailId comes from the new email's key, and the entity fields come from insertRec.
	/// ELink_Type takes the virtual type field when the record carries it, else Business.
	/// </summary>
	private void insertLinkRec( TablePrimaryKey emailKey, ITRecord emailRec, int entityTypeId, string entityRecId  ) {
		
		ITRecord link = m_LinkTbl.newRecord();
		link.addField( "ELink_EmailId", emailKey.getMatchVal(), true );
		link.addField( "ELink_EntityId", entityTypeId, true );
		link.addField( "ELink_RecordId", entityRecId, true );
		ITField tFld;
		if ( ( tFld = emailRec.getField( AccPacLogTableEmail.F_EMAI_VF_EMAILTYPE ) ) != null ) 
			link.addField( "ELink_Type", tFld.getVal(), true);
		else
			link.addField( "ELink_Type", AccPacLogTableEmail.F_FLDVAL_EMAILTYPE_BUS, true);

		// The email key is passed as the parent key of the link insert.
		m_LinkTbl.getPhysTable().insertRec( link, emailKey );		
		
	}

	// override the base version to provide our own stuff that inserts the relevant foreign keys
	public override TablePrimaryKey updateRec( ITRecord srcRec, ITRecord emailRec, TablePrimaryKey emailKey, TablePrimaryKey parentKey ) {
		
		// Parent ids are not rechecked on update; the incoming email key, not the returned one,
		// becomes the current primary key.
		TablePrimaryKey updateKey = physTable.updateRec( emailRec, emailKey, parentKey );
        m_currentPrimaryKey = emailKey;

		return updateKey;
	}


#region insertBusMailBasedParent methods

    // Inserts the main business email with business type value from a person record
    public ITRecord insBusEmail_Pers(ITRecord parentRec, TablePrimaryKey parentKey, bool addrIsGrandChild)
        {
            ITRecord emailRec = null;
            TablePrimaryKey newKey = null;
            ITField emailAddrFld, evFld; //vf_EmailType

            string defAccPacUser = Convert.ToString(myTblNode.getACCPACUserId());
            if (defAccPacUser.Equals("-1"))
                defAccPacUser = ((ConnectorAccPacSQL)conBase).getDefAccPacUser().ToString();
            // The type field is marked clean whether or not an email is written.
            evFld = parentRec.getField(AccPacLogTablePerson.VF_EMAILTYPE);
            if (evFld != null) evFld.clearDirty();

            emailAddrFld = parentRec.getField(AccPacLogTablePerson.F_PERS_EMAILADDRESS);
            if (emailAddrFld != null && emailAddrFld.isDirty())
            {
                emailRec = physTable.newRecord();

                // makePersEmailRec adds the four audit fields; company, person, type and address
                // are added afterwards.
                emailRec = makePersEmailRec(parentRec, emailRec, defAccPacUser);

                if (addrIsGrandChild)
                    emailRec.addField(AccPacLogTableEmail.F_EMAI_COMPANYID,
                        m_parentPersTbl.getCacheVal(AccPacLogTablePerson.F_PERS_COMPANYID), true);


                emailRec.addField(AccPacLogTableEmail.F_EMAI_PERSONID,
                    m_parentPersTbl.getCacheVal(AccPacLogTablePerson.F_PERS_PERSONID), true);

                if (evFld == null)
                    emailRec.addField(AccPacLogTableEmail.F_EMAI_TYPE,
                        AccPacLogTableEmail.F_FLDVAL_EMAILTYPE_BUS, true);
                else
                {
                    string ev = evFld.getValAsStr();
                    emailRec.addField(AccPacLogTableEmail.F_EMAI_TYPE, ev, true);
                }

                emailRec.addField(AccPacLogTableEmail.F_EMAI_EMAILADDRESS,
                    emailAddrFld.getValAsStr(), true);

                // newKey is still null here, and the key returned by the insert is not kept;
                // callers get only the record.
                physTable.insertRec(emailRec, newKey);
            }

            return emailRec;
        }

    // Inserts the company main business email with business type value from a company record
    public ITRecord insBusEmail_Comp(ITRecord parentRec, TablePrimaryKey parentKey)
        {

            ITRecord emailRec = null;
            TablePrimaryKey newKey = null;
            ITField emailAddrFld, evFld;

            string defAccPacUser = Convert.ToString(myTblNode.getACCPACUserId());
            if (defAccPacUser.Equals("-1"))
                defAccPacUser = ((ConnectorAccPacSQL)conBase).getDefAccPacUser().ToString();
            evFld = parentRec.getField(AccPacLogTablePerson.VF_EMAILTYPE);
            if (evFld != null) evFld.clearDirty();

            emailAddrFld = parentRec.getField(AccPacLogTableCompany.F_COMP_EMAILADDRESS);
            if (parentRec != null && emailAddrFld != null && emailAddrFld.isDirty())
            {
                emailRec = physTable.newRecord();

                emailRec = makeCompEmailRec(parentRec, emailRec, defAccPacUser);

                if (evFld == null)
                    emailRec.addField(AccPacLogTableEmail.F_EMAI_TYPE,
                        AccPacLogTableEmail.F_FLDVAL_EMAILTYPE_BUS, true);
                else
                {
                    string ev = evFld.getValAsStr();
                    emailRec.addField(AccPacLogTableEmail.F_EMAI_TYPE, ev, true);
                }

                emailRec.addField(AccPacLogTableEmail.F_EMAI_COMPANYID,
                    m_parentCompTbl.getCacheVal(AccPacLogTableCompany.F_COMP_COMPANYID), true);

                if (emailAddrFld != null)
                    emailRec.addField(AccPacLogTableEmail.F_EMAI_EMAILADDRESS,
                        emailAddrFld.getValAsStr(), true);

                physTable.insertRec(emailRec, newKey);
            }

            return emailRec;
        }

    // Creates a bare email record based out of person record
    private ITRecord makePersEmailRec(ITRecord parentRec, ITRecord emailRec, string defUser)
        {
            ITField fld;
            DateTime currDateTime = System.DateTime.Now;
            fld = parentRec.getField(AccPacLogTablePerson.F_PERS_CREATEDBY);

            if (fld != null)
                emailRec.addField(AccPacLogTableEmail.F_EMAI_CREATEDBY,
                    fld.getVal(), true);
            else
                emailRec.addField(AccPacLogTableEmail.F_EMAI_CREATEDBY,
                    defUser, true);

            fld = parentRec.getField(AccPacLogTablePerson.F_PERS_CREATEDDATE);
            if (fld != null)
                emailRec.addField(AccPacLogTableEmail.F_EMAI_CREATEDDATE,
                    fld.getVal(), true);
            else
                emailRec.addField(AccPacLogTableEmail.F_EMAI_CREATEDDATE,
                    currDateTime, true);

            fld = parentRec.getField(AccPacLogTablePerson.F_PERS_UPDATEDBY);
            if (fld != null)
                emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDBY,
                    fld.getVal(), true);
            else
                emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDBY,
                    defUser, true);

            fld = parentRec.getField(AccPacLogTablePerson.F_PERS_UPDATEDDATE);
            if (fld != null)
                emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDDATE,
                    fld.getVal(), true);

            else
                emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDDATE,
                    currDateTime, true);

            return emailRec;
        }

    // Creates a bare email record based out of company record
    private ITRecord makeCompEmailRec(ITRecord parentRec, ITRecord emailRec, string defUser)
        {
            ITField fld;
            DateTime currDateTime = System.DateTime.Now;
            fld = parentRec.getField(AccPacLogTableCompany.F_COMP_CREATEDBY);

            if (fld != null)
                emailRec.addField(AccPacLogTableEmail.F_EMAI_CREATEDBY,
                    fld.getVal(), true);
            else
                emailRec.addField(AccPacLogTableEmail.F_EMAI_CREATEDBY,
                    defUser, true);

            fld = parentRec.getField(AccPacLogTableCompany.F_COMP_CREATEDDATE);
            if (fld != null)
                emailRec.addField(AccPacLogTableEmail.F_EMAI_CREATEDDATE,
                    fld.getVal(), true);
            else
                emailRec.addField(AccPacLogTableEmail.F_EMAI_CREATEDDATE,
                    currDateTime, true);

            fld = parentRec.getField(AccPacLogTableCompany.F_COMP_UPDATEDBY);
            if (fld != null)
                emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDBY,
                    fld.getVal(), true);
            else
                emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDBY,
                    defUser, true);

            fld = parentRec.getField(AccPacLogTableCompany.F_COMP_UPDATEDDATE);
            if (fld != null)
                emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDDATE,
                    fld.getVal(), true);

            else
                emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDDATE,
                    currDateTime, true);

            return emailRec;
        }

#endregion //insertBusMailBasedParent methods

#region updateBusMailBasedParent methods

    // Updates the main business email with business type value from a person record
    public void updBusEmail_Pers(ITRecord parentRec, TablePrimaryKey parentKey, bool addrIsGrandChild)
        {

            string emailId = "";
            ITRecord emailRec = null;
            TablePrimaryKey newKey = null;
            ITField emailAddrFld, emailTypeFld;

            string defAccPacUser = Convert.ToString(myTblNode.getACCPACUserId());
            if (defAccPacUser.Equals("-1"))
                defAccPacUser = ((ConnectorAccPacSQL)conBase).getDefAccPacUser().ToString();

            emailAddrFld = parentRec.getField(AccPacLogTablePerson.F_PERS_EMAILADDRESS);

            // The resolved type selects which existing email is matched, so each type can have its
            // own row per person.
            emailTypeFld = parentRec.getField(AccPacLogTablePerson.VF_EMAILTYPE);
            string emailType;
            if (emailTypeFld != null)
            {
                emailTypeFld.clearDirty();
                emailType = emailTypeFld.getValAsStr();
            }
            else
                emailType = AccPacLogTableEmail.F_FLDVAL_EMAILTYPE_BUS;

            // Work is done when the address is dirty, or when a type field is present even if the
            // address is clean.
            if (parentRec != null)
                if ((emailAddrFld != null && emailAddrFld.isDirty()) || emailTypeFld != null)
                {
                    // Values are put straight into the SQL text, with single quotes doubled so
                    // they stay inside the literal; for example, an id of O'Neil is sent as
                    // 'O''Neil'.
                    string[][] s = myPhysDB.query
                        ("SELECT " + AccPacLogTableEmail.F_EMAI_EMAILID +
                            " FROM Email" +
                            " WHERE " + AccPacLogTableEmail.F_EMAI_PERSONID +
                            " = '" + parentKey.getMatchVal().ToString().Replace("'", "''") + "'" +
                            " AND " + AccPacLogTableEmail.F_EMAI_TYPE + " = '" + (emailType ?? "").Replace("'", "''") +
                            "' AND emai_deleted is null");
                    // Insert record if record does not exist
                    if (s != null)
                    {
                        // An empty result, or a first row with a null id, counts as no existing
                        // email; the method returns after the insert attempt.
                        if (s.Length == 0 || s[0][0] == null)
                        {
                            // insBusEmail_Pers returns null when the address is absent or clean,
                            // so nothing is inserted in that case.
                            emailRec = insBusEmail_Pers(parentRec, parentKey, addrIsGrandChild);

                            if (emailRec != null)
                                emailId = emailRec.getFieldValAsStr(AccPacLogTableEmail.F_EMAI_EMAILID);
                            return;
                        }
                    }
                
                // The update record is sparse: only audit fields, and type and address when the
                // parent has them, are added, so other email columns are not touched.
                if (s != null && s.Length == 1)
                    {
                         emailId = s[0][0];
                        emailRec = new ITRecord(this.getRecordSchema());

                        // Last Update information
                        ITField updFld;

                        if ((updFld = parentRec.getField(AccPacLogTablePerson.F_PERS_UPDATEDBY)) != null)
                            emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDBY,
                                updFld.getVal(), true);
                        else
                            emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDBY,
                                defAccPacUser, true);

                        if ((updFld = parentRec.getField(AccPacLogTablePerson.F_PERS_UPDATEDDATE)) != null)
                            emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDDATE,
                                updFld.getVal(), true);
                        else
                            emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDDATE,
                                System.DateTime.Now, true);

                        if (emailTypeFld != null)
                            emailRec.addField(AccPacLogTableEmail.F_EMAI_TYPE,
                                emailTypeFld.getValAsStr(), true);

                        if (emailAddrFld != null)
                            emailRec.addField(AccPacLogTableEmail.F_EMAI_EMAILADDRESS,
                                emailAddrFld.getValAsStr(), true);

                        // The key is rebuilt from the matched id string through the table's index
                        // manager before the physical update.
                        newKey = new TablePrimaryKey(physTable.getTableIndexManager(),
                            emailId);
                        newKey = physTable.updateRec(emailRec, newKey, parentKey);
                    }
                    else if (s != null && s.Length > 1)
                    {
                        // A null query result matches no branch and the method does nothing.
                        throw new DBNodeException(myTblNode,
                            MVErrors.DBROW_DATAERR,
                            new string[] { "Multiple business emails found for person id: " + parentKey.getMatchVal().ToString()});
                    }
                }

        }

    // Updates the company main business email with business type value from a company record
    public void updBusEmail_Comp(ITRecord parentRec, TablePrimaryKey parentKey)
        {
            string emailId = "";

            ITRecord emailRec = null;
            TablePrimaryKey newKey = null;
            ITField emailAddrFld;
            ITField emailTypeFld;

            string defAccPacUser = Convert.ToString(myTblNode.getACCPACUserId());
            if (defAccPacUser.Equals("-1"))
                defAccPacUser = ((ConnectorAccPacSQL)conBase).getDefAccPacUser().ToString();

            emailTypeFld = parentRec.getField(AccPacLogTableCompany.VF_EMAILTYPE);
            string emailType;
            if (emailTypeFld != null)
            {
                emailTypeFld.clearDirty();
                emailType = emailTypeFld.getValAsStr();
            }
            else
                emailType = AccPacLogTableEmail.F_FLDVAL_EMAILTYPE_BUS;

            emailAddrFld = parentRec.getField(AccPacLogTableCompany.F_COMP_EMAILADDRESS);

            if (parentRec != null)
                if ((emailAddrFld != null && emailAddrFld.isDirty()) || emailTypeFld != null) 
                {
                    string[][] s = myPhysDB.query
                        ("SELECT " + AccPacLogTableEmail.F_EMAI_EMAILID +
                            " FROM Email" +
                            " WHERE " + AccPacLogTableEmail.F_EMAI_COMPANYID +
                            " = '" + parentKey.getMatchVal().ToString().Replace("'", "''") + "'" +
                            " AND " + AccPacLogTableEmail.F_EMAI_TYPE + " = '" + (emailType ?? "").Replace("'", "''") +
                            "' AND emai_deleted is null");

                    // Insert record if record does not exist
                    if (s != null )
                    {
                        // An empty result or a null first id goes to the insert path, which writes
                        // nothing if the address field is absent or clean.
                        if (s.Length == 0 || s[0][0] == null)
                        {
                            // Same as for persons: this returns null, and nothing is inserted,
                            // when the address is absent or clean.
                            emailRec = insBusEmail_Comp(parentRec, parentKey);
                            if (emailRec != null)
                                emailId = emailRec.getFieldValAsStr(AccPacLogTableEmail.F_EMAI_EMAILID);
                            return;
                        }
                    }
                    // Exactly one match is updated in place with the parent's audit fields and,
                    // when present, type and address.
                    if (s !=null && s.Length == 1)
                    {
                    emailId = s[0][0];
                    emailRec = new ITRecord(this.getRecordSchema());

                    // Last Update information
                    ITField updFld;

                    if ((updFld = parentRec.getField(AccPacLogTableCompany.F_COMP_UPDATEDBY)) != null)
                        emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDBY,
                            updFld.getVal(), true);
                    else
                        emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDBY,
                            defAccPacUser, true);

                    if ((updFld = parentRec.getField(AccPacLogTableCompany.F_COMP_UPDATEDDATE)) != null)
                        emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDDATE,
                            updFld.getVal(), true);
                    else
                        emailRec.addField(AccPacLogTableEmail.F_EMAI_UPDATEDDATE,
                            System.DateTime.Now, true);

                    if (emailTypeFld != null)
                        emailRec.addField(AccPacLogTableEmail.F_EMAI_TYPE,
                            emailTypeFld.getValAsStr(), true);

                    if (emailAddrFld != null)
                        emailRec.addField(AccPacLogTableEmail.F_EMAI_EMAILADDRESS,
                            emailAddrFld.getValAsStr(), true);

                    if (emailRec != null)
                    {
                        newKey = new TablePrimaryKey(physTable.getTableIndexManager(),
                            emailId);
                        // The parent key is passed through to the physical update, and the
                        // returned key is not used further.
                        newKey = physTable.updateRec(emailRec, newKey, parentKey);
                    }
                    }
                }
        }
#endregion
}
}
