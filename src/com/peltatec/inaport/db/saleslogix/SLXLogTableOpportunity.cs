using System;
using log4net;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.saleslogix
{
	/// <summary>
	/// Logical table for OPPORTUNITY. It takes account and security defaults from a parent ACCOUNT,
	/// and writes competitor, contact and product links from virtual fields.
	/// </summary>
	public class SLXLogTableOpportunity : DBLogTable
	{
		private static ILog dlog = LogManager.GetLogger(DEBUG_PREFIX+typeof(SLXLogTableOpportunity).FullName);

		// Virtual fields for competitor, contact, and product associations
		public const string F_VFCOMPETITORID = "vf_CompetitorID"; // Virtual Field for CompetitorID
		public const string F_VFCONTACTID = "vf_ContactID"; // Virtual Field for ContactID
		public const string F_VFPRODUCTID = "vf_ProductID"; // Virtual Field for ProductID

		private SLXPhysTable m_physTable;
		private SLXTableFactory myTableFac;

		//PARENT-OF-THIS
		private DBLogTable parentAcntTbl;
		private DBLogTable parentLeadSourceTbl;
		private DBLogTable parentCompetitorTbl;
		private DBLogTable parentContactTbl;
		private DBLogTable parentProductTbl;

		//CHILDREN-OF-THIS
		private DBLogTable opporCompetTbl;
		private DBLogTable opporContactTbl;
		private DBLogTable opporProductTbl;

		/// <summary>
		/// Parent tables are optional and stay null when the node has no such ancestor. Child
		/// tables are always set, because a missing child node is built here.
		/// </summary>
		public SLXLogTableOpportunity(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
			myTableFac = (SLXTableFactory)conn.getTableFactory();
			m_physTable = (SLXPhysTable)physTable;
			IPTableNode parentTN;

			//Get Reference to Logical Parent Tables
			parentTN = tblNode.getAncestor("ACCOUNT");
			if (parentTN != null)
			{
				parentAcntTbl = (DBLogTable)parentTN.getLogTable();
			}
			parentTN = tblNode.getAncestor("LEADSOURCE");
			if (parentTN != null)
			{
				parentLeadSourceTbl = (DBLogTable)parentTN.getLogTable();
			}
			parentTN = tblNode.getAncestor("COMPETITOR");
			if (parentTN != null)
			{
				parentCompetitorTbl = (DBLogTable)parentTN.getLogTable();
			}
			parentTN = tblNode.getAncestor("CONTACT");
			if (parentTN != null)
			{
				parentContactTbl = (DBLogTable)parentTN.getLogTable();
			}
			parentTN = tblNode.getAncestor("PRODUCT");
			if (parentTN != null)
			{
				parentProductTbl = (DBLogTable)parentTN.getLogTable();
			}

			//Get Reference to Logical Child Tables

			string defaultUser = myTblNode.getDefaultUserId();
			if (defaultUser==null || defaultUser.Equals(""))
			{
				defaultUser = ((ConnectorSLXBase)conBase).getDefSLXUserId();
			}

			IPTableNode childTN = tblNode.getDescendent("OPPORTUNITY_COMPETITOR");
			if (childTN != null) 
			{
				opporCompetTbl = (SLXLogTableOpportunity_Competitor)myTableFac.getLogicalTable(childTN, conn);
			}
			else 
			{ // Need to create...      
				// A child node is created under this node when the profile does not define one, so
				// init and getRecordSchema can rely on the child table existing.
				childTN = new IPTableNode("OPPORTUNITY_COMPETITOR", tblNode);
				childTN.setOp(10);   // Local node
				childTN.setDefaultUserId(defaultUser);
				childTN.setOwnerSecCode(myTblNode.getOwnerSecCode());
			
				// Need to Set indexes...        
				DDTable childDDt = conn.getDatabaseDef().getTable("OPPORTUNITY_COMPETITOR");
				IPTableIndexes childIndexes = new IPTableIndexes();
				// The child takes its primary key from the data dictionary and maps this node's
				// primary key onto the child's foreign key to OPPORTUNITY.
				childIndexes.setPKExpr(childDDt.getPrimKey().getKeyExpr());
				childIndexes.setFKMap(new IPIndexMap(
					tblNode.getIndexSetup().getPKExpr(), 
					childDDt.getForeignKeyFor("OPPORTUNITY").getKeyExpr()));
				childTN.setIndexSetup(childIndexes);

				opporCompetTbl = (SLXLogTableOpportunity_Competitor)myTableFac.getLogicalTable(childTN, conBase);
			}

			childTN = tblNode.getDescendent("OPPORTUNITY_CONTACT");
			if (childTN != null) 
			{
				opporContactTbl = (SLXLogTableOpportunity_Contact)myTableFac.getLogicalTable(childTN, conn);
			}
			else 
			{ // Need to create...      
				childTN = new IPTableNode("OPPORTUNITY_CONTACT", tblNode);
				childTN.setOp(10);   // Local node
				childTN.setDefaultUserId(defaultUser);
				childTN.setOwnerSecCode(myTblNode.getOwnerSecCode());
			
				// Need to Set indexes...        
				DDTable childDDt = conn.getDatabaseDef().getTable("OPPORTUNITY_CONTACT");
				IPTableIndexes childIndexes = new IPTableIndexes();
				childIndexes.setPKExpr(childDDt.getPrimKey().getKeyExpr());
				childIndexes.setFKMap(new IPIndexMap(
					tblNode.getIndexSetup().getPKExpr(), 
					childDDt.getForeignKeyFor("OPPORTUNITY").getKeyExpr()));
				childTN.setIndexSetup(childIndexes);

				opporContactTbl = (SLXLogTableOpportunity_Contact)myTableFac.getLogicalTable(childTN, conBase);
			}

			childTN = tblNode.getDescendent("OPPORTUNITY_PRODUCT");
			if (childTN != null) 
			{
				opporProductTbl = (SLXLogTableOpportunity_Product)myTableFac.getLogicalTable(childTN, conn);
			}
			else 
			{ // Need to create...      
				childTN = new IPTableNode("OPPORTUNITY_PRODUCT", tblNode);
				childTN.setOp(10);   // Local node
				childTN.setDefaultUserId(defaultUser);
				childTN.setOwnerSecCode(myTblNode.getOwnerSecCode());
			
				// Need to Set indexes...        
				DDTable childDDt = conn.getDatabaseDef().getTable("OPPORTUNITY_PRODUCT");
				IPTableIndexes childIndexes = new IPTableIndexes();
				childIndexes.setPKExpr(childDDt.getPrimKey().getKeyExpr());
				childIndexes.setFKMap(new IPIndexMap(
					tblNode.getIndexSetup().getPKExpr(), 
					childDDt.getForeignKeyFor("OPPORTUNITY").getKeyExpr()));
				childTN.setIndexSetup(childIndexes);

				opporProductTbl = (SLXLogTableOpportunity_Product)myTableFac.getLogicalTable(childTN, conBase);
			}

		}

		/// <summary>
		/// The child tables are initialized after the physical indexes, and each child field must
		/// exist before getRecordSchema reads it.
		/// </summary>
		public override void init(IUpdateCallback caller)
		{
			// The physical layer must be initialized first...
			m_physTable.initIndexes(caller);
			// ...and then the down lines.
			opporCompetTbl.init(caller);
			opporContactTbl.init(caller);
			opporProductTbl.init(caller);
		}

		/// <summary>
		/// Built once and cached. The virtual fields get ids after the highest physical id; with a
		/// maximum id of 20 they become 21, 22 and 23.
		/// </summary>
		public override ITRecordSchema getRecordSchema()
		{
			if (myRecSchema == null)
			{
				myRecSchema = m_physTable.getRecordSchema();
				int nextFldId = myRecSchema.getMaxFieldId() + 1;

				// Competitor virtual field
				int fLength;
				DBEnums.DataType fType;

				string fName = F_VFCOMPETITORID;
				ITRecordSchema compTbl = opporCompetTbl.getRecordSchema();
				fLength = compTbl.getFieldSchema("COMPETITORID").getFldLength();
				fType = compTbl.getFieldSchema("COMPETITORID").getType();
				// Length and type are copied from the child key column, so a value in the virtual
				// field fits the child column.
				ITFieldSchema fSchema = new ITFieldSchema(nextFldId, fLength, nextFldId, fName, fName.ToUpper(), fType, 17);

				myRecSchema.addFieldSchema(fSchema);
				nextFldId++;

				// Contact virtual field
				fName = F_VFCONTACTID;
				ITRecordSchema contTbl = opporContactTbl.getRecordSchema();
				fLength = contTbl.getFieldSchema("CONTACTID").getFldLength();
				fType = contTbl.getFieldSchema("CONTACTID").getType();
				fSchema = new ITFieldSchema(nextFldId, fLength, nextFldId, fName, fName.ToUpper(), fType, 17);

				myRecSchema.addFieldSchema(fSchema);
				nextFldId++;

				// Product virtual field
				fName = F_VFPRODUCTID;
				ITRecordSchema prodTbl = opporProductTbl.getRecordSchema();
				fLength = prodTbl.getFieldSchema("PRODUCTID").getFldLength();
				fType = prodTbl.getFieldSchema("PRODUCTID").getType();
				fSchema = new ITFieldSchema(nextFldId, fLength, nextFldId, fName, fName.ToUpper(), fType, 17);

				myRecSchema.addFieldSchema(fSchema);
			}
			return myRecSchema;
		}

		/// <summary>
		/// Children are written before the opportunity itself. They use the opportunity id, which
		/// is generated here when it is missing or empty.
		/// </summary>
		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord opportunityRec, TablePrimaryKey parentKey)
		{
			ITField fld;
			fld = opportunityRec.getField("OPPORTUNITYID");
			string opportunityId;
			if (fld == null || fld.getValAsStr().Equals(""))
			{
				opportunityId = m_physTable.getNewSLXID();
				fld = opportunityRec.addField("OPPORTUNITYID", opportunityId, true);
			}
			else
			{
				opportunityId = fld.getValAsStr();
			}
			TablePrimaryKey tblPrimKey;
			tblPrimKey = new TablePrimaryKey(m_physTable.getTableIndexManager(), opportunityId);


			// Link To Account
			if (parentAcntTbl != null)
			{
				// Reset child data with parent info
				chkFld (opportunityRec, "ACCOUNTID", parentAcntTbl.getCacheVal("ACCOUNTID"));  // Parent
				chkFld (opportunityRec, "SECCODEID", parentAcntTbl.getCacheVal("SECCODEID"));  // Parent	
			}
			else
			{
				chkFld (opportunityRec, "SECCODEID", myTblNode.getCurrentSLXOwnerId());  // Default to Connector SLXUser ID Here...
			}

			// Link to self as Account Manager...      
			chkFld ( opportunityRec, "ACCOUNTMANAGERID", myTblNode.getCurrentSLXUserId());

			// ACCOUNTMANAGERNAME is VF...

			// Housekeeping...
			chkFld ( opportunityRec, "FIELDCOMMIT", "F");
			chkFld ( opportunityRec, "MGTCOMMIT", "F");
			chkFld ( opportunityRec, "STATUS", "Open");

			// Add Child records before the record insert so that primary key ref is available...

			// Competitor link off of parent COMPETITOR if Present...
			if (parentCompetitorTbl != null)
			{
				chkFld(opportunityRec, F_VFCOMPETITORID, parentCompetitorTbl.getCacheVal("COMPETITORID"));
			}

			// Now check...
			ITField vfCompetitorIDFld = opportunityRec.getField(F_VFCOMPETITORID);
			// A child link is written only when the virtual field was set during this record.
			// Clearing the dirty flag first keeps the value from being taken as a physical column
			// change.
			if (vfCompetitorIDFld != null && vfCompetitorIDFld.isDirty())
			{
				vfCompetitorIDFld.clearDirty();
				// The NULL_VALUE marker means no link. Unlike the contact check, an empty value is
				// not skipped here.
				if (!vfCompetitorIDFld.getValAsStr().Equals("NULL_VALUE"))
				{
					// If competitor ID not null then update it off OPPORTUNITY_COMPETITOR table...
					// First make a record and give primary values...
					ITRecord opporCompetRec = opporCompetTbl.newRecord();
					chkFld (opporCompetRec, "OPPORTUNITYID", opportunityRec.getFieldVal("OPPORTUNITYID")); // Match Opp Rec ID
					chkFld (opporCompetRec, "COMPETITORID", opportunityRec.getFieldVal(F_VFCOMPETITORID)); // Competitor to be added
					chkFld (opporCompetRec, "INCUMBENT", "F");
					opporCompetTbl.getPhysTable().insertRec(opporCompetRec, tblPrimKey);
				}
			}

			// Contact link off of parent CONTACT if Present...
			if (parentContactTbl != null)
			{
				chkFld(opportunityRec, F_VFCONTACTID, parentContactTbl.getCacheVal("CONTACTID"));
			}

			// Now check...
			ITField vfContactIDFld = opportunityRec.getField(F_VFCONTACTID);
			if (vfContactIDFld != null && vfContactIDFld.isDirty())
			{
				vfContactIDFld.clearDirty();
				string vfContactIDVal = opportunityRec.getFieldValAsStr(F_VFCONTACTID);
				// Empty and NULL_VALUE both skip the contact link.
				if (!String.IsNullOrEmpty(vfContactIDVal) && !vfContactIDVal.Equals("NULL_VALUE"))
				{
					// If ContactID not null then update it off OPPORTUNITY_CONTACT table...
					// First make a record and give primary values...
					ITRecord opporContactRec = opporContactTbl.newRecord();
					chkFld (opporContactRec, "OPPORTUNITYID", opportunityRec.getFieldVal("OPPORTUNITYID")); // Match Opp Rec ID
					chkFld (opporContactRec, "CONTACTID", opportunityRec.getFieldVal(F_VFCONTACTID)); // Contact to be added
					chkFld (opporContactRec, "ISPRIMARY", "F");
					opporContactTbl.getPhysTable().insertRec(opporContactRec, tblPrimKey);
				}
			}

			// Product link off of parent PRODUCT if Present...
			if (parentProductTbl != null)
			{
				chkFld(opportunityRec, F_VFPRODUCTID, parentProductTbl.getCacheVal("PRODUCTID"));
			}

			// Now check...
			ITField vfProductIDFld = opportunityRec.getField(F_VFPRODUCTID);
			if (vfProductIDFld != null && vfProductIDFld.isDirty())
			{
				vfProductIDFld.clearDirty();
				if (!vfProductIDFld.getValAsStr().Equals("NULL_VALUE"))
				{
					// If ProductID not null then update it off OPPORTUNITY_PRODUCT table...
					// First make a record and give primary values...
					ITRecord opporProductRec = opporProductTbl.newRecord();
					chkFld (opporProductRec, "OPPORTUNITYID", opportunityRec.getFieldVal("OPPORTUNITYID")); // Match Opp Rec ID
					chkFld (opporProductRec, "PRODUCTID", opportunityRec.getFieldVal(F_VFPRODUCTID)); // Product to be added
					opporProductTbl.getPhysTable().insertRec(opporProductRec, tblPrimKey);
				}
			}
				
			// This replaces the key built earlier with the key returned by the physical insert.
			// That key is then cached, together with the row, for child tables.
			tblPrimKey = m_physTable.insertRec(opportunityRec, parentKey);
        
			m_currentPrimaryKey = tblPrimKey;

			updateRowCache( opportunityRec );

			return tblPrimKey;
		}
		/// <summary>
		/// On update the virtual fields are only cleared, so existing competitor, contact and
		/// product links are never added or changed here.
		/// </summary>
		public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord opportunityRec, TablePrimaryKey targRecPK, TablePrimaryKey parentKey)
		{
			ITField vfCompetitorIDFld = opportunityRec.getField(F_VFCOMPETITORID);
			if (vfCompetitorIDFld != null && vfCompetitorIDFld.isDirty())
			{
				// If the competitor virtual field is dirty then flush it off
				vfCompetitorIDFld.clearDirty();
			}
			ITField vfContactIDFld = opportunityRec.getField(F_VFCONTACTID);
			if (vfContactIDFld != null && vfContactIDFld.isDirty())
			{
				// If the contact virtual field is dirty then flush it off
				vfContactIDFld.clearDirty();
			}
			ITField vfProductIDFld = opportunityRec.getField(F_VFPRODUCTID);
			if (vfProductIDFld != null && vfProductIDFld.isDirty())
			{
				// If the product virtual field is dirty then flush it off
				vfProductIDFld.clearDirty();
			}

			return base.updateRec(srcRec, opportunityRec, targRecPK, parentKey);
		}
	}
}
