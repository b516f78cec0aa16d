/*
 * Wraps a physical Phone table and fills in parent links when phone records are inserted or
 * updated. The constructor finds Company, Person and Account ancestor tables in the profile tree.
 * When m_isSCRM71plus is set, it also gets or builds a PhoneLink logical table. insertRec then
 * either stamps the parent ids onto the phone row or writes a separate PhoneLink row that points
 * from the new phone key to the parent entity. insertNewPhoneRec and updatePhoneRec work from raw
 * ids and number fields instead. updatePhoneRec runs a SQL lookup to choose between inserting a
 * new row and updating the one it finds.
 */
using System;

using log4net;

namespace com.peltatec.inaport.db.accpac
{
	/// <summary>The log table object for the Phone table in *</summary>
	public class AccPacLogTablePhone : AccPacLogTable
	{
		private static log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(AccPacLogTablePhone).FullName);

        /// <summary>
        /// Column names of the physical Phone table, used as field keys on phone records and in the
        /// SQL built by updatePhoneRec.
        /// </summary>
        public static String F_PHON_PHONEID = "Phon_PhoneId";
        public static String F_PHON_ACCOUNTID = "Phon_AccountID";
        public static String F_PHON_COMPANYID = "Phon_CompanyID";
        public static String F_PHON_PERSONID = "Phon_PersonID";
		/// <summary>
		/// Column names of the PhoneLink table; insertLinkRec writes the same columns using string
		/// literals.
		/// </summary>
		public static String F_PLINK_ENTITYID = "PLink_EntityID";
		public static String F_PLINK_RECORDID = "PLink_RecordID";
        public static String F_PHON_TYPE = "Phon_Type";
		/// <summary>
		/// Virtual field that the physical Phone table does not supply; getRecordSchema appends it
		/// so a phone type can travel with the record into the link row's PLink_Type.
		/// </summary>
		public static String VF_PHONETYPE = "vf_PhoneType";
		public static String F71_PHON_TYPE = "PLink_Type";
        public static String F_PHON_COUNTRYCODE = "Phon_CountryCode";
        public static String F_PHON_AREACODE = "Phon_AreaCode";
        public static String F_PHON_NUMBER = "Phon_Number";

        public static String F_PHON_CREATEDBY = "Phon_CreatedBy";
        public static String F_PHON_CREATEDDATE = "Phon_CreatedDate";
        public static String F_PHON_UPDATEDBY = "Phon_UpdatedBy";
        public static String F_PHON_UPDATEDDATE = "Phon_UpdatedDate";

		/// <summary>Phone type value for Business phone</summary>
		public const String F_FLDVAL_PHONETYPE_BUS = "Business";

		/// <summary>Phone type value for Fax</summary>
		public const String F_FLDVAL_PHONETYPE_FAX = "Fax";

        /// <summary>
        /// Parent logical tables found among the ancestors in the constructor or set later by
        /// setParentTbl; null when this phone node has no such parent.
        /// </summary>
        private AccPacLogTableAccount m_parentAccTbl = null;
		private AccPacLogTableCompany m_parentCompTbl = null;
		private AccPacLogTablePerson m_parentPersTbl = null;

        /// <summary>
        /// True only for the ConnectorSCRM_71_SQL and ConnectorSCRM_72_SQL connectors; it decides
        /// whether parents are linked through m_LinkTbl or through columns on the phone row.
        /// </summary>
        private bool m_isSCRM71plus = false;
		private ITableLogical m_LinkTbl = null;

		private PhysDB myPhysDB;
		private TableFactory myTableFac;

        /// <summary>Constructs a new logical phone table object for the given physical table
        /// and logical table node.</summary>
        /// <param name="tblNode">the logical table node</param>
        /// <param name="physTable">the physical table</param>
        /// <param name="conn">the connector for the current port</param>
        public AccPacLogTablePhone(profile.IPTableNode tblNode, ITablePhysical physTable, connectors.ConnectorBase conn) : base(tblNode, physTable, conn)
        {
            m_isSCRM71plus = ((conn is connectors.ConnectorSCRM_71_SQL) || (conn is connectors.ConnectorSCRM_72_SQL));
			myTableFac = conn.getTableFactory();
			myPhysDB = conn.getPhysDB();
            this.physTable = physTable;
			// Each ancestor lookup is independent, so a node may get a company, a person and an
			// account parent at the same time.
			profile.IPTableNode pn = tblNode.getAncestor("Company");
			if (pn != null)
			{
				this.m_parentCompTbl = (AccPacLogTableCompany) pn.getLogTable();
			}
            pn = tblNode.getAncestor("Person");
            if (pn != null)
            {
                this.m_parentPersTbl = (AccPacLogTablePerson)pn.getLogTable();
            }
			pn = tblNode.getAncestor("Account");
            if (pn != null)
            {
                this.m_parentAccTbl = (AccPacLogTableAccount)pn.getLogTable();
            }
			if (m_isSCRM71plus)
			{
				// If the profile already defines a PhoneLink ancestor, its logical table is reused
				// and the synthetic node below is never built.
				profile.IPTableNode ppn = tblNode.getAncestor("PhoneLink");
				if (ppn != null) {
					this.m_LinkTbl = myTableFac.getLogicalTable(ppn, conn);
					return;
				}
				// Builds a PhoneLink node as a child of this node, filled in from the data
				// dictionary's PhoneLink definition.
				ppn = new profile.IPTableNode("PhoneLink", tblNode);
				string strUserId = Convert.ToString(myTblNode.getACCPACUserId());
				// A node user id of -1 means none is set, so the connector's default user is used
				// instead.
				if (strUserId.Equals("-1")) {
					strUserId = ((connectors.ConnectorAccPacSQL) conBase).getDefAccPacUser().ToString();
				}
				ppn.setDefaultUserId(strUserId);
				ppn.setOp(10);
				datadict.DDTable ddT = conn.getDatabaseDef().getTable("PhoneLink");
				profile.IPTableIndexes iTi = new profile.IPTableIndexes();
				iTi.setPKExpr(ddT.getPrimKey().getKeyExpr());
				iTi.setChildKeyExpr("#PLink_RecordId");
				string fkMatch = ddT.getForeignKeyFor("Phone").getKeyExpr();
				// An empty foreign-key expression from PhoneLink to Phone leaves the FK map null;
				// otherwise it maps the PhoneLink primary key expression to that foreign key.
				if (fkMatch.Equals(""))
				{
					iTi.setFKMap(null);
				}
				else
				{
					iTi.setFKMap(new profile.IPIndexMap(ddT.getPrimKey().getKeyExpr(), fkMatch, ""));
				}
				ppn.setIndexSetup(iTi);
				ppn.setCheckTargetDifferent(tblNode.getCheckTargetDifferent());
				ppn.setTruncateFlds(false);
				this.m_LinkTbl = myTableFac.getLogicalTable(ppn, conBase);
			}
        }

		/// <summary>Initializes the indexes of the physical table and, if present, the link table.</summary>
        /// <param name="caller">the update callback</param>
		public override void init(profile.IUpdateCallback caller)
		{
            // Phone indexes are set up first, then the link table's, so both are ready before any
            // insert.
            physTable.initIndexes(caller);
			if (m_LinkTbl != null) {
				m_LinkTbl.init(caller);
			}
		}

		/// <summary>Sets the parent table for this log table </summary>
        public void setParentTbl(DBLogTable parentTbl)
        {
            // The checks run in order company, person, account, and only the first matching parent
            // type is stored; any other table type is ignored.
            if (parentTbl is AccPacLogTableCompany)
            {
                m_parentCompTbl = (AccPacLogTableCompany)parentTbl;
            }
            else if (parentTbl is AccPacLogTablePerson)
            {
                m_parentPersTbl = (AccPacLogTablePerson)parentTbl;
            }
            else if (parentTbl is AccPacLogTableAccount)
            {
                m_parentAccTbl = (AccPacLogTableAccount)parentTbl;
            }
        }

        /// <summary>Returns the recordschema associated with this table. 
        /// If the schema object has not yet been created, it will create it.</summary>
        public override profile.ITRecordSchema getRecordSchema()
        {
            // The schema is built only once, so the virtual field and its dictionary entry are
            // added a single time. For example, if the physical schema's highest field id is 12,
            // vf_PhoneType gets id 13 and a length of 40.
            if (myRecSchema == null)
            {
                myRecSchema = physTable.getRecordSchema();
				int maxFieldId = myRecSchema.getMaxFieldId() + 1;
				profile.ITFieldSchema fs = new profile.ITFieldSchema(maxFieldId, 40, maxFieldId, VF_PHONETYPE, VF_PHONETYPE, DBEnums.DataType.VARCHAR, 1);
				myRecSchema.addFieldSchema(fs);
				datadict.DDTable ddT = this.conBase.getDatabaseDef().getTable("PHONE");
				datadict.DDField ddF = ddT.getField(VF_PHONETYPE);
				// The dictionary field is added only if the PHONE table lacks it, which avoids a
				// duplicate entry when other code reads the same definition.
				if (ddF == null) {
					ddF = new datadict.DDField(VF_PHONETYPE, VF_PHONETYPE, "", DBEnums.DataType.VARCHAR, 40);
					ddT.addField(ddF);
				}
            }

            return myRecSchema;
        }

        /// <summary>Inserts the given record into the physical table and returns the key of the record inserted.</summary>
        /// <param name="srcRec">the source record for the phone info.</param>
        /// <param name="phoneRec">the record to insert</param>
        /// <param name="parentKey">reference to the primary key object of the parent table</param>
		public override indexes.TablePrimaryKey insertRec(profile.ITRecord srcRec, profile.ITRecord phoneRec, indexes.TablePrimaryKey parentKey)
        {
			//insert into physical table
			int entityTypeId = -1;
			// Stays at -1 and the literal string "NULL" when no company or person parent exists;
			// these values are then written into the link row as they stand.
			string entityRecId = "NULL";
			indexes.TablePrimaryKey phoneKey;
			
			if (this.m_isSCRM71plus)
			{
				// When both parents exist, the person check runs second and wins. For example,
				// company 7 and person 42 give entity type 13 with record id 42.
				if (m_parentCompTbl != null)
				{
					entityTypeId = 5;
					entityRecId = m_parentCompTbl.getCacheVal(AccPacLogTableCompany.F_COMP_COMPANYID);
				}
				if (m_parentPersTbl != null) {
					entityTypeId = 13;
					entityRecId = m_parentPersTbl.getCacheVal(AccPacLogTablePerson.F_PERS_PERSONID);
				}
			}
			else 
			{
				// Phon_Type defaults to "Business" only when the caller did not supply it.
				if (phoneRec.getField(F_PHON_TYPE) == null)
				{
					phoneRec.addField(F_PHON_TYPE, F_FLDVAL_PHONETYPE_BUS);
				}

				// Parent ids come from each parent table's cached value for its current row, so
				// the parent must be inserted before its phones.
				if (m_parentCompTbl != null)
				{
					String compVal = m_parentCompTbl.getCacheVal(AccPacLogTableCompany.F_COMP_COMPANYID);
					chkFld(phoneRec, AccPacLogTablePhone.F_PHON_COMPANYID, compVal);
				}
				if (m_parentPersTbl != null)
				{
					String persVal = m_parentPersTbl.getCacheVal(AccPacLogTablePerson.F_PERS_PERSONID);
					chkFld(phoneRec, AccPacLogTablePhone.F_PHON_PERSONID, persVal);
				}
				if (m_parentAccTbl != null)
				{
					String accVal = m_parentAccTbl.getCacheVal(AccPacLogTableAccount.F_ACC_ACCOUNTID);
					chkFld(phoneRec, AccPacLogTablePhone.F_PHON_ACCOUNTID, accVal);
				}
			}

			phoneKey = physTable.insertRec(phoneRec, parentKey);
			// Stored so later calls can refer to the most recently written phone row.
			this.m_currentPrimaryKey = phoneKey;

			// The link row needs the generated phone key, so it can only be written after the
			// phone insert.
			if (this.m_isSCRM71plus)
			{
				this.insertLinkRec(phoneKey, phoneRec, entityTypeId, entityRecId);
			}

            return phoneKey;
        }

		/// <summary>
		/// Writes one PhoneLink row joining the new phone to its parent entity. The row takes its
		/// type from vf_PhoneType when the phone record carries it, otherwise "Business". It is
		/// inserted straight into the link table's physical table with the phone key as its parent
		/// key.
		/// </summary>
		private void insertLinkRec(indexes.TablePrimaryKey phoneKey, profile.ITRecord phoneRec, int entityTypeId, string entityRecId) {
			profile.ITRecord linkRec = m_LinkTbl.newRecord();
			linkRec.addField("PLink_PhoneId", phoneKey.getMatchVal());
			linkRec.addField("PLink_EntityId", entityTypeId);
			linkRec.addField("PLink_RecordId", entityRecId);
			profile.ITField phRecType;
			if ((phRecType = phoneRec.getField(AccPacLogTablePhone.VF_PHONETYPE)) != null)
			{
				linkRec.addField("PLink_Type", phRecType.getVal());
			} else {
				linkRec.addField("PLink_Type", AccPacLogTablePhone.F_FLDVAL_PHONETYPE_BUS);
			}
			this.m_LinkTbl.getPhysTable().insertRec(linkRec, phoneKey);
		}

        /// <summary>Inserts a new phone record if at least one of the number parts is given and returns it.</summary>
        public profile.ITRecord insertNewPhoneRec(string compId, string personId, string accId, string userId, string type, profile.ITField fldCountryCode, profile.ITField fldAreaCode, profile.ITField fldNumber)
        {
            profile.ITRecord newRec = null;
            string aktCCode = null;
            string aktACode = null;
            string aktNumber = null;

            if (fldCountryCode != null)
            {
                aktCCode = fldCountryCode.getValAsStr();
            }
            if (fldAreaCode != null)
            {
                aktACode = fldAreaCode.getValAsStr();
            }
            if (fldNumber != null)
            {
                aktNumber = fldNumber.getValAsStr();
            }

            // A phone row is written only if at least one of country code, area code or number is
            // non-null and non-empty. If all three are missing or empty, the method returns null
            // and nothing is inserted.
            if (((aktCCode != null && !aktCCode.Equals("")) || (aktACode != null && !aktACode.Equals("")) || (aktNumber != null && !aktNumber.Equals(""))))
            {
                newRec = this.physTable.newRecord();
                // Null ids are left out of the record instead of being written as empty values,
                // while type is always added.
                if (compId != null)
                {
                    newRec.addField(F_PHON_COMPANYID, compId);
                }
                if (personId != null)
                {
                    newRec.addField(F_PHON_PERSONID, personId);
                }
                if (accId != null)
                {
                    newRec.addField(F_PHON_ACCOUNTID, accId);
                }
                newRec.addField(F_PHON_TYPE, type);
                // A part that is present but empty is still written as an empty string; only parts
                // that are wholly absent are skipped.
                if (aktCCode != null)
                {
                    newRec.addField(F_PHON_COUNTRYCODE, aktCCode);
                }
                if (aktACode != null)
                {
                    newRec.addField(F_PHON_AREACODE, aktACode);
                }
                if (aktNumber != null)
                {
                    newRec.addField(F_PHON_NUMBER, aktNumber);
                }
                //insert into physical table
                physTable.insertRec(newRec, null);
            }
            return newRec;
        }

        /// <summary>Updates the given record into the physical table and returns the new primary key of the updated rec.</summary>
        /// <param name="srcRec">the source record for the phone info.</param>
        /// <param name="phoneRec">the record to update</param>
        /// <param name="phoneKey">the key of the record to update</param>
        /// <param name="parentKey">the primary key object of the record in the company table</param>
        public override indexes.TablePrimaryKey updateRec(profile.ITRecord srcRec, profile.ITRecord phoneRec, indexes.TablePrimaryKey phoneKey, indexes.TablePrimaryKey parentKey)
        {
            // The same -1 fallback as in the constructor picks the user stamped into
            // Phon_UpdatedBy.
            string strUserId = Convert.ToString(myTblNode.getACCPACUserId());
            if (strUserId.Equals("-1"))
            {
                strUserId = ((connectors.ConnectorAccPacSQL)this.conBase).getDefAccPacUser().ToString();
            }
            // Audit fields are filled only when the caller did not already set them, so values
            // supplied by the caller are kept.
            if (phoneRec.getField(F_PHON_UPDATEDBY) == null)
            {
                phoneRec.addField(F_PHON_UPDATEDBY, strUserId);
            }
            if (phoneRec.getField(F_PHON_UPDATEDDATE) == null)
            {
                phoneRec.addField(F_PHON_UPDATEDDATE, DateTime.Now);
            }
            //update in physical table
            indexes.TablePrimaryKey primKey = physTable.updateRec(phoneRec, phoneKey, parentKey);
            // Unlike insertRec, this stores the key that was passed in, not the key returned by
            // the physical update.
            this.m_currentPrimaryKey = phoneKey;

            return primKey;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL string literal; null
        /// passes through as null.
        /// </summary>
        private static string sqlEsc(string val)
        {
            return val == null ? null : val.Replace("'", "''");
        }

        /// <summary>
        /// Finds the caller's phone of the given type by matching company, person, account and type
        /// exactly, with null ids matched by IS NULL and deleted rows skipped. It inserts the phone
        /// when no match exists and updates it when exactly one match is found. It returns null if
        /// all number parts are empty.
        /// </summary>
        public profile.ITRecord updatePhoneRec(string compId, string persId, string accId, string userId, string type, profile.ITField fldCountryCode, profile.ITField fldAreaCode, profile.ITField fldNumber, indexes.TablePrimaryKey parentKey, profile.ITField fldUpdateBy, profile.ITField fldUpdateDate)
        {
            profile.ITRecord newRec = null;
            indexes.TablePrimaryKey phoneKey = null;
            string aktCCode = null;
            string aktACode = null;
            string aktNumber = null;
            if (fldCountryCode != null)
            {
                aktCCode = fldCountryCode.getValAsStr();
            }
            if (fldAreaCode != null)
            {
                aktACode = fldAreaCode.getValAsStr();
            }
            if (fldNumber != null)
            {
                aktNumber = fldNumber.getValAsStr();
            }
            if (((aktCCode != null && !aktCCode.Equals("")) || (aktACode != null && !aktACode.Equals("")) || (aktNumber != null && !aktNumber.Equals(""))))
            {
                // This blank record is what gets returned if the query gives back null or more
                // than one row, since neither case reassigns it.
                newRec = this.physTable.newRecord();
                string sql;
                string compSQL;
                string persSQL;
                string accSQL;
                string sqlSub = "";
                if (compId == null)
                {
                    compSQL = AccPacLogTablePhone.F_PHON_COMPANYID + " IS NULL ";
                }
                else
                {
                    compSQL = AccPacLogTablePhone.F_PHON_COMPANYID + " = '" + sqlEsc(compId) + "' ";
                }
                if (persId == null)
                {
                    persSQL = AccPacLogTablePhone.F_PHON_PERSONID + " IS NULL ";
                }
                else
                {
                    persSQL = AccPacLogTablePhone.F_PHON_PERSONID + " = '" + sqlEsc(persId) + "' ";
                }
                if (accId == null)
                {
                    accSQL = AccPacLogTablePhone.F_PHON_ACCOUNTID + " IS NULL ";
                }
                else
                {
                    accSQL = AccPacLogTablePhone.F_PHON_ACCOUNTID + " = '" + sqlEsc(accId) + "' ";
                }
                // For example, compId "C1", persId null, accId null and type "Fax" give: WHERE
                // Phon_CompanyID = 'C1' AND Phon_PersonID IS NULL AND Phon_AccountID IS NULL AND
                // Phon_Type = 'Fax' AND phon_deleted is null.
                sql = "SELECT Phon_PhoneId FROM Phone"
                      + " WHERE " + compSQL + " AND " + persSQL + " AND " + accSQL
                      + " AND Phon_Type = '" + sqlEsc(type) + "' " + "AND phon_deleted is null";
                string[][] queryRetVal = this.myPhysDB.query(sql);


                // An empty result or a first row with a null id counts as no existing phone.
                // Because the number-part check above has already passed, insertNewPhoneRec will
                // return a record here and not null.
                if (queryRetVal != null && (queryRetVal.Length == 0 || queryRetVal[0][0] == null))
                {
                    //wenn der DS noch nicht vorhanden ist, wird er neu angelegt!
                    newRec = this.insertNewPhoneRec(compId, persId, accId, userId, type, fldCountryCode, fldAreaCode, fldNumber);
                    // The new phone id is read back from the inserted record so sqlSub holds the
                    // key of whichever row was written.
                    sqlSub = newRec.getFieldValAsStr(F_PHON_PHONEID);
                }
                else if (queryRetVal != null && queryRetVal.Length == 1)
                {
                    sqlSub = queryRetVal[0][0];
                    //Update-Datensatz zusammenstellen
                    newRec = new profile.ITRecord(this.getRecordSchema());
                    if (fldUpdateBy != null)
                    {
                        newRec.addField(F_PHON_UPDATEDBY, fldUpdateBy.getVal());
                    }
                    if (fldUpdateDate != null)
                    {
                        newRec.addField(F_PHON_UPDATEDDATE, fldUpdateDate.getVal());
                    }
                    if (fldCountryCode != null)
                    {
                        newRec.addField(AccPacLogTablePhone.F_PHON_COUNTRYCODE, fldCountryCode.getValAsStr());
                    }
                    if (fldAreaCode != null)
                    {
                        newRec.addField(AccPacLogTablePhone.F_PHON_AREACODE, fldAreaCode.getValAsStr());
                    }
                    if (fldNumber != null)
                    {
                        newRec.addField(AccPacLogTablePhone.F_PHON_NUMBER, fldNumber.getValAsStr());
                    }
                    
                    //Update
                    phoneKey = new indexes.TablePrimaryKey(physTable.getTableIndexManager(), sqlSub);
                    phoneKey = this.physTable.updateRec(newRec, phoneKey, parentKey);
                }

            }
            return newRec;
        }
}

}
