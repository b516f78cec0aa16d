/*
 * Bridges a generic record sync onto the ACCPAC address tables, where an address row in Address is
 * tied to its owning account, company or person by a row in Address_Link. The constructor finds
 * the owning parent table in the profile tree and prepares an Address_Link logical table, building
 * a default one when the profile has none. Parent records carry virtual "vf_" fields, such as
 * vf_City or vf_Type. buildAdrsRec turns the dirty ones into an address record, and
 * insertPrimaryAdrs or updatePrimaryAdrs write it, link it and point the parent's primary-address
 * column at it. The parent table's cached key values must already be set before any insert,
 * because every link row reads its parent ids from that cache.
 */
using System;
using log4net;

using com.peltatec.inaport.db;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;


namespace com.peltatec.inaport.db.accpac 
{
    public class AccPacLogTableAddress : AccPacLogTable
    {
        /// <summary>
        /// Debug-only logger under a "debug." prefixed name; every message is guarded by
        /// IsDebugEnabled except one in updateAddrLinkRec.
        /// </summary>
        private static ILog dlog = LogManager.GetLogger("debug." + typeof(AccPacLogTableAddress).FullName);

        public static string F_ADDR_ADDRESSID = "Addr_AddressId";
        public static string F_ADDR_CREATEDBY = "Addr_CreatedBy";
        public static string F_ADDR_CREATEDDATE = "Addr_CreatedDate";
        public static string F_ADDR_UPDATEDBY = "Addr_UpdatedBy";
        public static string F_ADDR_UPDATEDDATE = "Addr_UpdatedDate";
        public static string F_ADDR_ADDRESS1 = "Addr_Address1";
        public static string F_ADDR_ADDRESS2 = "Addr_Address2";
        public static string F_ADDR_ADDRESS3 = "Addr_Address3";
        public static string F_ADDR_ADDRESS4 = "Addr_Address4";
        public static string F_ADDR_ADDRESS5 = "Addr_Address5";
        public static string F_ADDR_CITY = "Addr_City";
        public static string F_ADDR_STATE = "Addr_State";
        public static string F_ADDR_COUNTRY = "Addr_Country";
        public static string F_ADDR_POSTCODE = "Addr_PostCode";
        public static string F_ADDR_USZIP = "Addr_USZipPlusFour";

        public static string F_ADLI_ADDRESSLINKID = "AdLi_AddressLinkId";
        public static string F_ADLI_ADDRESSID = "AdLi_AddressId";
        public static string F_ADLI_PERSONID = "AdLi_PersonID";
        public static string F_ADLI_COMPANYID = "AdLi_CompanyID";
        public static string F_ADLI_ACCOUNTID = "AdLi_AccountID";
        public static string F_ADLI_CREATEDBY = "AdLi_CreatedBy";
        public static string F_ADLI_CREATEDDATE = "AdLi_CreatedDate";
        public static string F_ADLI_UPDATEDBY = "AdLi_UpdatedBy";
        public static string F_ADLI_UPDATEDDATE = "AdLi_UpdatedDate";
        public static string F_ADLI_TYPE = "AdLi_Type";

        /// <summary>
        /// Column indexes into each mapStdFields row: the label gets the "vf_" prefix, then come
        /// the target column name, the data type and the maximum length.
        /// </summary>
        private const int STD_FLDLABEL = 0;
        private const int STD_FLDNAME = 1;
        private const int STD_TYPE = 2;
        private const int STD_LEN = 3;
        /// <summary>
        /// Maps each virtual parent field "vf_&lt;label&gt;" to its address column. The last entry,
        /// Type, targets the Address_Link table rather than Address, so buildAdrsRec skips it and
        /// it travels separately as the link type.
        /// </summary>
        public static object[][] mapStdFields = new object[][]{ 
            new object[] {"Address1", F_ADDR_ADDRESS1, DBEnums.DataType.VARCHAR, 40},
            new object[] {"Address2", F_ADDR_ADDRESS2, DBEnums.DataType.VARCHAR, 40},
            new object[] {"Address3", F_ADDR_ADDRESS3, DBEnums.DataType.VARCHAR, 40},
            new object[] {"Address4", F_ADDR_ADDRESS4, DBEnums.DataType.VARCHAR, 40},
            new object[] {"Address5", F_ADDR_ADDRESS5, DBEnums.DataType.VARCHAR, 40},
            new object[] {"City",     F_ADDR_CITY , DBEnums.DataType.VARCHAR, 30},
            new object[] {"State",    F_ADDR_STATE, DBEnums.DataType.VARCHAR, 30},
            new object[] {"Country",  F_ADDR_COUNTRY, DBEnums.DataType.VARCHAR, 30},
            new object[] {"PostalCode", F_ADDR_POSTCODE, DBEnums.DataType.VARCHAR, 10},
            new object[] {"USZipPlusFour", F_ADDR_USZIP, DBEnums.DataType.VARCHAR, 4},
            new object[] {"Type",     F_ADLI_TYPE, DBEnums.DataType.VARCHAR, 10}
        };

        private PhysDB myPhysDB;
        private ITablePhysical m_physTable = null;
        private DBLogTable    myLogTblParent = null;
        /// <summary>
        /// Set from the parent lookups in the constructor or by setParentTbl; when false, insertRec
        /// writes the address row without any link row.
        /// </summary>
        private bool  m_addrIsChildOfCompOrPersOrAcc = true; // default to true
        private bool  m_parentIsComp = false;
        private bool  m_parentIsPers = false;
        private bool  m_parentIsAcc = false;
        ITableLogical myAddressLinkTbl;
        TableFactory myTableFac;
        bool truncFields = false;
        bool m_isWebServiceCon = false;

        /// <summary>
        /// Checks for ACCOUNT, then COMPANY, then PERSON ancestors in that order. Each match sets
        /// its own flag and overwrites myLogTblParent, so with several ancestors the parent table
        /// is the last one found while more than one flag stays true.
        /// </summary>
        public AccPacLogTableAddress(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
        {
            
            myPhysDB = conn.getPhysDB();
            myTableFac = conn.getTableFactory();
            m_physTable = physTable;
            m_isWebServiceCon = conn is ConnectorAccPacWS;
            m_parentIsComp = false;
            m_parentIsPers = false;
            IPTableNode tn = tblNode.getParent("ACCOUNT");
            if(tn != null)
            {
                myLogTblParent = (AccPacLogTableAccount)tn.getLogTable();
                m_parentIsAcc = true;
            }
            tn = tblNode.getParent("COMPANY");
            if(tn != null)
            {
                myLogTblParent = (AccPacLogTableCompany)tn.getLogTable();
                m_parentIsComp = true;
            }
            tn = tblNode.getParent("PERSON");
            if(tn != null)
            {
                m_parentIsPers = true;
                myLogTblParent = (AccPacLogTablePerson)tn.getLogTable();
            }
            // insertRec and insertPrimaryAdrs test the flags as company first, then person, then
            // account. insertAddrLinkRec tests account first, then company, then person.
            m_addrIsChildOfCompOrPersOrAcc = m_parentIsAcc || m_parentIsComp || m_parentIsPers;

            // if the address_link is linked to this node, use it
            IPTableNode alNode = tblNode.getDescendent("ADDRESS_LINK");
            // A profile-defined ADDRESS_LINK descendant takes precedence; otherwise a child node
            // is built here from the data dictionary definition of ADDRESS_LINK.
            if(alNode != null)
            {
                myAddressLinkTbl = myTableFac.getLogicalTable(alNode, conn);
            }
            else // otherwise, setup a linked table using default settings :
            {
                IPTableNode newNode = new IPTableNode("ADDRESS_LINK", tblNode);

                // A user id of -1 means none is configured on the node, so the connector's default
                // ACCPAC user is used instead; the cast assumes the connector is a
                // ConnectorAccPacSQL.
                string accpacUserId = Convert.ToString(myTblNode.getACCPACUserId());

                // an address must have an updating user - adrs_updatedby cannot be NULL
                if (accpacUserId.Equals("-1")) accpacUserId = ((ConnectorAccPacSQL)conBase).getDefAccPacUser().ToString();

                newNode.setDefaultUserId(accpacUserId); 

                DDTable adrsLinkDDTbl = conn.getDatabaseDef().getTable("ADDRESS_LINK");

                IPTableIndexes skvIndexes = new IPTableIndexes();
                skvIndexes.setPKExpr(adrsLinkDDTbl.getPrimKey().getKeyExpr());

                // deal with the case where the ADDRESS_LINK foreign key to ADDRESS has no key expression
                string FKExpr = adrsLinkDDTbl.getForeignKeyFor("ADDRESS").getKeyExpr();
                // With an empty key expression no foreign key map is set at all. An IPIndexMap
                // built from an empty expression would have nothing to match on.
                if (FKExpr.Equals(""))
                {
                    skvIndexes.setFKMap(null);
                }
                else
                {
                    skvIndexes.setFKMap(new IPIndexMap(adrsLinkDDTbl.getPrimKey().getKeyExpr(), FKExpr, ""));
                }

                newNode.setIndexSetup(skvIndexes);
                newNode.setCheckTargetDifferent(tblNode.getCheckTargetDifferent());
                // truncFields is still false here, so the synthesized link table never truncates
                // fields.
                newNode.setTruncateFlds(truncFields);
                myAddressLinkTbl = myTableFac.getLogicalTable(newNode, conBase);
            }
        }

        /// <summary>
        /// Attaches the address to a parent after construction. Account and company are detected by
        /// runtime type, and any other table is treated as a person; flags set earlier are left as
        /// they were.
        /// </summary>
        public void setParentTbl(DBLogTable parentTbl)
        {
            myLogTblParent = parentTbl;
            m_addrIsChildOfCompOrPersOrAcc = true;
            if (myLogTblParent is AccPacLogTableAccount) m_parentIsAcc = true;
            else if (myLogTblParent is AccPacLogTableCompany) m_parentIsComp = true;
            else m_parentIsPers = true;
            m_addrIsChildOfCompOrPersOrAcc = true;
        }

        #region overrides

        /// <summary>
        /// Both the address indexes and the link table must be initialised before any insert or
        /// update, since insertAddrLinkRec writes through the link table's physical table.
        /// </summary>
        public override void init(IUpdateCallback caller)
        {
            m_physTable.initIndexes(caller);
            myAddressLinkTbl.init(caller);
        }

        /// <summary>
        /// Built once and cached in myRecSchema. Only the vf_Type entry of mapStdFields is appended
        /// here, unlike addStdAdrsFields, which appends all of them.
        /// </summary>
        public override ITRecordSchema getRecordSchema()
        {
            if(myRecSchema == null)
            {
                myRecSchema = m_physTable.getRecordSchema();

                // add the "standard" address type field - very little risk of it
                // clobbering an actual field with the same label
                ITFieldSchema recFSchemaClone;

                string stdPfx = "vf_";
                // New field ids start one past the highest existing id. A schema whose max id is
                // 20 gets vf_Type as field 21.
                int newMaxFieldId = myRecSchema.getMaxFieldId() + 1;

                for(int fl = 0; fl < mapStdFields.Length; fl++)
                {
                    string fName = stdPfx + (string)mapStdFields[fl][STD_FLDLABEL];
                    if(fName.Equals("vf_Type"))
                    {
                        int len = (int)mapStdFields[fl][STD_LEN];
                        DBEnums.DataType fType = (DBEnums.DataType)mapStdFields[fl][STD_TYPE];
                        recFSchemaClone = new ITFieldSchema(newMaxFieldId, len, newMaxFieldId, fName, fName, fType, 17);
                        myRecSchema.addFieldSchema(recFSchemaClone);
                        // add or update the ddfield def - if it's already there, the field length and
                        // type must match !
                        DDField clonedDDField = myDDTable.getField(fName);
                        // An existing dictionary entry with the same name is kept unchanged, so
                        // its type and length must already agree with the mapping.
                        if(clonedDDField == null)
                        {
                            clonedDDField = new DDField(fName, fName, "", fType, len);
                            myDDTable.addField(clonedDDField);
                        }
                        newMaxFieldId++;
                    }
                }
            }

            return myRecSchema;
        }
        
        /// <summary>
        /// Inserts one address row and then, when a parent is known, its link row. For a person
        /// parent with company 7 and person 12, parentPk is "7" and parentSk is "12", taken from
        /// the person table's cache. The new key also becomes m_currentPrimaryKey.
        /// </summary>
        public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord addressRec, TablePrimaryKey parentKey)
        {
            TablePrimaryKey adrsKey;
            ITField adrsTypeFld;
            string parentPk, parentSk;
            string accId = null;
            parentPk = null;
            parentSk = null;

            // Fills Addr_CreatedBy and Addr_UpdatedBy only when the record lacks them.
            addressRec = setCreateByUpdateBy(addressRec);

            if(m_parentIsComp)
            {
                parentPk = ((AccPacLogTableCompany)myLogTblParent).getCacheVal(AccPacLogTableCompany.F_COMP_COMPANYID);
                parentSk = null;
            }
            else if (m_parentIsPers)
            {
                parentPk = myLogTblParent.getCacheVal(AccPacLogTablePerson.F_PERS_COMPANYID);
                parentSk = myLogTblParent.getCacheVal(AccPacLogTablePerson.F_PERS_PERSONID);
            }
            else if (m_parentIsAcc)
            {
                accId = ((AccPacLogTableAccount)myLogTblParent).getCacheVal(AccPacLogTableAccount.F_ACC_ACCOUNTID);
            }

            string adrsTypeVal = null;
            // The address type belongs on the link row. Its value is captured here and its dirty
            // flag is cleared before the physical insert.
            adrsTypeFld = addressRec.getField("vf_Type");
            if(adrsTypeFld != null)
            {
                adrsTypeVal = adrsTypeFld.getValAsStr();
                adrsTypeFld.clearDirty();
            }

            adrsKey = m_physTable.insertRec(addressRec, parentKey);
            m_currentPrimaryKey = adrsKey;

            if(m_addrIsChildOfCompOrPersOrAcc) insertAddrLinkRec(addressRec, adrsKey, parentPk, parentSk, accId, adrsTypeVal);
            return adrsKey;
        }

        public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord addressRec, TablePrimaryKey addressKey, TablePrimaryKey parentKey)
        {
            // NOTE: as it stands, this doesn't update the address link (Type) or CreatedBy, UpdatedBy or UpdatedDate fields
            // also, it doesn't update the primary address field in the parent table
            TablePrimaryKey newAdrsKey = m_physTable.updateRec(addressRec, addressKey, parentKey);
            // The stored current key is the key passed in, not the one returned by the physical
            // update.
            m_currentPrimaryKey = addressKey;
            return newAdrsKey;
        }

        /// <summary>
        /// Convenience overloads: addrIsGrandChild defaults to false and the address record to
        /// null, so it is built from the parent's vf_ fields.
        /// </summary>
        public ITRecord insertPrimaryAdrs(ITRecord parentRec, TablePrimaryKey parentKey)
        {
            return insertPrimaryAdrs(parentRec, parentKey, false);
        }

        public ITRecord insertPrimaryAdrs(ITRecord parentRec, TablePrimaryKey parentKey, bool addrIsGrandChild)
        {
            return insertPrimaryAdrs(parentRec, parentKey, addrIsGrandChild, null);
        }

        /// <summary>
        /// Creates the parent's primary address and returns its record, or null when nothing was
        /// written. The address comes from addrRec or from the parent's dirty vf_ fields. A company
        /// or account with no such data still gets an empty address row. A person flagged as a
        /// grandchild with no data reuses the company's primary address through a new link row. Any
        /// non-null record's Addr_AddressId is then copied into the parent's primary-address field.
        /// </summary>
        public ITRecord insertPrimaryAdrs(ITRecord parentRec, TablePrimaryKey parentKey, bool addrIsGrandChild, ITRecord addrRec)
        {
            string[][] res = null;
            ITField adrsTypeFld;
            string adrsId = "";
            string compAdrsId = "";
            if(dlog.IsDebugEnabled) dlog.Debug("insertPrimaryAdrs: addrIsGrandChild: " + addrIsGrandChild.ToString() + " addrRec is null: " + (addrRec == null).ToString());

            string compId = null;
            string accId = null;
            string persId = null;
            string primAdrsFld = "";

            // find if there is a primary address already defined for this entity
            if (m_parentIsAcc)
            {
                primAdrsFld = AccPacLogTableAccount.F_ACC_PRIMARYADDR;
                // The ids come from the parent's cache without a query, so the parent must have
                // been written or loaded first.
                accId = ((AccPacLogTableAccount)myLogTblParent).getCacheValNoQuery(AccPacLogTableAccount.F_ACC_ACCOUNTID);
            }

            else if (m_parentIsComp)
            {
                primAdrsFld = AccPacLogTableCompany.F_COMP_PRIMARYADDR;
                compId = ((AccPacLogTableCompany)myLogTblParent)
                    .getCacheValNoQuery(AccPacLogTableCompany.F_COMP_COMPANYID);
            }
            else if (m_parentIsPers)
            {
                primAdrsFld = AccPacLogTablePerson.F_PERS_PRIMARYADDR;
                compId = myLogTblParent.getCacheValNoQuery(AccPacLogTablePerson.F_PERS_COMPANYID);
                persId = myLogTblParent.getCacheValNoQuery(AccPacLogTablePerson.F_PERS_PERSONID);
            }

            // only defaulted values as far as Createdby UpdatedBy and Type goes...we don't need to do
            // another lookup for the record
            if (addrRec == null)
            {
                // insert the primary address for company or person
                addrRec = buildAdrsRec(parentRec);
            }

            // If we don't have any data, but we still need to add a new link, generate one AUTO ADDRESS
            if (addrRec == null)
            {
                // A person with no address data gets no placeholder row here; only companies and
                // accounts do.
                if (m_parentIsComp || m_parentIsAcc) addrRec = new ITRecord(getRecordSchema());
            }

            string adrsTypeVal = null;
            // The type is read from the parent record here, not from addrRec. Clearing its dirty
            // flag leaves it out of any later change check on the parent.
            adrsTypeFld = parentRec.getField("vf_Type");
            if(adrsTypeFld != null)
            {
                adrsTypeVal = adrsTypeFld.getValAsStr();
                adrsTypeFld.clearDirty();
            }

            if (addrRec != null)
            {
                TablePrimaryKey insAdrsKey = m_physTable.insertRec(addrRec, parentKey);
                insertAddrLinkRec(addrRec, insAdrsKey, compId, persId, accId, adrsTypeVal);
            }
            else if (m_parentIsPers & addrIsGrandChild)
            {
                    // The company's primary address id is looked up on the person table's cache
                    // under the company field name. The query below runs only when that cache
                    // returns null.
                    compAdrsId = myLogTblParent.getCacheValNoQuery(AccPacLogTablePerson.F_COMP_PRIMARYADDR);

                    // if no cached value check db
                    if (compAdrsId == null)
                    {
                        // company with the desired primary address id
                        string sql = "SELECT Comp_PrimaryAddressId, comp_companyid FROM company " +
                            " WHERE Comp_CompanyId = " + sqlKeyLiteral(compId);
                        res = myPhysDB.query(sql);
                        // The first column is the primary address id. Values of "0", "" and
                        // "NULL_VALUE" are all taken to mean the company has no primary address.
                        if ((res != null) && (res.Length > 0) && (!res[0][0].Equals("0")) && (!res[0][0].Equals("")) && (!res[0][0].Equals("NULL_VALUE")))
                            compAdrsId = res[0][0];
                    }

                    if (compAdrsId != null)
                    {
                        // create the dummy adrsRec with the required addressid 
                        addrRec = new ITRecord(getRecordSchema());
                        // This placeholder record carries only the address id. No new address row
                        // is inserted; only a link from the person to the company's existing
                        // address.
                        addrRec.addField(F_ADDR_ADDRESSID, compAdrsId, true);

                        // set the link
                        TablePrimaryKey pkeyIn = new TablePrimaryKey(m_physTable.getTableIndexManager(), compAdrsId);
                        insertAddrLinkRec(addrRec, pkeyIn, compId, persId, accId, adrsTypeVal);
                    }
                    else // nothing
                    {
                        if (dlog.IsDebugEnabled) dlog.Debug("insertPrimaryAdrs: no primary address id found for company id " + compId);
                    }
            }

            // finally update the parent entity fields - we dont want the field def stamp here
            if (addrRec != null)
            {
                // Addr_AddressId is read from addrRec after the inserts above, so chkFld receives
                // the id of the address just written or reused.
                adrsId = addrRec.getFieldValAsStr(F_ADDR_ADDRESSID);
                // it will also set the dirty flag on parentRec
                chkFld(parentRec, primAdrsFld, adrsId);
            }

            return addrRec;
        }

        /// <summary>
        /// Syncs changed vf_ fields from a parent record into the parent's primary address. If none
        /// are dirty it returns at once. Otherwise it looks up the parent's current primary address
        /// id. When none is set it inserts one and links it. When exactly one parent row matches it
        /// updates that address in place and then the link type. With a null query result or more
        /// than one row, nothing is written.
        /// </summary>
        public void updatePrimaryAdrs(ITRecord parentRec, TablePrimaryKey parentKey)
        {
            ITRecord addrRec;
            string adrsId = "";
            string adrsType;
            string[][] res;
                    
            addrRec = buildAdrsRec(parentRec);
            if(addrRec == null)
            {
                if(dlog.IsDebugEnabled) dlog.Debug("updatePrimaryAdrs: vf adrs fields not mapped");
                return;
            }

            adrsType = null;
            ITField adrsTypeFld = parentRec.getField("vf_Type");
            if(adrsTypeFld != null)
            {
                adrsType = adrsTypeFld.getValAsStr();
                adrsTypeFld.clearDirty();
            }

            string parentLoc = parentKey.getMatchVal();
            // "NULL_VALUE" marks a missing key; it becomes NULL so sqlKeyLiteral emits an unquoted
            // NULL.
            parentLoc = parentLoc.Equals("NULL_VALUE") ? "NULL" : parentLoc;

            // The SQL table is chosen from the parent's runtime type; anything other than account
            // or company is queried as a person.
            if (myLogTblParent is AccPacLogTableAccount)
                res = myPhysDB.query("SELECT Acc_PrimaryAddressId, acc_accountid FROM account WHERE Acc_AccountId = " + sqlKeyLiteral(parentLoc));
            else if (myLogTblParent is AccPacLogTableCompany)
                res = myPhysDB.query("SELECT Comp_PrimaryAddressId, comp_companyid FROM company WHERE Comp_CompanyId = " + sqlKeyLiteral(parentLoc));
            else                                        // assume person
                res = myPhysDB.query("SELECT Pers_PrimaryAddressId, pers_personid FROM person WHERE Pers_PersonId = " + sqlKeyLiteral(parentLoc));
                   
            if(dlog.IsDebugEnabled) dlog.Debug("updatePrimaryAdrs: back from primary address query");
            // An empty result or a null first column means no primary address exists yet.
            if (res != null) if((res.Length == 0) || ((res[0][0] == null) || res[0][0].Equals("NULL_VALUE")))
                    {
                        // no value present, add a new address and update the parent
                        if(dlog.IsDebugEnabled) dlog.Debug("updatePrimaryAdrs: no primary address");
                        // addrRec is passed in non-null, so insertPrimaryAdrs inserts it and
                        // returns the same record with its new id.
                        addrRec = insertPrimaryAdrs(parentRec, parentKey, false, addrRec);
                        adrsId = addrRec.getFieldValAsStr(F_ADDR_ADDRESSID);

                        // The parent row is written directly by SQL here only for company and
                        // person parents. insertPrimaryAdrs has already set the field on parentRec
                        // as well.
                        if (myLogTblParent is AccPacLogTableCompany)
                        {
                            myPhysDB.update("UPDATE company SET comp_primaryaddressid = " + sqlKeyLiteral(adrsId) +
                                            " WHERE comp_companyid = " + sqlKeyLiteral(parentLoc));
                        }
                        else if (myLogTblParent is AccPacLogTablePerson)
                        {
                            myPhysDB.update("UPDATE person SET pers_primaryaddressid = " + sqlKeyLiteral(adrsId) +
                                " WHERE pers_personid = " + sqlKeyLiteral(parentLoc));
                        }

                        return;
                    }

                // This test runs again on the same result; the branch above has already returned
                // when it matched.
                if (res != null) if(res.Length == 1) // value in one and one only record - update it
                    {
                        // is in at least one link, so get the link id and update that link rec, adrs rec and parent rec
                        if(dlog.IsDebugEnabled) dlog.Debug("updatePrimaryAdrs: have primary address");
                        if(dlog.IsDebugEnabled) dlog.Debug("updatePrimaryAdrs: have primary address adrsid: " + res[0][0]);

                        
                        adrsId = res[0][0];
                        // The update targets the existing primary address row by its id. addrRec
                        // holds only the dirty mapped fields, so other address columns stay as
                        // they are.
                        TablePrimaryKey pkey = new TablePrimaryKey(m_physTable.getTableIndexManager(), adrsId);
                        
                        pkey = m_physTable.updateRec(addrRec, pkey, parentKey);

                        // update the link
                        if (adrsType != null)
                        {
                            // Only a non-null type reaches the link update; updateAddrLinkRec also
                            // exits early on null.
                            updateAddrLinkRec(parentRec, parentKey, adrsType);
                        }
                    }
        }

        /// <summary>
        /// Builds and inserts one Address_Link row for the given address key. The parent ids are
        /// read again from the parent table's cache; compId and persId are used only in the debug
        /// line. A person link stores both the company and the person id.
        /// </summary>
        private ITRecord insertAddrLinkRec(ITRecord addressRec, TablePrimaryKey adrsKey, string compId, string persId, string accId, string adrsType)
        {
            if(dlog.IsDebugEnabled) dlog.Debug("insertAddrLinkRec: adrsKey: " + adrsKey.getMatchVal() + 
                                               "  compId: " + ((compId == null) ? "NULL" : compId) +
                                               "  persId: " + ((persId == null) ? "NULL" : persId));

            ITRecord adrsLinkRec = myAddressLinkTbl.newRecord();
            // The final true argument is passed to addField for every field set on the new link
            // and address records in this file.
            adrsLinkRec.addField(F_ADLI_ADDRESSID, adrsKey.getMatchVal(), true);
            if (m_parentIsAcc)
            {
                adrsLinkRec.addField(F_ADLI_ACCOUNTID, myLogTblParent.getCacheValNoQuery(AccPacLogTableAccount.F_ACC_ACCOUNTID), true);
            }
            else if (m_parentIsComp)
            {
                adrsLinkRec.addField(F_ADLI_COMPANYID, myLogTblParent.getCacheValNoQuery(AccPacLogTableCompany.F_COMP_COMPANYID), true);
            }
            else if (m_parentIsPers)
            {
                adrsLinkRec.addField(F_ADLI_COMPANYID, myLogTblParent.getCacheValNoQuery(AccPacLogTablePerson.F_PERS_COMPANYID), true);
                adrsLinkRec.addField(F_ADLI_PERSONID, myLogTblParent.getCacheValNoQuery(AccPacLogTablePerson.F_PERS_PERSONID), true);
            }

            if (adrsType != null)
            {
                adrsLinkRec.addField(F_ADLI_TYPE, adrsType, true);
            }

            // note: we provide a forward link to the addressId via the index setup
            myAddressLinkTbl.getPhysTable().insertRec(adrsLinkRec, adrsKey);

            return adrsLinkRec;
        }

        /// <summary>
        /// Changes the type on the link row that joins the parent to its current primary address.
        /// The link is found by address id plus a filter on parent ids. For a company with id 5 the
        /// filter is "AdLi_CompanyID ='5' and AdLi_PersonID is null". Without exactly one match,
        /// nothing is updated.
        /// </summary>
        private void updateAddrLinkRec(ITRecord parentRec, TablePrimaryKey parentKey, string adrsType)
        {
            ITRecord adrsLinkRec;
            TablePrimaryKey adrsLinkPKey;
            string[][] res;
            string primadrsId = "-1";
            string adrsLinkPKeyVal;
            string updByFld, updDateFld;
            string updKeyPhrase = "";

            if (adrsType == null) return;

            string parentLoc = parentKey.getMatchVal();
            // Unlike updatePrimaryAdrs, this comparison ignores case.
            if (parentLoc.Equals("NULL_VALUE", StringComparison.InvariantCultureIgnoreCase)) parentLoc = "NULL";

            if (m_parentIsAcc)                
            {
                res = myPhysDB.query("SELECT Acc_PrimaryAddressId, acc_accountid FROM account WHERE acc_accountId = " + sqlKeyLiteral(parentLoc));
                updByFld = AccPacLogTableAccount.F_ACC_UPDATEDBY;
                updDateFld = AccPacLogTableAccount.F_ACC_UPDATEDDATE;
                updKeyPhrase = "AdLi_AccountID = " + sqlKeyLiteral(parentLoc) + " and AdLi_PersonID is null";
            } 
            else if (m_parentIsComp)
            {
                res = myPhysDB.query("SELECT Comp_PrimaryAddressId, comp_companyid FROM company WHERE Comp_CompanyId = " + sqlKeyLiteral(parentLoc));
                updByFld = AccPacLogTableCompany.F_COMP_UPDATEDBY;
                updDateFld = AccPacLogTableCompany.F_COMP_UPDATEDDATE;
                updKeyPhrase = "AdLi_CompanyID =" + sqlKeyLiteral(parentLoc) + " and AdLi_PersonID is null";
            } 
            else //assume person
            {
                res = myPhysDB.query("SELECT Pers_PrimaryAddressId, pers_personid FROM person WHERE Pers_PersonId = " + sqlKeyLiteral(parentLoc));
                updByFld = AccPacLogTablePerson.F_PERS_UPDATEDBY;
                updDateFld = AccPacLogTablePerson.F_PERS_UPDATEDDATE;
                // A person's link is keyed by both company and person, so the company id comes
                // from the parent's cache and a missing one is written as NULL.
                string comploc = myLogTblParent.getCacheVal(AccPacLogTablePerson.F_PERS_COMPANYID);
                if (comploc.Equals("NULL_VALUE")) comploc = "NULL";
                updKeyPhrase = "AdLi_CompanyID =" + sqlKeyLiteral(comploc) + " and AdLi_PersonID = " + sqlKeyLiteral(parentLoc);
            }

            primadrsId = null;
            // A primary address id is used only when exactly one parent row matched and the id is
            // not "NULL_VALUE".
            if ((res != null) && (res.Length == 1))
            {
                primadrsId = res[0][0];
                if ((primadrsId != null) && (primadrsId.Equals("NULL_VALUE"))) primadrsId = null;
            }
            if (primadrsId != null)
            {
                res = myPhysDB.query("SELECT AdLi_AddressLinkId, adli_addressid FROM Address_Link WHERE AdLi_AddressId = " +
                        sqlKeyLiteral(primadrsId) + " and " + updKeyPhrase);
                adrsLinkPKeyVal = null;
                // More than one matching link row is treated the same as none, and the method
                // returns without updating.
                if ((res != null) && (res.Length == 1)) adrsLinkPKeyVal = res[0][0];
                if ((adrsLinkPKeyVal == null) || ((adrsLinkPKeyVal != null) && adrsLinkPKeyVal.Equals("NULL_VALUE")))
                {
                    // no link was found - thats weird, we should always have at least one link
                    // record to connect primary address to the parent
                    dlog.Debug("updateAddrLinkRec: no link record found for primary adrs id " + primadrsId);
                    return;
                }

                adrsLinkRec = myAddressLinkTbl.newRecord();
                adrsLinkRec.addField(F_ADLI_TYPE, adrsType, true);

                // The link's UpdatedBy and UpdatedDate are stamped only when the parent record
                // itself carries its own updated-by or updated-date field.
                if (parentRec.getField(updByFld) != null)
                {
                    // set the adrs link's updatedby fld to defaultSyncUser
                    adrsLinkRec.addField(F_ADLI_UPDATEDBY, ((ConnectorAccPacSQL)conBase).getDefAccPacUser().ToString(), true);
                }
                if (parentRec.getField(updDateFld) != null)
                {
                    // set the adrs link's updated date
                    adrsLinkRec.addField(F_ADLI_UPDATEDDATE, DateTime.Now, true);
                }

                // The link row is updated through its own key, found by the query above, not the
                // address key.
                adrsLinkPKey = new TablePrimaryKey(myAddressLinkTbl.getPhysTable().getTableIndexManager(), adrsLinkPKeyVal);
                myAddressLinkTbl.getPhysTable().updateRec(adrsLinkRec, adrsLinkPKey, parentKey);
            }
        }

        #region structure helpers
        /// <summary>
        /// Appends every mapStdFields entry as a "vf_" field to the given schema and data
        /// dictionary table, so a parent profile can map onto address data. With a max field id of
        /// 20 the eleven fields get ids 21 to 31 in table order. Existing dictionary entries are
        /// kept.
        /// </summary>
        public ITRecordSchema addStdAdrsFields(ITRecordSchema recSchema, DDTable ddTable)
        {
            ITFieldSchema recFSchemaClone;

            string stdPfx = "vf_";
            int newMaxFieldId = recSchema.getMaxFieldId() + 1;

            for(int fl = 0; fl < mapStdFields.Length; fl++)
            {
                string fName = stdPfx + (string)mapStdFields[fl][STD_FLDLABEL];
                int len = (int)mapStdFields[fl][STD_LEN];
                DBEnums.DataType fType = (DBEnums.DataType)mapStdFields[fl][STD_TYPE];
                recFSchemaClone = new ITFieldSchema(newMaxFieldId, len, newMaxFieldId, fName, fName, fType, 17);
                recSchema.addFieldSchema(recFSchemaClone);
                // add or update the ddfield def - if it's already there, the field length and
                // type must match !
                DDField clonedDDField = ddTable.getField(fName);
                if(clonedDDField == null)
                {
                    clonedDDField = new DDField(fName, fName, "", fType, len);
                    ddTable.addField(clonedDDField);
                }
                newMaxFieldId++;
            } // for

            return recSchema;
        }
        #endregion

        #region record builders
        /// <summary>
        /// Collects the parent's dirty vf_ fields into a new address record, copying each value and
        /// its FieldMapOptions to the mapped Addr_ column and clearing the parent's dirty flag. It
        /// returns null when no mapped field is dirty.
        /// </summary>
        private ITRecord buildAdrsRec(ITRecord parentRec)
        {
            if(dlog.IsDebugEnabled) dlog.Debug("buildAdrsRec: ");
            ITRecord adrsRec = null;

            string stdPfx = "vf_";
               
        
            for(int fl = 0; fl < mapStdFields.Length; fl++)
            {
                string fName = stdPfx + (string)mapStdFields[fl][STD_FLDLABEL];
                ITField parentField = parentRec.getField(fName);
                if(parentField != null)
                {
                    if(dlog.IsDebugEnabled) dlog.Debug("buildAdrsRec: field: " + fName + "isDirty: " + parentField.isDirty().ToString() + "   val: " + parentField.getValAsStr());
                }
                if(parentField != null && parentField.isDirty())
                {
                    // The record is created before the Type check, so a dirty vf_Type on its own
                    // yields an address record with no address fields. vf_Type also stays dirty
                    // for the caller to read.
                    if(adrsRec == null)
                    {
                        adrsRec = new ITRecord(getRecordSchema());
                    }

                    string addrFld = (string)mapStdFields[fl][STD_FLDNAME];
                    if(!addrFld.Equals(F_ADLI_TYPE))
                    {
                        adrsRec.addField(addrFld, parentField.getVal(), true).FieldMapOptions = parentField.FieldMapOptions;
                        parentField.clearDirty();
                    }
                }
            }

            return adrsRec;
        }

        /// <summary>
        /// Formats a key for inline SQL: null, "NULL" and any casing of "NULL_VALUE" become an
        /// unquoted NULL, and other values are quoted with single quotes doubled. "42" becomes '42'
        /// and "a'b" becomes 'a''b'.
        /// </summary>
        private static string sqlKeyLiteral(string val)
        {
            if (val == null || val.Equals("NULL") || val.Equals("NULL_VALUE", StringComparison.InvariantCultureIgnoreCase)) return "NULL";
            return "'" + val.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Stamps the creating and updating user on an address record, but only for fields not
        /// already present, so values set by the mapping win. A null record is returned unchanged.
        /// </summary>
        private ITRecord setCreateByUpdateBy(ITRecord adrsRec)
        {
            string accpacUserId = Convert.ToString(myTblNode.getACCPACUserId());

            // an address must have an updating user - adrs_updatedby cannot be NULL
            if (accpacUserId.Equals("-1")) accpacUserId = ((ConnectorAccPacSQL)conBase).getDefAccPacUser().ToString();

            if (adrsRec != null)
            {
                if (adrsRec.getField(F_ADDR_CREATEDBY) == null)
                {
                    adrsRec.addField(F_ADDR_CREATEDBY, accpacUserId, true);
                }
                if (adrsRec.getField(F_ADDR_UPDATEDBY) == null)
                {
                    adrsRec.addField(F_ADDR_UPDATEDBY, accpacUserId, true);
                }
            }

            return adrsRec;
        }

        #endregion

        #endregion
    }
}
