/*
 * Maps contact records onto the SalesLogix CONTACT table, filling in a new ID, the account name,
 * name defaults, an upper-case last name and address fields before the physical insert or update.
 * The constructor finds the parent ACCOUNT and LEADSOURCE tables and either takes the ADDRESS and
 * CONTACT_LEADSOURCE child tables from the profile or builds default nodes for them. Three virtual
 * fields added to the schema let a record give a lead source by ID or by description. A dirty lead
 * source ID makes the contact write a CONTACT_LEADSOURCE row through insertContactLeadSource, and
 * descriptions resolved by query are cached for the life of the instance.
 */
namespace com.peltatec.inaport.db.saleslogix
{
	using com.peltatec.inaport.db.connectors;
	using com.peltatec.inaport.db.datadict;
	using com.peltatec.inaport.db.indexes;
	using com.peltatec.inaport.exceptions;
	using com.peltatec.inaport.profile;
	using com.peltatec.utils;

	using System;
	using System.Collections;
	using System.Data.OleDb;

	using log4net;

	public class SLXLogTableContact : DBLogTable
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(SLXLogTableContact).FullName);

		public const string F_CONTACTID = "CONTACTID";
		public const string F_ACCOUNTID = "ACCOUNTID";
		public const string F_LEADID = "LEADID";
		public const string F_ACCOUNT = "ACCOUNT";
		public const string F_LASTNAME = "LASTNAME";
		public const string F_FIRSTNAME = "FIRSTNAME";
		private const string F_VFLEADSOURCEDESC = "vf_LeadSourceDescription";
		private const string F_VFLEADSOURCEID = "vf_LeadSourceID";
		private const string F_VFLEADDATE = "vf_LeadDate";

		/// <summary>
		/// Set only when the profile has an ACCOUNT ancestor; insertRec reads its cached ACCOUNT
		/// value before falling back to a query.
		/// </summary>
		private SLXLogTableAccount parentAcntTbl;
		private DBLogTable parentLeadSourceTbl;
		private SLXLogTableAddress myAdrsTbl;
		private SLXPhysTable m_physTable;
		private SLXTableFactory myTableFac;
		private PhysDB physDB;
		private DBLogTable contactLeadSourceTbl;
		/// <summary>
		/// Maps a lead source description to its LEADSOURCEID. An entry is added only when the
		/// lookup returns exactly one row, so a description with no match or several matches is
		/// queried again on each record.
		/// </summary>
		private Hashtable m_LeadSourceIDCache;

		public SLXLogTableContact(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
			: base(tblNode, physTable, conn)
		{
			IPTableNode ancestor;

			physDB = conn.getPhysDB();
			myTableFac = (SLXTableFactory)conn.getTableFactory();
			m_physTable = (SLXPhysTable)physTable;
			// This user ID is used only for the default ADDRESS and CONTACT_LEADSOURCE nodes built
			// below.
			String defUserId = myTblNode.getDefaultUserId();
			if (defUserId == null || defUserId.Equals(""))
			{
				defUserId = ((ConnectorSLXBase)conBase).getDefSLXUserId();
			}

			tblNode.getKids();

			IPTableNode parent = tblNode.getAncestor(F_ACCOUNT);
			if (parent != null)
			{
				parentAcntTbl = (SLXLogTableAccount)parent.getLogTable();
			}
			// handle address
			IPTableNode adrsNode;
			adrsNode = tblNode.getDescendent("ADDRESS");
			if (adrsNode != null)
			{
				myAdrsTbl = (SLXLogTableAddress)myTableFac.getLogicalTable(adrsNode, conn);
			}
			else
			{
				//Create new default db profile node for a generic address
				adrsNode = new IPTableNode("ADDRESS", tblNode);
				adrsNode.setOp(10);
				adrsNode.setDefaultUserId(defUserId);
				adrsNode.setOwnerSecCode(myTblNode.getOwnerSecCode());

				// The default address node takes its primary key from the data dictionary and maps
				// this contact's primary key onto the ADDRESS foreign key the dictionary gives for
				// ACCOUNT, copying the contact node's target-check and truncate settings.
				DDTable addressTbl = conn.getDatabaseDef().getTable("ADDRESS");
				IPTableIndexes keys = new IPTableIndexes();
				keys.setPKExpr(addressTbl.getPrimKey().getKeyExpr());
				keys.setFKMap(new IPIndexMap(tblNode.getIndexSetup().getPKExpr(), addressTbl.getForeignKeyFor(F_ACCOUNT).getKeyExpr()));
				adrsNode.setIndexSetup(keys);
				adrsNode.setCheckTargetDifferent(tblNode.getCheckTargetDifferent());
				adrsNode.setTruncateFlds(tblNode.getTruncateFlds());
				myAdrsTbl = (SLXLogTableAddress)myTableFac.getLogicalTable(adrsNode, conBase);
				// Only a generated address table is linked to the parent account table here; one
				// taken from the profile is used as the factory returns it.
				myAdrsTbl.setParentAcntTbl(parentAcntTbl);
			}
			// These entries start empty and are filled by updateRowCache after each insert or
			// update, so descendant tables can read them with getCacheVal.
			m_currentRowCache.Add(F_CONTACTID, new DBLogTable.RowCacheEntry(null));
			m_currentRowCache.Add(F_ACCOUNTID, new DBLogTable.RowCacheEntry(null));
			m_currentRowCache.Add(F_ACCOUNT, new DBLogTable.RowCacheEntry(null));
			m_currentRowCache.Add(F_LASTNAME, new DBLogTable.RowCacheEntry(null));
			m_currentRowCache.Add(F_FIRSTNAME, new DBLogTable.RowCacheEntry(null));
			m_LeadSourceIDCache = new Hashtable();

			// When present, its cached LEADSOURCEID is put into vf_LeadSourceID on every insert
			// and update.
			IPTableNode current = tblNode.getAncestor(@"LEADSOURCE");
			if (current != null)
			{
				parentLeadSourceTbl = (DBLogTable)current.getLogTable();
			}

			IPTableNode leadSourceNode = tblNode.getDescendent(@"CONTACT_LEADSOURCE");
			if (leadSourceNode != null)
			{
				contactLeadSourceTbl = (SLXLogTableContact_LeadSource) this.myTableFac.getLogicalTable(leadSourceNode, conn);
			} 
			else
			{
				// Unlike the default address node, this one copies no target-check or truncate
				// settings, and its foreign key is the one the dictionary gives for CONTACT.
				leadSourceNode = new IPTableNode(@"CONTACT_LEADSOURCE", tblNode);
				leadSourceNode.setOp(10);
				leadSourceNode.setDefaultUserId(defUserId);
				leadSourceNode.setOwnerSecCode(myTblNode.getOwnerSecCode());

				DDTable dDTable = conn.getDatabaseDef().getTable(@"CONTACT_LEADSOURCE");
				IPTableIndexes keys = new IPTableIndexes();
				keys.setPKExpr(dDTable.getPrimKey().getKeyExpr());
				keys.setFKMap(new IPIndexMap(tblNode.getIndexSetup().getPKExpr(), dDTable.getForeignKeyFor("CONTACT").getKeyExpr()));
				leadSourceNode.setIndexSetup(keys);
				contactLeadSourceTbl = (SLXLogTableContact_LeadSource) myTableFac.getLogicalTable(leadSourceNode, conBase);
			}
		}

		/// <summary>
		/// Both child tables are set by the constructor on every path, so init can pass the
		/// callback to them without null checks.
		/// </summary>
		public override void init(IUpdateCallback caller)
		{
			m_physTable.initIndexes(caller);
			myAdrsTbl.init(caller);
			contactLeadSourceTbl.init(caller);
		}

		/// <summary>
		/// Built once and cached. After the standard address fields, three virtual fields are
		/// appended: vf_LeadSourceID and vf_LeadDate take length and type from CONTACT_LEADSOURCE's
		/// LEADSOURCEID and LEADDATE, and vf_LeadSourceDescription is VARCHAR of length 64.
		/// </summary>
		public override ITRecordSchema getRecordSchema()
		{
			if (this.myRecSchema == null)
			{
				this.myRecSchema = m_physTable.getRecordSchema();

				// Additional filter fields are added to the original SLX schema:
				SLXLogTableAddress.addStdAdrsFields(this.myRecSchema, this.myDDTable);

				// Read after the address fields are added, so the virtual fields number past them;
				// if the highest ID is then 40, they get 41, 42 and 43.
				int curFieldId = myRecSchema.getMaxFieldId() + 1;
				ITRecordSchema schema = contactLeadSourceTbl.getRecordSchema();

				int fld_len = schema.getFieldSchema(@"LEADSOURCEID").getFldLength();
				DBEnums.DataType type = schema.getFieldSchema(@"LEADSOURCEID").getType();
				ITFieldSchema fieldSchema = new ITFieldSchema(curFieldId, fld_len, curFieldId, F_VFLEADSOURCEID, F_VFLEADSOURCEID, type, 1);
				this.myRecSchema.addFieldSchema(fieldSchema);
				curFieldId++;
				fld_len = schema.getFieldSchema(@"LEADDATE").getFldLength();
				type = schema.getFieldSchema(@"LEADDATE").getType();
				fieldSchema = new ITFieldSchema(curFieldId, fld_len, curFieldId, F_VFLEADDATE, F_VFLEADDATE, type, 1);
				this.myRecSchema.addFieldSchema(fieldSchema);
				curFieldId++;
				fld_len = 64;
				type = DBEnums.DataType.VARCHAR;
				fieldSchema = new ITFieldSchema(curFieldId, fld_len, curFieldId, F_VFLEADSOURCEDESC, F_VFLEADSOURCEDESC, type, 1);
				this.myRecSchema.addFieldSchema(fieldSchema);
			}

			return myRecSchema;
		}

		/// <summary>
		/// A null parent key rejects the contact. Otherwise the record is completed field by field,
		/// a lead source row may be written first, and the key returned is the one from the
		/// physical insert.
		/// </summary>
		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord contRec, TablePrimaryKey parentKey)
		{
			//you can't get parent key from the account because the account level might be truncated.
			// pass parent key for account is used to find account ID using the combination of account and business unit which was overriden by parent account table

			if (parentKey == null)
			{
				// The account that this contact is associated with has had an unrecoverable error, or failed with IGNORESEND.
				// Throw an exception and skip this contact
				throw new MVException(MVErrors.SLX_CONTMUSTHAVEPARENT);
			}
			String newContID;
			String newLeadSourceID;
			//description of the lead source
			String newLeadSourceDescription;
			{
				// The ID is read back from the field chkFld returns, and that value builds the key
				// used for the address fields, the lead source row and the row cache.
				ITField id_fld = chkFld(contRec, F_CONTACTID, m_physTable.getNewSLXID());
				newContID = id_fld.getValAsStr();
			}
			TablePrimaryKey key = new TablePrimaryKey(m_physTable.getTableIndexManager(), newContID);

			String account = null;
			//get the account
			if (parentAcntTbl != null)
			{
				account = parentAcntTbl.getCacheVal(F_ACCOUNT);
			}
			if (account == null)
			{
				// Falls back to reading the account name from ACCOUNT using the parent key's WHERE
				// clause, taking the first column of the first row.
				String sqlQuery = "SELECT account FROM ACCOUNT WHERE " + parentKey.buildWhere();

				string[][] contactAccount = physDB.query(sqlQuery);
				account = contactAccount[0][0];
			}
			ITField fld;
			// The looked-up account name replaces any ACCOUNT value already in the record.
			fld = contRec.getField(F_ACCOUNT);
			if (fld == null)
			{
				contRec.addField(F_ACCOUNT, account, true);
			}
			else
			{
				fld.setValAsStr(account);
			}
			ITField first_fld = contRec.getField(F_FIRSTNAME);
			ITField last_fld = contRec.getField(F_LASTNAME);
			// Only when there is no usable first name does an absent or empty last name become
			// "Unknown"; a contact with first name "Ann" and an empty last name keeps the empty
			// last name.
			if (first_fld == null || first_fld.getValAsStr().Equals(""))
			{
				if (last_fld == null)
				{
					contRec.addField(F_LASTNAME, "Unknown", true);
				}
				else if (last_fld.getValAsStr().Equals(""))
				{
					last_fld.setValAsStr("Unknown");
				}
			}

			// Added only if the record lacks LASTNAME_UC, so a value supplied by the source is
			// kept as given.
			fld = contRec.getField("LASTNAME_UC");
			if (fld == null)
			{
				last_fld = contRec.getField(F_LASTNAME);
				if (last_fld != null)
				{
					contRec.addField("LASTNAME_UC", last_fld.getValAsStr().ToUpper(), true);
				}
			}


			chkFld(contRec, "ACCOUNTMANAGERID", myTblNode.getCurrentSLXUserId());

			//now insert address fields  which rely upon key
			myAdrsTbl.insertStdAdrsFields(contRec, key, false, parentKey);

			// The parent lead source ID is set first; a description lookup below can then supply
			// its own ID through chkFld.
			if (parentLeadSourceTbl != null)
			{
				chkFld(contRec, F_VFLEADSOURCEID, parentLeadSourceTbl.getCacheVal("LEADSOURCEID"));
			}

			ITField srcField;

			// This is somewhat hokey.  There is no join from leadsource to contact, yet we fake out the
			// upper level code to think that there is one.  So when we are asked to insert an VF lead
			// source description, we figure out the id for our cache.
			srcField = contRec.getField(F_VFLEADSOURCEDESC);
			// An empty description is skipped, leaving any ID already set in place.
			if (srcField != null && !srcField.getValAsStr().Equals(""))
			{
				newLeadSourceDescription = srcField.getValAsStr();
				newLeadSourceID = (string)this.m_LeadSourceIDCache[newLeadSourceDescription];
				if (newLeadSourceID == null)
				{
					System.Text.StringBuilder leadSourceSQL = new System.Text.StringBuilder(100);
					leadSourceSQL.Append("SELECT leadsourceid FROM leadsource WHERE description = '");
					leadSourceSQL.Append(newLeadSourceDescription.Replace("'", "''"));
					leadSourceSQL.Append("'");
					string[][] leadSource = this.physDB.query(leadSourceSQL.ToString());
					// Only an exact single match is accepted and cached; otherwise vf_LeadSourceID
					// is not touched by the description.
					if (leadSource != null && leadSource.Length == 1)
					{
						newLeadSourceID = leadSource[0][0];
						this.m_LeadSourceIDCache.Add(newLeadSourceDescription, newLeadSourceID);
					}
				}

				if (newLeadSourceID != null)
				{
					this.chkFld(contRec, F_VFLEADSOURCEID, newLeadSourceID);
				}
			}

			srcField = contRec.getField(F_VFLEADSOURCEID);
			// The lead source row is written before the contact row itself, keyed by the contact
			// key built above.
			if ((srcField != null) && srcField.isDirty())
			{
				insertContactLeadSource(contRec, key);
			}

			// The current key and row cache are set before the physical insert, whose returned key
			// then replaces the local one.
			this.m_currentPrimaryKey = key;
			this.updateRowCache(contRec);
			key = m_physTable.insertRec(contRec, parentKey);

			return key;

		}

		/// <summary>
		/// Repeats insertRec's upper-case last name and lead source steps, but applies no account
		/// or name defaults, and writes a CONTACT_LEADSOURCE row only when this contact is not yet
		/// linked to that lead source.
		/// </summary>
		public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord contRec, TablePrimaryKey contKey, TablePrimaryKey parentKey)
		{
			ITField fld;
			if (contRec.getField("LASTNAME_UC") == null)
			{
				fld = contRec.getField(F_LASTNAME);
				if (fld != null)
				{
					contRec.addField("LASTNAME_UC", fld.getValAsStr().ToUpper(), true);
				}
			}

			if (parentLeadSourceTbl != null)
			{
				chkFld(contRec, F_VFLEADSOURCEID, parentLeadSourceTbl.getCacheVal("LEADSOURCEID"));
			}

			ITField srcField;
			String newLeadSourceID;
			String newLeadSourceDescription;

			// See comment in SLXLogTableContact.insertRec
			srcField = contRec.getField(F_VFLEADSOURCEDESC);
			if (srcField != null && !srcField.getValAsStr().Equals(""))
			{
				newLeadSourceDescription = srcField.getValAsStr();
				newLeadSourceID = (string)this.m_LeadSourceIDCache[newLeadSourceDescription];
				if (newLeadSourceID == null)
				{
					System.Text.StringBuilder leadSourceSQL = new System.Text.StringBuilder(100);
					leadSourceSQL.Append("SELECT leadsourceid FROM leadsource WHERE description = '");
					leadSourceSQL.Append(newLeadSourceDescription.Replace("'", "''"));
					leadSourceSQL.Append("'");
					string[][] leadSource = this.physDB.query(leadSourceSQL.ToString());
					if (leadSource != null && leadSource.Length == 1)
					{
						newLeadSourceID = leadSource[0][0];
						this.m_LeadSourceIDCache.Add(newLeadSourceDescription, newLeadSourceID);
					}
				}

				if (newLeadSourceID != null)
				{
					this.chkFld(contRec, F_VFLEADSOURCEID, newLeadSourceID);
				}
			}

			srcField = contRec.getField(F_VFLEADSOURCEID);
			if ((srcField != null) && srcField.isDirty())
			{
				System.Text.StringBuilder selectSql = new System.Text.StringBuilder(100);
				selectSql.Append("select CONTACTID from CONTACT_LEADSOURCE where LEADSOURCEID = ");
				this.conBase.formatFieldForSQL(selectSql, srcField, false);
				selectSql.Append(" and CONTACTID = '");
				selectSql.Append(contKey.getMatchVal());
				selectSql.Append("'");
				// An existing link is left as it is, so updating the same contact twice with one
				// lead source writes only one CONTACT_LEADSOURCE row.
				if (this.physDB.query(selectSql.ToString()).Length == 0)
				{
					this.insertContactLeadSource(contRec, contKey);
				}
				// Cleared whether or not a row was inserted.
				srcField.clearDirty();
			}

			//now deal with any address keys
			myAdrsTbl.updateStdAdrsFields(contRec, contKey, false, parentKey);

			//remove the contact fields that are dirty
			contKey = m_physTable.updateRec(contRec, contKey, parentKey);

			// Unlike insertRec, the key and row cache are set after the physical write, from the
			// key it returns.
			this.m_currentPrimaryKey = contKey;
			this.updateRowCache(contRec);


			return contKey;
		}

		/// <summary>
		/// Besides adding a new contact, we also have to add its lead source so that the mapping mentioned above continues to function.
		/// </summary>
		/// <param name="contRec"></param>
		/// <param name="contKey"></param>
		private void insertContactLeadSource(ITRecord contRec, TablePrimaryKey contKey)
		{
			// LEADDATE comes from vf_LeadDate when the record has that field, otherwise the
			// current time; the row goes straight to the child's physical table with the contact
			// key as parent.
			ITField leadDate = contRec.getField(F_VFLEADDATE);
			ITRecord contactLeadSourceRec = contactLeadSourceTbl.newRecord();

			//contactid is the 16Char key.
			chkFld(contactLeadSourceRec, F_CONTACTID, contKey.getMatchVal());
			chkFld(contactLeadSourceRec, "LEADSOURCEID", contRec.getFieldVal(F_VFLEADSOURCEID));
			if (leadDate != null)
			{
				chkFld(contactLeadSourceRec, "LEADDATE", leadDate.getVal());
				leadDate.clearDirty();
			}
			else
			{
				chkFld(contactLeadSourceRec, "LEADDATE", DateTime.Now);
			}

			contactLeadSourceTbl.getPhysTable().insertRec(contactLeadSourceRec, contKey);
		}
	}
}
