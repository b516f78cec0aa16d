/*
 * Creates ACTIVITY rows together with the USER_ACTIVITY row that goes with each one. The
 * constructor finds the logical USER_ACTIVITY table. It takes it from a descendant node when one
 * exists, or else builds a node whose keys come from the data dictionary. It also picks up any
 * ACCOUNT, CONTACT and OPPORTUNITY ancestor tables. insertRec fills the activity record with a new
 * ID, values cached on those ancestors, fixed defaults and a user ID, inserts it, and then inserts
 * the user-activity row under the key it got back. getRecordSchema adds a virtual vfCONFIRMED
 * field, and insertRec moves its value onto the user-activity row.
 */
namespace com.peltatec.inaport.db.saleslogix {
    using System;

    using log4net;

    using com.peltatec.inaport;
    using com.peltatec.inaport.db;
    using com.peltatec.inaport.db.datadict;
    using com.peltatec.inaport.db.connectors;
    using com.peltatec.inaport.profile;
    using com.peltatec.inaport.db.indexes;
    using com.peltatec.inaport.exceptions;

    /// <summary>
    /// Class <c>SLXLogTableActivity</c>
    /// </summary>
    [Serializable()]
    public class SLXLogTableActivity : DBLogTable {
        private static ILog dlog = LogManager.GetLogger("debug." + typeof(SLXLogTableActivity).FullName);

        PhysDB myPhysDB;
        SLXPhysTable m_physTable;
        SLXTableFactory myTableFac;
        /// <summary>
        /// Each parent table stays null when the node has no ancestor of that name, and insertRec
        /// checks for null before reading its cached values.
        /// </summary>
        DBLogTable parentAcntTbl;
    	DBLogTable parentContTbl;
        DBLogTable parentOpTbl;
        DBLogTable userActTbl;

        public SLXLogTableActivity(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
            : base(tblNode, physTable, conn) {
            dlog.Debug("We are here");
            myTableFac = (SLXTableFactory)conn.getTableFactory();
            myPhysDB = conn.getPhysDB();
            IPTableNode pNode;

            // This fallback user ID is used only for the USER_ACTIVITY node built below; insertRec
            // looks up the current user on its own.
            String userId = myTblNode.getDefaultUserId();
            if ((userId == null) || userId.Equals("")) {
                userId = ((ConnectorSLXBase)conBase).getDefSLXUserId();
            }

            m_physTable = (SLXPhysTable)physTable;

            IPTableNode uaTblNode = tblNode.getDescendent("USER_ACTIVITY");

            if (uaTblNode != null) {
                userActTbl = (SLXLogTableUserActivity)myTableFac.getLogicalTable(uaTblNode, conn);
            }
            else {
                // The node is built by hand: its PK comes from the USER_ACTIVITY dictionary table,
                // and its FK map pairs this table's PK expression with USER_ACTIVITY's foreign key
                // toward ACTIVITY, so an insert under an activity key links the two rows.
                uaTblNode = new IPTableNode("USER_ACTIVITY", tblNode);
                uaTblNode.setDefaultUserId(userId);
                uaTblNode.setOwnerSecCode(myTblNode.getOwnerSecCode());
                DDTable uaDDTable = conn.getDatabaseDef().getTable("USER_ACTIVITY");
                IPTableIndexes uaIdxs = new IPTableIndexes();
                uaIdxs.setPKExpr(uaDDTable.getPrimKey().getKeyExpr());
                uaIdxs.setFKMap(new IPIndexMap(tblNode.getIndexSetup().getPKExpr(), uaDDTable.getForeignKeyFor("ACTIVITY").getKeyExpr()));
                uaTblNode.setIndexSetup(uaIdxs);
                userActTbl = (SLXLogTableUserActivity)myTableFac.getLogicalTable(uaTblNode, conBase);
            }

            pNode = tblNode.getAncestor("ACCOUNT");

            if (pNode != null) {
                parentAcntTbl = (DBLogTable)pNode.getLogTable();
            }

            pNode = tblNode.getAncestor("CONTACT");

            if (pNode != null) {
                parentContTbl = (DBLogTable)pNode.getLogTable();
            }

            pNode = tblNode.getAncestor("OPPORTUNITY");

            if (pNode != null) {
                parentOpTbl = (DBLogTable)pNode.getLogTable();
            }

            dlog.Debug("We are here2");
        }

        /// <summary>
        /// Prepares the indexes of both the activity physical table and the user-activity table.
        /// </summary>
        public override void init(IUpdateCallback caller) {
            m_physTable.initIndexes(caller);
            userActTbl.init(caller);
        }

        /// <summary>
        /// Inserts Activity to table. Activity record is modified to be specific to Activity table.
        /// </summary>
        /// <param name="srcRec"></param>
        /// <param name="actRec"></param>
        /// <param name="parentKey"></param>
        /// <returns></returns>
        public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord actRec, TablePrimaryKey parentKey) {
            // A new ID is fetched on every call, even though chkFld receives it alongside any
            // value the record already holds.
            string newId = m_physTable.getNewSLXID();

            chkFld(actRec, "ACTIVITYID", newId);
            if (parentAcntTbl != null) {
                chkFld(actRec, "ACCOUNTID", parentAcntTbl.getCacheVal("ACCOUNTID"));
            }

            // The account name comes from the account ancestor if there is one, else from the
            // contact's cached ACCOUNT value, and is null when neither exists.
            string acntVal = null;

            if (parentAcntTbl != null) {
                acntVal = parentAcntTbl.getCacheVal("ACCOUNT");
            }
            else if (parentContTbl != null) {
                acntVal = parentContTbl.getCacheVal("ACCOUNT");
            }

            chkFld(actRec, "ACCOUNTNAME", acntVal);

            if (parentContTbl != null) {
                chkFld(actRec, "CONTACTID", parentContTbl.getCacheVal("CONTACTID"));
                // acntVal is reused here for the contact name as "LAST, FIRST". For example,
                // LASTNAME "Smith" and FIRSTNAME "Ann" give "Smith, Ann", a missing last name
                // gives "Ann", and a missing first name leaves "Smith".
                acntVal = parentContTbl.getCacheVal("LASTNAME");
                string fn = parentContTbl.getCacheVal("FIRSTNAME");

                if ((acntVal != null) && (fn != null)) {
                    acntVal = acntVal + ", " + fn;
                }
                else if ((acntVal == null) && (fn != null)) {
                    acntVal = fn;
                }

                chkFld(actRec, "CONTACTNAME", acntVal);
            }

            if (parentOpTbl != null) {
                chkFld(actRec, "OPPORTUNITYID", parentOpTbl.getCacheVal("OPPORTUNITYID"));
                chkFld(actRec, "OPPORTUNITYNAME", parentOpTbl.getCacheVal("DESCRIPTION"));
            }

            // One timestamp is read and used for both STARTDATE and ORIGINALDATE, so the two
            // values are identical.
            System.DateTime result = DateTime.Now;
            chkFld(actRec, "DURATION", "15");
            chkFld(actRec, "PRIORITY", "None");
            chkFld(actRec, "TIMELESS", "F");
            chkFld(actRec, "ROLLOVER", "F");
            chkFld(actRec, "ATTACHMENT", "F");
            chkFld(actRec, "STARTDATE", result);
            chkFld(actRec, "ORIGINALDATE", result);

            string uId = myTblNode.getCurrentSLXUserId();
            if ((uId == null) || uId.Equals("")) {
                uId = ((ConnectorSLXBase)conBase).getDefSLXUserId();
            }

            chkFld(actRec, "USERID", uId);

            //Create USER_ACTIVITY
            TablePrimaryKey actPK;
            // ACTIVITYID and USERID are read back from actRec after its chkFld calls, so both rows
            // carry whatever values actRec ended up holding.
            ITRecord userActRec = userActTbl.newRecord();
            chkFld(userActRec, "ACTIVITYID", actRec.getFieldVal("ACTIVITYID"));
            chkFld(userActRec, "USERID", actRec.getFieldVal("USERID"));
            // vfCONFIRMED exists only because getRecordSchema adds it. A dirty value is copied to
            // CONFIRMED and then cleared; otherwise CONFIRMED gets "F".
            ITField confirmFld = actRec.getField("vfCONFIRMED");
            if ((confirmFld != null) && (confirmFld.isDirty())) {
                chkFld(userActRec, "CONFIRMED", confirmFld.getVal());
                confirmFld.clearDirty();
            }
            else {
                chkFld(userActRec, "CONFIRMED", "F");
            }

            // The activity must be inserted first, because its returned key is needed for the
            // user-activity insert and is also this method's result.
            actPK = m_physTable.insertRec(actRec, parentKey);
            //We need to insert the physical fields of userActRec and actRec but we need to specify the PK of the activity in the PFK of the user_activity table
            userActTbl.getPhysTable().insertRec(userActRec, actPK);

            return actPK;
        }

        /// <summary>
        /// Returns <c>ITRecordSchema</c> for the table.
        /// </summary>
        /// <returns></returns>
        public override ITRecordSchema getRecordSchema() {
            // The schema is built once and cached. The virtual field takes the ID after the
            // highest physical one, so a maximum of 30 gives vfCONFIRMED the ID 31.
            if (myRecSchema == null) {
                myRecSchema = m_physTable.getRecordSchema();
                int nextFldId = myRecSchema.getMaxFieldId() + 1;
                String nextFldName = "vfCONFIRMED";
                int nextFldLen = 1;
                ITFieldSchema confirmFld = new ITFieldSchema(nextFldId, nextFldLen, nextFldId, nextFldName, nextFldName, DBEnums.DataType.INT32, 17);
                myRecSchema.addFieldSchema(confirmFld);
            }

            return myRecSchema;
        }
    }
}
