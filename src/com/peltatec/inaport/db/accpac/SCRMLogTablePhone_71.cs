/*
 * Stores up to three phone numbers of a parent company or person in the phone table, and ties each
 * one to its owner through a PhoneLink row. The constructor resolves the parent tables from
 * ancestor nodes and reuses or builds the PhoneLink logical table, and init then prepares indexes
 * on both. Entity records carry each number as type, country code, area code and number virtual
 * fields, declared by add_vfFields. insertNewPhoneRec turns these into rows, while updatePhoneRec
 * queries PhoneLink with direct SQL and chooses, slot by slot, between inserting a phone and
 * updating the linked one.
 */
using System;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.indexes;
using com.peltatec.utils;

namespace com.peltatec.inaport.db.accpac
{
    /// <summary>
    /// Logical table whose inserts write the phone row first and then a link row through m_LinkTbl
    /// holding the new phone key, the owner's type and id, and the phone type.
    /// </summary>
    public class SCRMLogTablePhone_71 : AccPacLogTable
    {
        private static log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(SCRMLogTablePhone_71).FullName);

        public static string F_PHON_PHONEID = "Phon_PhoneId";
        public static string F_PLINK_ENTITYID = "PLink_EntityID";
        public static string F_PLINK_RECORDID = "PLink_RecordID";

        /// <summary>
        /// Slot prefixes. Each one joins all four suffixes in VF_PHFIELDS, giving names such as
        /// vf_Ph3_AreaCode.
        /// </summary>
        public static string[] VF_PHNOS = new string[] { "vf_Ph1", "vf_Ph2", "vf_Ph3" };
        public static string[] VF_PHFIELDS = new string[] { "_Type", "_CountryCode", "_AreaCode", "_Number" };

        /// <summary>
        /// Virtual field added by getRecordSchema. insertRec reads the link type from it on the
        /// phone record itself.
        /// </summary>
        public static String VF_PHONETYPE = "vf_PhoneType";

        public static String F_PHON_COUNTRYCODE = "Phon_CountryCode";
        public static String F_PHON_AREACODE = "Phon_AreaCode";
        public static String F_PHON_NUMBER = "Phon_Number";
        public static String F_PHON_CREATEDBY = "Phon_CreatedBy";
        public static String F_PHON_CREATEDDATE = "Phon_CreatedDate";
        public static String F_PHON_UPDATEDBY = "Phon_UpdatedBy";
        public static String F_PHON_UPDATEDDATE = "Phon_UpdatedDate";

        /// <summary>
        /// Fallback link type for untyped numbers. It is used both when inserting links and when
        /// searching for them in updatePhoneRec, so the two stay consistent.
        /// </summary>
        public const string F_FLDVAL_PHONETYPE_BUS = "Business";
        public const string F_FLDVAL_PHONETYPE_FAX = "Fax";

        /// <summary>
        /// Parents found through ancestor nodes. insertRec uses the company or person table's
        /// cached id as the link owner.
        /// </summary>
        private AccPacLogTableAccount m_parentAccTbl = null;
        private AccPacLogTableCompany m_parentCompTbl = null;
        private AccPacLogTablePerson m_parentPersTbl = null;
        /// <summary>
        /// PhoneLink logical table, shared from an ancestor node or built by the constructor.
        /// insertLinkRec writes through its physical table.
        /// </summary>
        private ITableLogical m_LinkTbl = null;

        /// <summary>
        /// Runs the raw SQL lookups in updatePhoneRec.
        /// </summary>
        private PhysDB myPhysDB = null;
        private TableFactory myTableFac = null;

		/// <summary>
		/// Ancestor tables are cast to the expected classes, so a Company, Person or Account
		/// ancestor whose table has another class makes the cast throw InvalidCastException.
		/// </summary>
		public SCRMLogTablePhone_71(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
			:base(tblNode, physTable, conn)
		{
            myTableFac = conn.getTableFactory();
            myPhysDB = conn.getPhysDB();

			this.physTable = physTable;

			IPTableNode tmpTblNode = tblNode.getAncestor("Company");
			if (tmpTblNode != null)
			{
				m_parentCompTbl = (AccPacLogTableCompany)tmpTblNode.getLogTable();
			}

			tmpTblNode = tblNode.getAncestor("Person");
			if (tmpTblNode != null)
			{
				m_parentPersTbl = (AccPacLogTablePerson)tmpTblNode.getLogTable();
			}

            tmpTblNode = tblNode.getAncestor("Account");
            if (tmpTblNode != null)
            {
                m_parentAccTbl = (AccPacLogTableAccount)tmpTblNode.getLogTable();
            }

            // Phone_Link table
            IPTableNode linkTblNode = tblNode.getAncestor("PhoneLink");
            // Without a PhoneLink ancestor, a child node of this node is created here with its own
            // default user, operation, index and key setup.
            if (linkTblNode != null)
            {
                // Phone_Link node has been initiated by somebody else already
                m_LinkTbl = myTableFac.getLogicalTable(linkTblNode, conn);
            }
            else
            {
                // need to access Phone_Link table, so include it in the queue
                linkTblNode = new IPTableNode("PhoneLink", tblNode);

                // A user id of -1 is replaced by the connector's default user, which requires
                // conBase to be a ConnectorAccPacSQL.
                string defuser = Convert.ToString(myTblNode.getACCPACUserId());
                if (defuser.Equals("-1"))
                {
                    defuser = ((ConnectorAccPacSQL)conBase).getDefAccPacUser().ToString();
                }
                linkTblNode.setDefaultUserId(defuser);
                // the link rows are only inserted (through the physical table)
                linkTblNode.setOp(10);

                DDTable ddLink = conn.getDatabaseDef().getTable("PhoneLink");

                IPTableIndexes indexDef = new IPTableIndexes();

                // PrimaryKey
                indexDef.setPKExpr( ddLink.getPrimKey().getKeyExpr() );

                // Child Key
                indexDef.setChildKeyExpr("#PLink_RecordId");
                
                // An empty foreign-key expression for Phone leaves the link without a foreign-key
                // map. Otherwise the map pairs the link primary key with it.
                string fk = ddLink.getForeignKeyFor( "Phone" ).getKeyExpr();
                if( fk.Equals("") )
                    indexDef.setFKMap( null );
                else
                    indexDef.setFKMap( new IPIndexMap( ddLink.getPrimKey().getKeyExpr(), fk, "" ) );

                linkTblNode.setIndexSetup( indexDef );
                // The link node copies this node's target-difference check and turns off field
                // truncation.
                linkTblNode.setCheckTargetDifferent(tblNode.getCheckTargetDifferent());
                linkTblNode.setTruncateFlds(false);

                // create the node so that the logical table is created now. 
                // the parent node and everything else is already created, so register delegate not actually done. 
                m_LinkTbl = myTableFac.getLogicalTable(linkTblNode, conBase);
            }
        }

        /// <summary>
        /// Physical indexes are set up first, then the link table's init runs with the same
        /// callback.
        /// </summary>
        public override void init(IUpdateCallback caller)
        {
            // make sure indexes / columns are up to date
            physTable.initIndexes(caller);

            if (m_LinkTbl != null)
                m_LinkTbl.init( caller );
        }

        /// <summary>
        /// Appends twelve VARCHAR fields, three slots times four suffixes, with consecutive ids
        /// after the current maximum: a maximum of 30 gives ids 31 to 42. Each name is added to the
        /// dictionary only if missing, while the schema gains the twelve fields on every call.
        /// </summary>
        public static ITRecordSchema add_vfFields(ITRecordSchema recSchema, DDTable ddTable)
        {
            ITFieldSchema fldSchma;
            String fldName;
            DDField targetDDField; // AccpacFieldPhon_71
            int fldId = recSchema.getMaxFieldId() + 1;

            // create vf-fields to hold phone values from IP
            foreach (string phn in VF_PHNOS)
            {
                foreach (string fld in VF_PHFIELDS)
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
        /// Built once and cached in myRecSchema. The first call appends vf_PhoneType, 40 long, with
        /// the next free field id, and also adds it to the PHONE dictionary table when missing.
        /// Later calls return the cached schema without touching the dictionary.
        /// </summary>
        public override ITRecordSchema getRecordSchema()
        {
            if (myRecSchema == null)
            {
                myRecSchema = physTable.getRecordSchema();

                // phone type specifyer

                // add field to logical schema
                ITFieldSchema fldSchma;
                int fldId = myRecSchema.getMaxFieldId() + 1;
                fldSchma = new ITFieldSchema(fldId, 40, fldId, VF_PHONETYPE, VF_PHONETYPE, DBEnums.DataType.VARCHAR, 1);
                myRecSchema.addFieldSchema(fldSchma);

                // add field to Accpac table schema
                DDTable ddTable = conBase.getDatabaseDef().getTable("PHONE");
                DDField targetDDField = ddTable.getField(VF_PHONETYPE);

                if( targetDDField == null )
                {
                    // not yet included in dd
                    targetDDField = new DDField(VF_PHONETYPE, VF_PHONETYPE, "", DBEnums.DataType.VARCHAR, 40);
                    ddTable.addField(targetDDField);
                }
            }

            return myRecSchema;
        }

        /// <summary>
        /// The owner defaults to type -1 and the text NULL. A company parent gives type 5 and its
        /// cached id, and a person parent, checked afterwards, overrides it with type 13. The phone
        /// row is inserted first, and its key becomes the current key and the link's phone id. The
        /// type comes from phoneRec, not from srcRec as in the e-mail table.
        /// </summary>
        public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord phoneRec, TablePrimaryKey parentKey)
        {
            TablePrimaryKey key;

            ITField phoneField;

            string entityRecId;
            string phoneType;

            int entityTypeId = -1;

            // need primary key of the entity into which the phone will be added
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

            phoneType = null;
            phoneField = phoneRec.getField(VF_PHONETYPE);

            if (phoneField != null) phoneType = phoneField.getValAsStr();

            key = physTable.insertRec(phoneRec, parentKey);
            m_currentPrimaryKey = key;
                
            insertLinkRec(key, phoneType, phoneRec, entityTypeId, entityRecId);

            return key;
        }

        /// <summary>
        /// The type falls back to Business when null or empty. The link row is inserted with the
        /// phone key as its parent key.
        /// </summary>
        private void insertLinkRec(TablePrimaryKey phoneKey, String phoneType, ITRecord phoneRec, int entityTypeId, String entityRecId)
        {
            ITRecord linkRec = m_LinkTbl.newRecord();
            linkRec.addField("PLink_PhoneId", phoneKey.getMatchVal(), true);
            linkRec.addField("PLink_EntityId", entityTypeId, true);
            linkRec.addField("PLink_RecordId", entityRecId, true);
            if (!String.IsNullOrEmpty(phoneType))
            {
                linkRec.addField("PLink_Type", phoneType, true);
            }
            else
            {
                linkRec.addField("PLink_Type", SCRMLogTablePhone_71.F_FLDVAL_PHONETYPE_BUS, true);
            }

            m_LinkTbl.getPhysTable().insertRec(linkRec, phoneKey);
        }

        /// <summary>
        /// Processes all three slots in order and returns only the third slot's result, which is
        /// null when that slot is empty, even if earlier slots inserted rows.
        /// </summary>
        public ITRecord insertNewPhoneRec(int entityTypeID, string entityID, string userId, ITRecord entityRec)
		{
			ITRecord phoneRec = null; 

			foreach (string phNo in VF_PHNOS)
			{
				phoneRec = insertNewPhoneRecForNo(phNo, entityTypeID, entityID, userId, entityRec);
			}

			return phoneRec;
		}

        /// <summary>
        /// A row is written when any of country code, area code or number is non-empty, and only
        /// the non-empty parts go into it: a slot holding only a number gives a row with just
        /// Phon_Number. The row is inserted with no parent key and then linked. An all-empty slot
        /// returns null.
        /// </summary>
        private ITRecord insertNewPhoneRecForNo(string phNo, int entityTypeID, string entityID, string userId, ITRecord entityRec)
        {
            ITRecord phoneRec = null;

            TablePrimaryKey newRecKey = null;
            // phone country code, area code and phone number
            string countryCode = null;
            string areaCode = null;
            string number = null;

            ITField phoneField;

            phoneField = entityRec.getField(phNo + "_CountryCode");
            if (phoneField != null) countryCode = phoneField.getValAsStr();

            phoneField = entityRec.getField(phNo + "_AreaCode");
            if (phoneField != null) areaCode = phoneField.getValAsStr();

            phoneField = entityRec.getField(phNo + "_Number");
            if (phoneField != null) number = phoneField.getValAsStr();

            if (!Utils.IsNullOrEmpty(countryCode) || !Utils.IsNullOrEmpty(areaCode) || !Utils.IsNullOrEmpty(number) )
            {

                // get structure of phone table
                phoneRec = physTable.newRecord();

                // phone type specifyer
                string phoneType = null;

                // phone type for this phone number
                phoneField = entityRec.getField(phNo + "_Type");

                if (phoneField != null) phoneType = phoneField.getValAsStr();


                // Empty parts are left out of the record instead of being written as empty
                // strings.
                if (!Utils.IsNullOrEmpty(countryCode))
                {
                    phoneRec.addField(F_PHON_COUNTRYCODE, countryCode, true);
                }

                if (!Utils.IsNullOrEmpty(areaCode))
                {
                    phoneRec.addField(F_PHON_AREACODE, areaCode, true);
                }

                if (!Utils.IsNullOrEmpty(number))
                {
                    phoneRec.addField(F_PHON_NUMBER, number, true);
                }

                newRecKey = physTable.insertRec(phoneRec, null);
                insertLinkRec(newRecKey, phoneType, phoneRec, entityTypeID, entityID);

            }

            return phoneRec;
        }

        /// <summary>
        /// Fills UpdatedBy with the resolved default user and UpdatedDate with the current time
        /// only when the caller left them out. m_currentPrimaryKey takes the key passed in, not the
        /// returned one.
        /// </summary>
        public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord phoneRec, TablePrimaryKey phoneKey, TablePrimaryKey parentKey)
        {
            string defuser = Convert.ToString(myTblNode.getACCPACUserId());
            if (defuser.Equals("-1"))
            {
                defuser = ((ConnectorAccPacSQL)conBase).getDefAccPacUser().ToString();
            }
            // Caller-supplied update values are kept. Defaults are added only for missing fields.
            if( phoneRec.getField(F_PHON_UPDATEDBY) == null )
                phoneRec.addField(F_PHON_UPDATEDBY, defuser, true);

            if( phoneRec.getField(F_PHON_UPDATEDDATE) == null )
                phoneRec.addField(F_PHON_UPDATEDDATE, DateTime.Now, true);

            TablePrimaryKey key = physTable.updateRec(phoneRec, phoneKey, parentKey);
            m_currentPrimaryKey = phoneKey;
            return key;
        }

        /// <summary>
        /// Create or Update a phone entity based on the phone information in the entity.
        /// </summary>
        /// <param name="entityTypeID">Company Person Account</param>
        /// <param name="entityId">The system generated ID of the entity in acc+</param>
        /// <param name="userId">The user who is primarily uploading this phone record</param>
        /// <param name="entityRec">The main entity's record from which we shall extract the information from</param>
        /// <param name="parentKey">the key into the parent company/person identified by entityTypeID and entityId</param>
        /// <returns></returns>
        public ITRecord updatePhoneRec(int entityTypeID, string entityId, string userId, ITRecord entityRec, TablePrimaryKey parentKey, ITField fldUpdateBy, ITField fldUpdateDate)
        {
            // For each slot with any non-empty part, looks for a PhoneLink row with a null
            // PLink_deleted and a matching owner type, owner id and type. No match inserts a phone
            // and link through insertNewPhoneRecForNo, exactly one match updates that phone, and
            // several matches or a null result change nothing for the slot.
            ITRecord phoneRec = null;
            TablePrimaryKey newRecKey = null;
            // query string for direct sql
            string query, strEntityId, strEntityIdMatch, strEmailTypeMatch;
            // variables to hold extracted values
            string phoneType, countryCode, areaCode, number;

            foreach (string phNo in VF_PHNOS)
            {
                // default phone type to business
                phoneType = F_FLDVAL_PHONETYPE_BUS;
                // default phone info to null
                countryCode = null;
                areaCode = null;
                number = null;

                // system phone type
                ITField phoneField = entityRec.getField(phNo + "_Type");
                // An empty or missing slot type stays Business, matching the type insertLinkRec
                // writes for untyped numbers.
                if (phoneField != null && !Utils.IsNullOrEmpty(phoneField.getValAsStr())) phoneType = phoneField.getValAsStr();

                // phone index
                phoneField = entityRec.getField(phNo + "_CountryCode");
                if (phoneField != null) countryCode = phoneField.getValAsStr();

                phoneField = entityRec.getField(phNo + "_AreaCode");
                if (phoneField != null) areaCode = phoneField.getValAsStr();

                phoneField = entityRec.getField(phNo + "_Number");
                if (phoneField != null) number = phoneField.getValAsStr();

                // Same test as insertNewPhoneRecForNo, so a slot is skipped only when all three
                // parts are empty.
                if (!Utils.IsNullOrEmpty(countryCode) || !Utils.IsNullOrEmpty(areaCode) || !Utils.IsNullOrEmpty(number))
                {
                    phoneRec = physTable.newRecord();

                    // 1. look up table to see whether record exists
                    string estr = "";
                    // Values are embedded as quoted literals, with single quotes in the owner id
                    // and type doubled, so a'b becomes 'a''b'.
                    strEntityId = "PLink_EntityID = '" + entityTypeID.ToString() + "' ";
                    // A null owner id is searched with IS NULL, because an SQL equality test
                    // against NULL matches no row.
                    if (entityId == null)
                        strEntityIdMatch = "AND PLink_RecordID IS NULL ";
                    else
                        strEntityIdMatch = "AND PLink_RecordID = '" + entityId.Replace("'", "''") + "' ";

                    if (phoneType == null)
                        strEmailTypeMatch = "AND PLink_Type IS NULL ";
                    else
                        strEmailTypeMatch = "AND PLink_Type = '" + phoneType.Replace("'", "''") + "' ";

                    query = "SELECT PLink_PhoneId FROM PhoneLink WHERE "
                    + strEntityId + strEntityIdMatch + strEmailTypeMatch + " AND PLink_deleted is null";
                    String[][] queryResult = myPhysDB.query(query);

                    // 2. if record does not exist, simply insert as a new record
                    if (queryResult != null)
                    {
                        // An empty result or a null first cell means no link exists. continue
                        // skips the update branch for this slot.
                        if (queryResult.Length == 0 || queryResult[0][0] == null)
                        // empty then add new record
                        {
                            phoneRec = insertNewPhoneRecForNo(phNo, entityTypeID, entityId, userId, entityRec);
                            estr = phoneRec.getFieldValAsStr(F_PHON_PHONEID);
                            continue;
                        }
                    }
                    // 3. if one record exist, then we should update the one
                    if (queryResult != null && queryResult.Length == 1)
                    {
                        // empty data structure for the phone
                        estr = queryResult[0][0];
                        // Starts from the logical schema and sets only the update-by and
                        // update-date values and the non-empty phone parts. An empty part is
                        // therefore absent from the update record rather than cleared.
                        phoneRec = new ITRecord(getRecordSchema());

                        if (fldUpdateBy != null) phoneRec.addField(F_PHON_UPDATEDBY, fldUpdateBy.getVal(), true);
                        if (fldUpdateDate != null) phoneRec.addField(F_PHON_UPDATEDDATE, fldUpdateDate.getVal(), true);

                        if (!Utils.IsNullOrEmpty(countryCode))
                        {
                            phoneRec.addField(F_PHON_COUNTRYCODE, countryCode, true);
                        }

                        if (!Utils.IsNullOrEmpty(areaCode))
                        {
                            phoneRec.addField(F_PHON_AREACODE, areaCode, true);
                        }

                        if (!Utils.IsNullOrEmpty(number))
                        {
                            phoneRec.addField(F_PHON_NUMBER, number, true);
                        }

                        // need relevant key to update targeted record
                        newRecKey = new TablePrimaryKey(physTable.getTableIndexManager(), estr);

                        // update the record
                        newRecKey = physTable.updateRec(phoneRec, newRecKey, parentKey);      
                    }
                }
            }
            // Returns the record from the last slot that had any phone data, or null when none
            // did.
            return phoneRec;
        }
    }
}
