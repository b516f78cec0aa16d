/*
 * Writes e-mail addresses belonging to a parent company or person into the e-mail table, and ties
 * each one to its owner through a row in a separate EmailLink table. The constructor finds the
 * parent logical tables among the node's ancestors and reuses or builds the EmailLink logical
 * table. init then prepares the indexes of both tables. Entity records carry up to three address
 * slots as virtual fields, which add_vfFields declares. insertNewEmailRec turns these slots into
 * rows, while updateEmailRec queries EmailLink with direct SQL and decides, slot by slot, whether
 * to insert a new address or update the linked one.
 */
using System;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.profile;
using com.peltatec.utils;


namespace com.peltatec.inaport.db.accpac
{
	/// <summary>
	/// Logical table whose inserts first write the e-mail row through the physical table and then a
	/// link row through m_LinkTbl, so each inserted address carries its owner's type and id.
	/// </summary>
	public class SCRMLogTableEmail_71 : AccPacLogTable
	{
		private static log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(SCRMLogTableEmail_71).FullName);
        public static String F_ELINK_ENTITYID = "ELink_EntityID";
        public static String F_ELINK_RECORDID = "ELink_RecordID";
        public const String F_EMAI_EMAILID = "Emai_EmailId";
        public const String F_EMAI_CREATEDBY = "Emai_CreatedBy";
        public const String F_EMAI_CREATEDDATE = "Emai_CreatedDate";
        public const String F_EMAI_UPDATEDBY = "Emai_UpdatedBy";
        public const String F_EMAI_UPDATEDDATE = "Emai_UpdatedDate";
        public const String F_EMAI_EMAILADDRESS = "Emai_EmailAddress";
        /// <summary>
        /// Link type used when a slot gives no type. updateEmailRec also searches with it, so the
        /// lookup and the insert agree on untyped addresses.
        /// </summary>
        public const string F_FLDVAL_EMAILTYPE_BUS = "Business";


		/// <summary>
		/// Slot prefixes. Each one is combined with every suffix in VF_EMFIELDS, giving names such
		/// as vf_Email2_Type and vf_Email2_Email.
		/// </summary>
		public static string[] VF_EMNOS = new string[] { "vf_Email1", "vf_Email2", "vf_Email3" };
        public static string[] VF_EMFIELDS = new string[] { "_Type", "_Email" };

        /// <summary>
        /// Virtual field appended by getRecordSchema. insertRec reads the link type from it in the
        /// source record.
        /// </summary>
        public static String VF_EMAILTYPE = "vf_EmailType";

		/// <summary>
		/// Parents are found by ancestor lookup in the constructor, or set later through
		/// setParentTbl. insertRec takes the new row's owner id from the company or person table's
		/// cache.
		/// </summary>
		private AccPacLogTableAccount m_parentAccTbl = null;
		private AccPacLogTableCompany m_parentCompTbl = null;
		private AccPacLogTablePerson m_parentPersTbl = null;
        /// <summary>
        /// EmailLink logical table, either shared from an ancestor node or created by the
        /// constructor. insertLinkRec writes through its physical table.
        /// </summary>
        private ITableLogical m_LinkTbl = null;

        /// <summary>
        /// Used by updateEmailRec for raw SQL lookups against EmailLink.
        /// </summary>
        private PhysDB myPhysDB = null;
        private TableFactory myTableFac = null;

		/// <summary>
		/// Each ancestor's logical table is cast to the expected class, so an Account, Company or
		/// Person ancestor whose table has another class makes the cast throw InvalidCastException.
		/// </summary>
		public SCRMLogTableEmail_71(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
			:base(tblNode, physTable, conn)
		{
            myTableFac = conn.getTableFactory();
            myPhysDB = conn.getPhysDB();

			this.physTable = physTable;

			IPTableNode tmpTblNode = tblNode.getAncestor("Account");
			if (tmpTblNode != null)
			{
				m_parentAccTbl = (AccPacLogTableAccount)tmpTblNode.getLogTable();
			}

			tmpTblNode = tblNode.getAncestor("Company");
			if (tmpTblNode != null)
			{
				m_parentCompTbl = (AccPacLogTableCompany)tmpTblNode.getLogTable();
			}

			tmpTblNode = tblNode.getAncestor("Person");
			if (tmpTblNode != null)
			{
				m_parentPersTbl = (AccPacLogTablePerson)tmpTblNode.getLogTable();
			}

			// EmailLink table
            IPTableNode linkTblNode = tblNode.getAncestor("EmailLink");
            // When no EmailLink ancestor exists, a child node of this table's node is built here
            // with its own user, operation, index and key setup.
            if (linkTblNode != null)
            {
                // EmailLink table node has been initiated by somebody else already
                m_LinkTbl = myTableFac.getLogicalTable(linkTblNode, conn);
            }
            else
            {
                // need to access EmailLink table, so include it in the queue
                linkTblNode = new IPTableNode("EmailLink", tblNode);

                // A user id of -1 is replaced by the connector's default user. This cast requires
                // conBase to be a ConnectorAccPacSQL.
                string defuser = Convert.ToString(myTblNode.getACCPACUserId());
                if (defuser.Equals("-1"))
                {
                    defuser = ((ConnectorAccPacSQL)conBase).getDefAccPacUser().ToString();
                }
                linkTblNode.setDefaultUserId(defuser);
                // the link rows are only inserted (through the physical table)
                linkTblNode.setOp(10);

                DDTable ddLink = conn.getDatabaseDef().getTable("EmailLink");

                IPTableIndexes indexDef = new IPTableIndexes();

                // PrimaryKey
                indexDef.setPKExpr( ddLink.getPrimKey().getKeyExpr() );

                // Child Key
                indexDef.setChildKeyExpr("#ELink_RecordId");


                // An empty foreign-key expression for EMAIL leaves the link node without a
                // foreign-key map. Otherwise the map pairs the link primary key with that
                // expression.
                string fk = ddLink.getForeignKeyFor( "EMAIL" ).getKeyExpr();
                if( fk.Equals("") )
                    indexDef.setFKMap( null );
                else
                    indexDef.setFKMap( new IPIndexMap( ddLink.getPrimKey().getKeyExpr(), fk, "" ) );

                linkTblNode.setIndexSetup( indexDef );
                // The link node copies this node's target-difference check and keeps field values
                // untruncated.
                linkTblNode.setCheckTargetDifferent(tblNode.getCheckTargetDifferent());
                linkTblNode.setTruncateFlds(false);

                // create the node so that the logical table is created now. 
                // the parent node and everything else is already created, so register delegate not actually done. 
                m_LinkTbl = myTableFac.getLogicalTable(linkTblNode, conBase);
            }
        }

        /// <summary>
        /// Indexes of the e-mail physical table are initialised first, then the link table's own
        /// init runs with the same callback.
        /// </summary>
        public override void init(IUpdateCallback caller)
        {
            // make sure indexes / columns are up to date
            physTable.initIndexes(caller);

            if (m_LinkTbl != null)
                m_LinkTbl.init( caller );
        }

        /// <summary>
        /// Only company and person tables are accepted; any other table, including an account
        /// table, changes nothing. Setting one parent does not clear the other, and insertRec
        /// checks the person parent last, so a person parent wins.
        /// </summary>
        public void setParentTbl(DBLogTable parentTbl)
		{
			if (parentTbl is AccPacLogTableCompany)
			{
				m_parentCompTbl = (AccPacLogTableCompany)parentTbl;
			}
			else if (parentTbl is AccPacLogTablePerson)
			{
				m_parentPersTbl = (AccPacLogTablePerson)parentTbl;
			}
		}

        /// <summary>
        /// Appends one VARCHAR field per slot and suffix, six in all, with consecutive ids after
        /// the schema's current maximum: a maximum of 20 gives ids 21 to 26. The dictionary gains a
        /// 1000-length field only when the name is missing, but the schema receives six new fields
        /// on every call.
        /// </summary>
        public static ITRecordSchema add_vfFields(ITRecordSchema recSchema, DDTable ddTable)
        {
            ITFieldSchema fldSchma;
            String fldName;
            DDField targetDDField; // AccpacFieldEmail_71
            int fldId = recSchema.getMaxFieldId() + 1;

            // create vf-fields to hold email values from IP
            foreach (string phn in VF_EMNOS)
            {
                foreach (string fld in VF_EMFIELDS)
                {
                    fldName = phn + fld;
                    fldSchma = new ITFieldSchema(fldId, 1000, fldId, fldName, fldName, DBEnums.DataType.VARCHAR, 1);
                    recSchema.addFieldSchema(fldSchma);

                    // add if not yet included in dd
                    targetDDField = ddTable.getField(fldName);
                    if (targetDDField == null)
                    {
                        targetDDField = new DDField(fldName, fldName, "", DBEnums.DataType.VARCHAR, 1000);
                        ddTable.addField(targetDDField);
                    }

                    ++fldId;
                }
            }
            return recSchema;
        }

        /// <summary>
        /// Built once and cached in myRecSchema: the physical schema plus vf_EmailType with the
        /// next free field id. Later calls return the same object.
        /// </summary>
        public override ITRecordSchema getRecordSchema()
        {
            if (myRecSchema == null)
            {
                myRecSchema = physTable.getRecordSchema(); // AccpacEmailSchema_71

                // email type specifyer
                ITFieldSchema fldSchma;
                int fldId = myRecSchema.getMaxFieldId() + 1;
                fldSchma = new ITFieldSchema(fldId, 64000, fldId, VF_EMAILTYPE, VF_EMAILTYPE, DBEnums.DataType.VARCHAR, 1);
                myRecSchema.addFieldSchema(fldSchma);
            }
            return myRecSchema;
        }

        /// <summary>
        /// The owner defaults to type -1 and the text NULL. A company parent sets type 5 with its
        /// cached company id, and a person parent, checked afterwards, overrides that with type 13
        /// and the person id. The e-mail row is inserted first, and its new key becomes both the
        /// current key and the link's e-mail id.
        /// </summary>
        public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord emailRec, TablePrimaryKey parentKey)
        {
            TablePrimaryKey key;

            ITField emailField;

            string entityRecId;
            string emailType;

            int entityTypeId = -1;

            // need primary key of the entity into which the email will be added
            entityRecId = "NULL"; //If no entity, the string must be "NULL" otherwise it would be a literal string in the SQL.

            if (m_parentCompTbl != null)
            {
                entityTypeId = 5;
                entityRecId = m_parentCompTbl.getCacheVal(AccPacLogTableCompany.F_COMP_COMPANYID);
            }

            if (m_parentPersTbl != null)
            {
                entityTypeId = 13;
                entityRecId = m_parentPersTbl.getCacheVal(AccPacLogTablePerson.F_PERS_PERSONID);
            }

            emailType = null;
            emailField = srcRec.getField("vf_EmailType");

            if (emailField != null) emailType = emailField.getValAsStr();

            key = physTable.insertRec(emailRec, parentKey);
            m_currentPrimaryKey = key;

            insertLinkRec(key, emailType, emailRec, entityTypeId, entityRecId);

            return key;
        }

        /// <summary>
        /// Runs all three slots in order but returns only the last slot's record. That record is
        /// null when the third slot has no address, even if earlier slots inserted rows.
        /// </summary>
        public ITRecord insertNewEmailRec(int entityTypeID, string entityID, string userId, ITRecord entityRec)
		{
			ITRecord emailRec = null; 

			foreach (string emNo in VF_EMNOS)
			{
				emailRec = insertNewEmailRecForNo(emNo, entityTypeID, entityID, userId, entityRec);
			}

			return emailRec;
		}

        /// <summary>
        /// A slot with a null or empty address yields null and writes nothing. Otherwise the row
        /// holds only the address, is inserted with no parent key, and is linked with the slot's
        /// type, which insertLinkRec turns into Business when empty.
        /// </summary>
        private ITRecord insertNewEmailRecForNo(string emNo, int entityTypeID, string entityID, string userId, ITRecord entityRec)
		{
			ITRecord emailRec = null;

			TablePrimaryKey newRecKey = null;

			ITField emailField;

			// email no 1 To email no 3
			string email = null;

			// email field of this email number 
			emailField = entityRec.getField(emNo + "_Email");

			if (emailField != null) email = emailField.getValAsStr();

			if (!Utils.IsNullOrEmpty(email) )
			{
				// get structure of Email table
				emailRec = physTable.newRecord();

				emailRec.addField(F_EMAI_EMAILADDRESS, email, true);

				// email type specifyer
                string emailType = null;

                // email type for this email number
                emailField = entityRec.getField(emNo + "_Type");

				if( emailField != null ) emailType = emailField.getValAsStr();

                newRecKey = physTable.insertRec(emailRec, null);
                insertLinkRec(newRecKey, emailType, emailRec, entityTypeID, entityID);
			}

			return emailRec;
		}

		/// <summary>
		/// The link row stores the e-mail key's match value, the owner's type and id, and the type.
		/// It is inserted with the e-mail key as its parent key.
		/// </summary>
		private void insertLinkRec(TablePrimaryKey emailKey, String emailType, ITRecord emailRec, int entityTypeId, String entityRecId)
		{
			ITRecord linkRec = m_LinkTbl.newRecord();

			linkRec.addField("ELink_EmailId", emailKey.getMatchVal(), true);
			linkRec.addField("ELink_EntityId", entityTypeId, true);
			linkRec.addField("ELink_RecordId", entityRecId, true);
			if (!Utils.IsNullOrEmpty(emailType))
			{
				linkRec.addField("ELink_Type", emailType, true);
			}
			else
			{
				linkRec.addField("ELink_Type", SCRMLogTableEmail_71.F_FLDVAL_EMAILTYPE_BUS, true);
			}

            m_LinkTbl.getPhysTable().insertRec(linkRec, emailKey);
		}

        /// <summary>
        /// m_currentPrimaryKey takes the key passed in, not the one returned by the physical
        /// update.
        /// </summary>
        public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord emailRec, TablePrimaryKey emailKey, TablePrimaryKey parentKey)
        {
            TablePrimaryKey key = physTable.updateRec(emailRec, emailKey, parentKey);
            m_currentPrimaryKey = emailKey;
            return key;
        }

        /// <summary>
        /// For each slot with an address, queries EmailLink for a link whose ELink_deleted is null
        /// and whose owner type, owner id and type match; an empty slot type is searched as
        /// Business. No match inserts through insertNewEmailRecForNo, exactly one match updates
        /// that e-mail row, and several matches or a null result leave the slot unchanged. The
        /// return value is the record built for the last slot that had an address.
        /// </summary>
        public ITRecord updateEmailRec(int entityTypeID, string entityId, string userId, ITRecord entityRec, TablePrimaryKey parentKey, ITField fldUpdateBy, ITField fldUpdateDate)
		{
			ITRecord emailRec = null;
			TablePrimaryKey key = null;

            // query string for direct sql
            string query;

            // variables to hold extracted values
            string emailType, email, strEntityId, strEntityIdMatch, strEmailTypeMatch;

            foreach (string emNo in VF_EMNOS)
            {
                // default email type to business
                emailType = SCRMLogTableEmail_71.F_FLDVAL_EMAILTYPE_BUS;
                // default email to null
                email = null;

                // email type
                ITField emailField = entityRec.getField(emNo + "_Type");
                if (emailField != null && !Utils.IsNullOrEmpty(emailField.getValAsStr())) emailType = emailField.getValAsStr();

                // email index
                emailField = entityRec.getField(emNo + "_Email");
                if (emailField != null) email = emailField.getValAsStr();

                if (!Utils.IsNullOrEmpty(email))
                {
                    emailRec = physTable.newRecord();

                    // 1. look up table to see whether record exists
                    string estr = "";
                    // Values go into the SQL as quoted literals, with single quotes in the owner
                    // id and type doubled, so a'b becomes 'a''b'.
                    strEntityId = "ELink_EntityID = '" + entityTypeID.ToString() + "' ";
                    // A null owner id is matched with IS NULL, because an SQL equality test
                    // against NULL matches no row.
                    if (entityId == null)
                        strEntityIdMatch = "AND ELink_RecordID IS NULL ";
                    else
                        strEntityIdMatch = "AND ELink_RecordID = '" + entityId.Replace("'", "''") + "' ";

                    if (emailType == null)
                        strEmailTypeMatch = "AND ELink_Type IS NULL ";
                    else
                        strEmailTypeMatch = "AND ELink_Type = '" + emailType.Replace("'", "''") + "' ";

                    query = "SELECT ELink_EmailId FROM EmailLink WHERE "
                    + strEntityId + strEntityIdMatch + strEmailTypeMatch + " AND ELink_deleted is null";
                    String[][] queryResult = myPhysDB.query(query);



                    // 2. if record does not exist, simply insert as a new record
                    if (queryResult != null)
                    {
                        // An empty result or a null first cell counts as no link. continue skips
                        // the update branch for this slot.
                        if (queryResult.Length == 0 || queryResult[0][0] == null)
                        // empty then add new record
                        {
                            emailRec = insertNewEmailRecForNo(emNo, entityTypeID, entityId, userId, entityRec);
                            estr = emailRec.getFieldValAsStr(F_EMAI_EMAILID);
                            continue;
                        }
                    }

                    // 3. if one record exist, then we should update the one
                    if (queryResult != null && queryResult.Length == 1)
                    {
                        // The single link's e-mail id becomes a primary key for the e-mail table.
                        // Only the address and the optional update-by and update-date values go
                        // into the update record.
                        estr = queryResult[0][0];

                        // empty data structure for the email
                        emailRec = new ITRecord(getRecordSchema());

                        if (fldUpdateBy != null) emailRec.addField(F_EMAI_UPDATEDBY, fldUpdateBy.getVal(), true);
                        if (fldUpdateDate != null) emailRec.addField(F_EMAI_UPDATEDDATE, fldUpdateDate.getVal(), true);

                        emailRec.addField(F_EMAI_EMAILADDRESS, email, true);

                        // need relevant key to update targeted record
                        key = new TablePrimaryKey(physTable.getTableIndexManager(), estr);

                        // update the record
                        key = physTable.updateRec(emailRec, key, parentKey);      
                    }

                } // end if block of if (!Utils.IsNullOrEmpty(email))

            } // end foreach block of foreach (string emNo in VF_EMNOS)

            return emailRec;
        } // end of func updateEmailRec

        /// <summary>
        /// Copies the created and updated user and date from the person record, falling back to
        /// defUser and to one DateTime.Now taken at the start, so fallback created and updated
        /// dates are equal.
        /// </summary>
        private ITRecord makePersEmailRec(ITRecord parentRec, ITRecord emailRec, string defUser)
		{
			ITField fld;

			DateTime currDate = DateTime.Now;

			fld = parentRec.getField(AccPacLogTablePerson.F_PERS_CREATEDBY);
			if (fld != null)
			{
				emailRec.addField(F_EMAI_CREATEDBY, fld.getVal(), true);
			}
			else
			{
				emailRec.addField(F_EMAI_CREATEDBY, defUser, true);
			}

			fld = parentRec.getField(AccPacLogTablePerson.F_PERS_CREATEDDATE);
			if (fld != null)
			{
				emailRec.addField(F_EMAI_CREATEDDATE, fld.getVal(), true);
			}
			else
			{
				emailRec.addField(F_EMAI_CREATEDDATE, currDate, true);
			}

			fld = parentRec.getField(AccPacLogTablePerson.F_PERS_UPDATEDBY);
			if (fld != null)
			{
				emailRec.addField(F_EMAI_UPDATEDBY, fld.getVal(), true);
			}
			else
			{
				emailRec.addField(F_EMAI_UPDATEDBY, defUser, true);
			}

			fld = parentRec.getField(AccPacLogTablePerson.F_PERS_UPDATEDDATE);
			if (fld != null)
			{
				emailRec.addField(F_EMAI_UPDATEDDATE, fld.getVal(), true);
			}
			else
			{
				emailRec.addField(F_EMAI_UPDATEDDATE, currDate, true);
			}

			return emailRec;
		}

	} // end of class
} // end of namespace
