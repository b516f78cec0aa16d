/*
 * Writes communication records, mostly parsed emails, into a CRM target and links them to related
 * records and stored files. The constructor finds the company, person, lead, opportunity and
 * account log tables among the profile node's ancestors. It also gets logical COMM_LINK and
 * LIBRARY tables, building a node for either when the profile has none; init runs after it.
 * getRecordSchema extends the physical schema once with virtual fields that carry a MIME message,
 * addresses, attachment paths and ids. insertRec copies those fields into real Comm_ columns,
 * inserts the COMMUNICATION row, adds COMM_LINK rows for the parent context and for users or
 * persons matched by address, then stores attachments as LIBRARY rows plus file copies; updateRec
 * updates the row and stores listed files only.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using com.peltatec.utils;
using log4net;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.accpacWS;

namespace com.peltatec.inaport.db.accpac
{
    /// <summary>
    /// Provides the capability to store data in a pure COMMUNICATION table.
    /// </summary>
    public class AccPacLogTableCommunication : AccPacLogTable
    {
        //COMMUNICATION field names

        /// <summary>
        /// The unique ID of the Communication record.
        /// AP Type: int
        /// </summary>
        public const System.String F_COMM_COMMUNICATIONID = "Comm_CommunicationId";

        /// <summary>
        /// The user who created the record.
        /// AP Type: int
        /// </summary>
        public const System.String F_COMM_CREATEDBY = "Comm_CreatedBy";

        /// <summary>
        /// The date and time when the record was created.
        /// AP Type: datetime
        /// </summary>
        public const System.String F_COMM_CREATEDDATE = "Comm_CreatedDate";

        /// <summary>
        /// The user who updated the record.
        /// AP Type: int
        /// </summary>
        public const System.String F_COMM_UPDATEDBY = "Comm_UpdatedBy";

        /// <summary>
        /// The date and time when the record was updated.
        /// AP Type: datetime
        /// </summary>
        public const System.String F_COMM_UPDATEDDATE = "Comm_UpdatedDate";

        /// <summary>
        /// The ID of the Opportunity associated with this communication record.
        /// AP Type: int
        /// </summary>
        public const System.String F_COMM_OPPID = "Comm_OpportunityId";

        /// <summary>
        /// The body of the email message without any attachments or header information.
        /// AP Type: string
        /// </summary>
        public const System.String F_COMM_EMAIL = "Comm_Email";

        /// <summary>
        /// The sender address of the email.
        /// AP Type: string
        /// </summary>
        public const System.String F_COMM_FROM = "Comm_From";

        /// <summary>
        /// The recipient address of the email. This may contain just one email address, or a comma/semicolon delimited list of email addresses.
        /// AP Type: string
        /// </summary>
        public const System.String F_COMM_TO = "Comm_TO";

        /// <summary>
        /// The CC recipient address of the email. This may contain just one email address, or a comma/semicolon delimited list of email addresses.
        /// AP Type: string
        /// </summary>
        public const System.String F_COMM_CC = "Comm_CC";

        /// <summary>
        /// The BCC recipient address of the email. This may contain just one email address, or a comma/semicolon delimited list of email addresses.
        /// AP Type: string
        /// </summary>
        public const System.String F_COMM_BCC = "Comm_BCC";

        /// <summary>
        /// The date on which associated communication activity occurred or is scheduled to occur.
        /// AP Type: datetime
        /// </summary>
        public const System.String F_COMM_COMMDATETIME = "Comm_DateTime";

        /// <summary>
        /// The type of communication.
        /// AP Type: string
        /// </summary>
        public const System.String F_COMM_COMMTYPE = "Comm_Type";

        /// <summary>
        /// The action taken for communication.
        /// AP Type: string
        /// </summary>
        public const System.String F_COMM_COMMACTION = "Comm_Action";

        /// <summary>
        /// The status of the activity on the Communication record.
        /// AP Type: string
        /// </summary>
        public const System.String F_COMM_COMMSTATUS = "Comm_Status";

        /// <summary>
        /// AP Type: string
        /// </summary>
        public const System.String F_COMM_COMMPRIORITY = "Comm_Priority";

        /// <summary>
        /// Boolean value that indicates whether the email message is plain text or HTML formatted.
        /// AP Type: int
        /// </summary>
        public const System.String F_COMM_ISHTML = "Comm_IsHTML";

        /// <summary>
        /// Boolean value that indicates whether or not this email has any attachments.
        /// AP Type: int
        /// </summary>
        public const System.String F_COMM_HASATTACHMENTS = "Comm_HasAttachments";

        /// <summary>
        /// Virtual fields that getRecordSchema appends to the record schema. insertRec reads each
        /// one, copies its content into real Comm_ columns or related tables, and clears its dirty
        /// flag. The single-link MIME field carries a message like the plain one but turns off
        /// linking by address.
        /// </summary>
        public const System.String F_COMM_VF_MIME = "vfComm_MimeEmail";
        public const System.String F_COMM_VF_MIMESINGLE = "vfComm_MimeEmail_SingleLink";
        public const System.String F_COMM_VF_TO = "vfComm_To";
        public const System.String F_COMM_VF_FROM = "vfComm_From";
        public const System.String F_COMM_VF_CC = "vfComm_CC";
        public const System.String F_COMM_VF_BCC = "vfComm_BCC";
        public const System.String F_COMM_VF_ATTACH = "vfComm_Attachments";
        public const System.String F_COMM_VF_USERID = "vfComm_userid";

        /// <summary>
        /// getRecordSchema adds companyid, personid and userid only for a web-service connector.
        /// insertRec also reads accountid and leadid when an incoming record has them. On a
        /// web-service connector it writes the account, company, person and user ids back as
        /// integers instead of inserting COMM_LINK rows for the context.
        /// </summary>
        public const System.String F_COMM_WS_COMPID = "companyid";
        public const System.String F_COMM_WS_PERSID = "personid";
        public const System.String F_COMM_WS_LEADID = "leadid";
        public const System.String F_COMM_WS_USERID = "userid";
        public const System.String F_COMM_WS_ACCID = "accountid";

        //COMM_LINK field names

        public const System.String F_CMLI_COMMUNICATIONID = "CmLi_Comm_CommunicationId";
        public const System.String F_CMLI_PERSONID = "CmLi_Comm_PersonId";

        public const System.String F_CMLI_ACCOUNTID = "CmLi_Comm_AccountId";

        public const System.String F_CMLI_LEADID = "CmLi_Comm_LeadId";
        public const System.String F_CMLI_COMPANYID = "CmLi_Comm_CompanyId";
        public const System.String F_CMLI_CREATEDBY = "CmLi_CreatedBy";
        public const System.String F_CMLI_CREATEDDATE = "CmLi_CreatedDate";
        public const System.String F_CMLI_UPDATEDBY = "CmLi_UpdatedBy";
        public const System.String F_CMLI_UPDATEDDATE = "CmLi_UpdatedDate";
        public const System.String F_CMLI_COMM_USERID = "CmLi_Comm_UserId";

        /// <summary>
        /// True when the connector is a ConnectorAccPacWS. Ids then travel in the web-service
        /// fields, no context COMM_LINK row is inserted, and user and email lookups use the
        /// web-service query form.
        /// </summary>
        bool m_conIsWS;
        SageCRMPhysDB_Base m_physDB;

        /// <summary>
        /// Log tables of the matching ancestor nodes, or null when the profile has no ancestor of
        /// that name. insertRec and updateRec read ids and names from their caches.
        /// </summary>
        DBLogTable m_parentComp;
        DBLogTable m_parentPers;
        DBLogTable m_parentLead;
        DBLogTable m_parentOpp;
        DBLogTable m_parentAcc;

        /// <summary>
        /// Logical tables for COMM_LINK and LIBRARY. The constructor assigns both in either branch,
        /// so init and the insert helpers use them without null checks.
        /// </summary>
        private ITableLogical myCommLinkTbl = null;
        private ITableLogical m_libTbl;

        private TableFactory myTableFac;
        /// <summary>
        /// Never changed in this class, so a COMM_LINK or LIBRARY node built by the constructor
        /// always gets truncation turned off.
        /// </summary>
        private bool truncFields = false;

        /// <summary>
        /// CRM 7.1 gives some issues when retrieving field values by recordid, since the fieldname is apparently not rewritten
        /// when users change employee numbers. Use slower queries for 7.1, and probably also 7.2 and 7.3.
        /// </summary>
        private bool m_isCRM71SQL_plus;

        /// <summary>
        /// Rows of email address and user id. They are loaded by the first insert that collects
        /// addresses and then reused for the life of this object, so users added later are not seen
        /// by it.
        /// </summary>
        private String[][] m_cacheUserEmails = null;

        private static readonly ILog dlog = LogManager.GetLogger("debug." + typeof(AccPacLogTableCommunication).FullName);

        /// <summary>
        /// Writes nothing to the database. It records the connector kind and casts the physical
        /// database to SageCRMPhysDB_Base; another type throws InvalidCastException. It then
        /// collects the parent log tables and prepares the COMM_LINK and LIBRARY tables.
        /// </summary>
        public AccPacLogTableCommunication(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
        {
            this.m_conIsWS = conBase is ConnectorAccPacWS;
            this.m_physDB = (SageCRMPhysDB_Base)conn.getPhysDB();
            this.myTableFac = conn.getTableFactory();
            this.physTable = physTable;
            // True only for the 7.1 and 7.2 SQL connector classes or their subclasses. It selects
            // the EmailLink query when matching addresses to persons.
            this.m_isCRM71SQL_plus = (conBase is ConnectorSCRM_71_SQL || conn is ConnectorSCRM_72_SQL);

            IPTableNode node;
            // Company, person and lead casts need the ancestor's log table to be of that exact
            // family, or construction throws InvalidCastException. Opportunity and account are
            // cast only to AccPacLogTable.
            if ((node = tblNode.getAncestor("COMPANY")) != null)
            {
                this.m_parentComp = (AccPacLogTableCompany)node.getLogTable();
            }
            if ((node = tblNode.getAncestor("PERSON")) != null)
            {
                this.m_parentPers = (AccPacLogTablePerson)node.getLogTable();
            }
            if ((node = tblNode.getAncestor("LEAD")) != null)
            {
                this.m_parentLead = (AccPacLogTableLead)node.getLogTable();
            }
            if ((node = tblNode.getAncestor("OPPORTUNITY")) != null)
            {
                this.m_parentOpp = (AccPacLogTable)node.getLogTable();
            }
            if ((node = tblNode.getAncestor("ACCOUNT")) != null)
            {
                this.m_parentAcc = (AccPacLogTable)node.getLogTable();
            }

            //COMM_LINK       
            IPTableNode tblCommLnkNode = tblNode.getAncestor("COMM_LINK");
            if (tblCommLnkNode != null)
            {
                myCommLinkTbl = myTableFac.getLogicalTable(tblCommLnkNode, conn);
            }
            else
            {
                tblCommLnkNode = new IPTableNode("COMM_LINK", tblNode);
                // A user id of -1 means none is configured, so the connector's default user
                // applies. This cast needs conBase to be a ConnectorAccPacSQL. The LIBRARY branch,
                // insertRec and updateRec repeat the same fallback.
                String user = Convert.ToString(myTblNode.getACCPACUserId());
                if (user.Equals("-1"))
                {
                    int i = ((ConnectorAccPacSQL)conBase).getDefAccPacUser();
                    user = i + "";
                }
                tblCommLnkNode.setDefaultUserId(user);
                tblCommLnkNode.setOp(10);

                // Keys come from the data dictionary: the link table's primary key expression, and
                // a foreign key map only when COMM_LINK defines a non-empty foreign key to
                // COMMUNICATION. An empty expression leaves the map null.
                DDTable dd = conn.getDatabaseDef().getTable("COMM_LINK");

                IPTableIndexes indices = new IPTableIndexes();
                indices.setPKExpr(dd.getPrimKey().getKeyExpr());
                // The child key expression refers to the link's communication id column.
                indices.setChildKeyExpr("#" + F_CMLI_COMMUNICATIONID);
                String masterFKexpr;
                masterFKexpr = dd.getForeignKeyFor("COMMUNICATION").getKeyExpr();
                if (masterFKexpr.Equals(""))
                {
                    indices.setFKMap(null);
                }
                else
                {
                    indices.setFKMap(new IPIndexMap(dd.getPrimKey().getKeyExpr(), masterFKexpr, ""));
                }
                tblCommLnkNode.setIndexSetup(indices);
                // The built node takes its target-difference check and truncation setting from
                // this node and this class.
                tblCommLnkNode.setCheckTargetDifferent(tblNode.getCheckTargetDifferent());
                tblCommLnkNode.setTruncateFlds(truncFields);

                myCommLinkTbl = myTableFac.getLogicalTable(tblCommLnkNode, this.conBase);
            }

            //LIBRARY  
            IPTableNode tblLibNode = tblNode.getDescendent("LIBRARY");
            if (tblLibNode != null)
            {
                m_libTbl = myTableFac.getLogicalTable(tblLibNode, conn);
            }
            else
            {
                tblLibNode = new IPTableNode("LIBRARY", tblNode);
                tblLibNode.setOp(10);
                String user = System.Convert.ToString(myTblNode.getACCPACUserId());
                if (user.Equals("-1"))
                {
                    int i = ((ConnectorAccPacSQL)conBase).getDefAccPacUser();
                    user = i + "";
                }
                tblLibNode.setDefaultUserId(user);

                DDTable dd = conn.getDatabaseDef().getTable("LIBRARY");

                IPTableIndexes indices = new IPTableIndexes();
                indices.setPKExpr(dd.getPrimKey().getKeyExpr());
                String masterFKexpr;
                masterFKexpr = dd.getForeignKeyFor("COMMUNICATION").getKeyExpr();
                if (masterFKexpr.Equals(""))
                {
                    indices.setFKMap(null);
                }
                else
                {
                    indices.setFKMap(new IPIndexMap(dd.getPrimKey().getKeyExpr(), masterFKexpr, ""));
                }
                tblLibNode.setIndexSetup(indices);
                tblLibNode.setCheckTargetDifferent(tblNode.getCheckTargetDifferent());
                tblLibNode.setTruncateFlds(truncFields);

                m_libTbl = myTableFac.getLogicalTable(tblLibNode, this.conBase);
            }
        }

        /// <summary>  Initializes required objects after the DB connection is established.</summary>
        public override void init(IUpdateCallback caller)
        {
            // Physical indexes come first, then COMM_LINK, then LIBRARY. Both helper tables exist
            // by now because the constructor assigns them in every branch.
            physTable.initIndexes(caller);
            myCommLinkTbl.init(caller);
            m_libTbl.init(caller);
        }

        /// <summary>
        /// Built once and cached in myRecSchema, so later calls return the same object. Each
        /// virtual field takes the current maximum field id plus one. With a physical maximum of
        /// 20, the MIME field gets 21, the single-link field 22 and vfComm_To 23, continuing in the
        /// order below. Most fields are also added to the COMMUNICATION data-dictionary table when
        /// it lacks them.
        /// </summary>
        public override ITRecordSchema getRecordSchema()
        {
            if (this.myRecSchema == null)
            {
                this.myRecSchema = this.physTable.getRecordSchema();
                int i;

                i = this.myRecSchema.getMaxFieldId() + 1;
                ITFieldSchema f = new ITFieldSchema(i, 64000, i, F_COMM_VF_MIME, F_COMM_VF_MIME, DBEnums.DataType.LONGVARCHAR, 1);
                this.myRecSchema.addFieldSchema(f);

                i = this.myRecSchema.getMaxFieldId() + 1;
                f = new ITFieldSchema(i, 64000, i, F_COMM_VF_MIMESINGLE, F_COMM_VF_MIMESINGLE, DBEnums.DataType.LONGVARCHAR, 1);
                this.myRecSchema.addFieldSchema(f);

                // Only the plain MIME field is looked up in the data dictionary. The single-link
                // field exists in the record schema alone.
                DDTable tbl = this.conBase.getDatabaseDef().getTable("COMMUNICATION");
                DDField dd = tbl.getField(AccPacLogTableCommunication.F_COMM_VF_MIME);

                if (dd == null)
                {
                    dd = new DDField(AccPacLogTableCommunication.F_COMM_VF_MIME, AccPacLogTableCommunication.F_COMM_VF_MIME,
                            "", DBEnums.DataType.LONGVARCHAR, 64000);
                    tbl.addField(dd);
                }

                i = this.myRecSchema.getMaxFieldId() + 1;
                f = new ITFieldSchema(i, 64000, i, F_COMM_VF_TO, F_COMM_VF_TO, DBEnums.DataType.LONGVARCHAR, 1);
                this.myRecSchema.addFieldSchema(f);

                tbl = this.conBase.getDatabaseDef().getTable("COMMUNICATION");
                dd = tbl.getField(AccPacLogTableCommunication.F_COMM_VF_TO);

                if (dd == null)
                {
                    dd = new DDField(AccPacLogTableCommunication.F_COMM_VF_TO, AccPacLogTableCommunication.F_COMM_VF_TO,
                            "", DBEnums.DataType.LONGVARCHAR, 64000);
                    tbl.addField(dd);
                }

                i = this.myRecSchema.getMaxFieldId() + 1;
                f = new ITFieldSchema(i, 64000, i, F_COMM_VF_FROM, F_COMM_VF_FROM, DBEnums.DataType.LONGVARCHAR, 1);
                this.myRecSchema.addFieldSchema(f);

                tbl = this.conBase.getDatabaseDef().getTable("COMMUNICATION");
                dd = tbl.getField(AccPacLogTableCommunication.F_COMM_VF_FROM);

                if (dd == null)
                {
                    dd = new DDField(AccPacLogTableCommunication.F_COMM_VF_FROM, AccPacLogTableCommunication.F_COMM_VF_FROM,
                            "", DBEnums.DataType.LONGVARCHAR, 64000);
                    tbl.addField(dd);
                }

                i = this.myRecSchema.getMaxFieldId() + 1;
                f = new ITFieldSchema(i, 64000, i, F_COMM_VF_CC, F_COMM_VF_CC, DBEnums.DataType.LONGVARCHAR, 1);
                this.myRecSchema.addFieldSchema(f);

                tbl = this.conBase.getDatabaseDef().getTable("COMMUNICATION");
                dd = tbl.getField(AccPacLogTableCommunication.F_COMM_VF_CC);

                if (dd == null)
                {
                    dd = new DDField(AccPacLogTableCommunication.F_COMM_VF_CC, AccPacLogTableCommunication.F_COMM_VF_CC,
                           "", DBEnums.DataType.LONGVARCHAR, 64000);
                    tbl.addField(dd);
                }

                i = this.myRecSchema.getMaxFieldId() + 1;
                f = new ITFieldSchema(i, 64000, i, F_COMM_VF_BCC, F_COMM_VF_BCC, DBEnums.DataType.LONGVARCHAR, 1);
                this.myRecSchema.addFieldSchema(f);

                tbl = this.conBase.getDatabaseDef().getTable("COMMUNICATION");
                dd = tbl.getField(AccPacLogTableCommunication.F_COMM_VF_BCC);

                if (dd == null)
                {
                    dd = new DDField(AccPacLogTableCommunication.F_COMM_VF_BCC, AccPacLogTableCommunication.F_COMM_VF_BCC,
                           "", DBEnums.DataType.LONGVARCHAR, 64000);
                    tbl.addField(dd);
                }

                i = this.myRecSchema.getMaxFieldId() + 1;
                f = new ITFieldSchema(i, 64000, i, F_COMM_VF_ATTACH, F_COMM_VF_ATTACH, DBEnums.DataType.LONGVARCHAR, 1);
                this.myRecSchema.addFieldSchema(f);

                tbl = this.conBase.getDatabaseDef().getTable("COMMUNICATION");
                dd = tbl.getField(AccPacLogTableCommunication.F_COMM_VF_ATTACH);

                if (dd == null)
                {
                    dd = new DDField(AccPacLogTableCommunication.F_COMM_VF_ATTACH, AccPacLogTableCommunication.F_COMM_VF_ATTACH,
                           "", DBEnums.DataType.LONGVARCHAR, 64000);
                    tbl.addField(dd);
                }

                // The connector kind picks the id fields: SQL connectors get vfComm_userid, and
                // web-service connectors get companyid, personid and userid.
                if (!m_conIsWS)
                {
                    i = this.myRecSchema.getMaxFieldId() + 1;
                    f = new ITFieldSchema(i, 64006, i, F_COMM_VF_USERID, F_COMM_VF_USERID, DBEnums.DataType.INT32, 1);
                    this.myRecSchema.addFieldSchema(f);

                    tbl = this.conBase.getDatabaseDef().getTable("COMMUNICATION");
                    dd = tbl.getField(AccPacLogTableCommunication.F_COMM_VF_USERID);

                    if (dd == null)
                    {
                        dd = new DDField(AccPacLogTableCommunication.F_COMM_VF_USERID, AccPacLogTableCommunication.F_COMM_VF_USERID,
                                "", DBEnums.DataType.INT32, 8);
                        tbl.addField(dd);
                    }
                }

                if (m_conIsWS)
                {
                    i = this.myRecSchema.getMaxFieldId() + 1;
                    f = new ITFieldSchema(i, 64002, i, F_COMM_WS_COMPID, F_COMM_WS_COMPID, DBEnums.DataType.INT32, 1);
                    this.myRecSchema.addFieldSchema(f);

                    tbl = this.conBase.getDatabaseDef().getTable("COMMUNICATION");
                    dd = tbl.getField(AccPacLogTableCommunication.F_COMM_WS_COMPID);

                    if (dd == null)
                    {
                        dd = new DDField(AccPacLogTableCommunication.F_COMM_WS_COMPID, AccPacLogTableCommunication.F_COMM_WS_COMPID,
                                "", DBEnums.DataType.INT32, 8);
                        tbl.addField(dd);
                    }

                    i = this.myRecSchema.getMaxFieldId() + 1;
                    f = new ITFieldSchema(i, 64004, i, F_COMM_WS_PERSID, F_COMM_WS_PERSID, DBEnums.DataType.INT32, 1);
                    this.myRecSchema.addFieldSchema(f);

                    tbl = this.conBase.getDatabaseDef().getTable("COMMUNICATION");
                    dd = tbl.getField(AccPacLogTableCommunication.F_COMM_WS_PERSID);

                    if (dd == null)
                    {
                        dd = new DDField(AccPacLogTableCommunication.F_COMM_WS_PERSID, AccPacLogTableCommunication.F_COMM_WS_PERSID,
                                "", DBEnums.DataType.INT32, 8);
                        tbl.addField(dd);
                    }

                    i = this.myRecSchema.getMaxFieldId() + 1;
                    f = new ITFieldSchema(i, 64006, i, F_COMM_WS_USERID, F_COMM_WS_USERID, DBEnums.DataType.INT32, 1);
                    this.myRecSchema.addFieldSchema(f);

                    tbl = this.conBase.getDatabaseDef().getTable("COMMUNICATION");
                    dd = tbl.getField(AccPacLogTableCommunication.F_COMM_WS_USERID);

                    if (dd == null)
                    {
                        dd = new DDField(AccPacLogTableCommunication.F_COMM_WS_USERID, AccPacLogTableCommunication.F_COMM_WS_USERID,
                                "", DBEnums.DataType.INT32, 8);
                        tbl.addField(dd);
                    }
                }
            }

            return this.myRecSchema;
        }

        /// <summary>
        /// Inserts a new record in the COMMUNICATION table. <para></para>
        /// Also inserts into comm_link and library (table and file)
        /// </summary>
        /// <param name="srcRec">This record is copied so it is not modified</param>
        /// <param name="commRec">This is the actual communication record</param>
        /// <param name="parentKey">The primary key of the parent table in the target database<para></para>
        /// The parent key is known so this call to insertRec can be optimized</param>
        /// <returns>The primary key of the record inserted in the target database.</returns>
        /// <exception cref="TransactionException"> A transaction exception will be thrown if the target database is unavailable, 
        /// or if a uniqueness condition is violated</exception>
        public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord commRec, TablePrimaryKey parentKey)
        {
            // Resolves the acting user: the node's configured id, or the connector default when
            // that is -1. This user becomes the default CreatedBy and UpdatedBy, the owner of
            // address-matched links and the user on library rows.
            String user = System.Convert.ToString(myTblNode.getACCPACUserId());
            if (user.Equals("-1"))
            {
                int i = ((ConnectorAccPacSQL)conBase).getDefAccPacUser();
                user = i + "";
            }

            // Created and updated fields are added only where the record lacks them, so values
            // from the source are kept.
            commRec = this.addInsertFields(commRec, user);

            String s;
            String comp;
            String pers;
            String lead;
            String opp;
            String acc;
            //get the values 
            //primary record will be available in the parent

            ArrayList addressles = new ArrayList();
            ITField f;

            bool singleLink = false;

            // A single-link MIME field takes priority over the plain one. With it, no header
            // addresses are collected and address matching after the insert is skipped, leaving
            // only the context link.
            f = commRec.getField(AccPacLogTableCommunication.F_COMM_VF_MIMESINGLE);
            if (f != null) { singleLink = true; }
            else { f = commRec.getField(F_COMM_VF_MIME); }

            MimeEmail me = null;
            if (f != null)
            {
                // Comm_Email receives the cleaned message body. The HTML and attachment flags are
                // set to Y only when true and otherwise left as they are.
                me = new MimeEmail(f.getValAsStr(), false);
                s = me.getMsgBodyClean();
                this.setFld(commRec, F_COMM_EMAIL, s);

                if (me.msgBodyIsHtml())
                {
                    this.setFld(commRec, F_COMM_ISHTML, "Y");
                }
                if (me.hasAttachments())
                {
                    this.setFld(commRec, F_COMM_HASATTACHMENTS, "Y");
                }

                // Each header is copied only when it is neither null nor empty, so a missing
                // header never blanks a value already in the record.
                s = me.getFrom();
                if (s != null)
                {
                    if (!s.Equals(""))
                    {
                        this.setFld(commRec, F_COMM_FROM, s);
                        if (!singleLink)
                        {
                            MimeEmail.getEmails(s, addressles);
                        }
                    }
                }

                s = me.getTo();
                if (s != null)
                {
                    if (!s.Equals(""))
                    {
                        this.setFld(commRec, F_COMM_TO, s);
                        if (!singleLink)
                        {
                            MimeEmail.getEmails(s, addressles);
                        }
                    }
                }

                s = me.getCC();
                if (s != null)
                {
                    if (!s.Equals(""))
                    {
                        this.setFld(commRec, F_COMM_CC, s);
                        if (!singleLink)
                        {
                            MimeEmail.getEmails(s, addressles);
                        }
                    }
                }

                s = me.getBCC();
                if (s != null)
                {
                    if (!s.Equals(""))
                    {
                        this.setFld(commRec, F_COMM_BCC, s);
                        if (!singleLink)
                        {
                            MimeEmail.getEmails(s, addressles);
                        }
                    }
                }

                // The message date and the fixed values Email, EmailOut, Complete and Normal go
                // through chkFld, not through setFld like the header fields above.
                DateTime date = me.getDate();
                chkFld(commRec, F_COMM_COMMDATETIME, date);
                chkFld(commRec, F_COMM_COMMTYPE, "Email");
                chkFld(commRec, F_COMM_COMMACTION, "EmailOut");
                chkFld(commRec, F_COMM_COMMSTATUS, "Complete");
                chkFld(commRec, F_COMM_COMMPRIORITY, "Normal");

                // The raw MIME field's dirty flag is cleared once its content has been spread into
                // the real columns.
                f.clearDirty();
            }

            // The vf address fields run after the MIME block, so a non-empty one is set after the
            // matching header value. Their addresses are collected even in single-link mode,
            // although matching does not run then.
            f = commRec.getField(F_COMM_VF_TO);
            if (f != null)
            {
                s = f.getValAsStr();
                if (s != null)
                {
                    if (!s.Equals(""))
                    {
                        this.setFld(commRec, F_COMM_TO, s);
                        MimeEmail.getEmails(s, addressles);
                    }
                }
                // The dirty flag is cleared even when the value is empty.
                f.clearDirty();
            }

            f = commRec.getField(F_COMM_VF_FROM);
            if (f != null)
            {
                s = f.getValAsStr();
                if (s != null)
                {
                    if (!s.Equals(""))
                    {
                        this.setFld(commRec, F_COMM_FROM, s);
                        MimeEmail.getEmails(s, addressles);
                    }
                }
                f.clearDirty();
            }

            f = commRec.getField(F_COMM_VF_CC);
            if (f != null)
            {
                s = f.getValAsStr();
                if (s != null)
                {
                    if (!s.Equals(""))
                    {
                        this.setFld(commRec, F_COMM_CC, s);
                        MimeEmail.getEmails(s, addressles);
                    }
                }
                f.clearDirty();
            }

            f = commRec.getField(F_COMM_VF_BCC);
            if (f != null)
            {
                s = f.getValAsStr();
                if (s != null)
                {
                    if (!s.Equals(""))
                    {
                        this.setFld(commRec, F_COMM_BCC, s);
                        MimeEmail.getEmails(s, addressles);
                    }
                }
                f.clearDirty();
            }

            ArrayList commFileList = null;
            // The dirty flag is cleared first, in every case. The value "NULL_VALUE" counts as
            // empty; any other non-empty string is split into a list of file paths and sets
            // Comm_HasAttachments.
            f = commRec.getField(F_COMM_VF_ATTACH);
            if (f != null)
            {
                f.clearDirty();

                String fileString = f.getValAsStr();
                if (!String.IsNullOrEmpty(fileString) && !fileString.Equals("NULL_VALUE"))
                {
                    commFileList = Utils.splitFiles(fileString);
                    chkFld(commRec, F_COMM_HASATTACHMENTS, "Y");
                }
            }

            // For each context id, an explicit field in the record takes priority. Otherwise the
            // id comes from the parent table's cache, or stays null when there is no such parent.
            // Only the company id uses getCacheValNoQuery.
            ITField fAcc = commRec.getField(F_COMM_WS_ACCID);
            if (fAcc != null)
            {
                acc = fAcc.getValAsStr();
            }
            else
            {
                acc = (m_parentAcc == null) ? null : m_parentAcc.getCacheVal(AccPacLogTableAccount.F_ACC_ACCOUNTID);
            }

            ITField fComp = commRec.getField(F_COMM_WS_COMPID);
            if (fComp != null)
            {
                comp = fComp.getValAsStr();
            }
            else
            {
                comp = (m_parentComp == null) ? null : m_parentComp.getCacheValNoQuery(AccPacLogTableCompany.F_COMP_COMPANYID);
            }
            // Seeded with the context ids, which may be null, so address matching below does not
            // link the same company or person twice.
            ArrayList compList = new ArrayList(); compList.Add(comp);

            ITField fPers = commRec.getField(F_COMM_WS_PERSID);
            if (fPers != null)
            {
                pers = fPers.getValAsStr();
            }
            else
            {
                pers = (m_parentPers == null) ? null : m_parentPers.getCacheVal(AccPacLogTablePerson.F_PERS_PERSONID);
            }
            ArrayList persList = new ArrayList(); persList.Add(pers);

            ITField fLead = commRec.getField(F_COMM_WS_LEADID);
            if (fLead != null)
            {
                lead = fLead.getValAsStr();
            }
            else
            {
                lead = (m_parentLead == null) ? null : m_parentLead.getCacheVal("Lead_LeadId");
            }
            ArrayList leadList = new ArrayList(); leadList.Add(lead);

            ITField fOpp = commRec.getField(F_COMM_OPPID);
            if (fOpp != null)
            {
                opp = fOpp.getValAsStr();
            }
            else
            {
                opp = (m_parentOpp == null) ? null : m_parentOpp.getCacheVal("oppo_opportunityid");
            }

            // The link user is the incoming userid field on web service or vfComm_userid on SQL,
            // falling back to the acting user.
            String userId;
            if (m_conIsWS)
            {
                ITField field = commRec.getField(F_COMM_WS_USERID);
                if (field != null)
                {
                    userId = field.getValAsStr();
                    field.clearDirty();
                }
                else
                {
                    userId = user;
                }
            }
            else
            {
                ITField field = commRec.getField(F_COMM_VF_USERID);
                if (field != null)
                {
                    userId = field.getValAsStr();
                    field.clearDirty();
                }
                else
                {
                    userId = user;
                }
            }

            // Web-service connectors store the ids on the communication itself. Convert.ToInt32
            // throws FormatException for a non-numeric id, and null or "NULL_VALUE" is skipped.
            // The user field is marked dirty explicitly.
            if (m_conIsWS)
            {
                if (acc != null && !acc.Equals("NULL_VALUE"))
                {
                    this.chkFld(commRec, F_COMM_WS_ACCID, Convert.ToInt32(acc));
                }
                if (comp != null && !comp.Equals("NULL_VALUE"))
                {
                    this.chkFld(commRec, F_COMM_WS_COMPID, Convert.ToInt32(comp));
                }
                if (pers != null && !pers.Equals("NULL_VALUE"))
                {
                    this.chkFld(commRec, F_COMM_WS_PERSID, Convert.ToInt32(pers));
                }
                if (userId != null && !userId.Equals("NULL_VALUE"))
                {
                    this.chkFld(commRec, F_COMM_WS_USERID, Convert.ToInt32(userId)).setDirty(true);
                }
            }

            // The key's match value is the communication id used by every link row, library row
            // and file copy that follows, so those steps must come after this insert.
            TablePrimaryKey commKey = physTable.insertRec(commRec, parentKey);
            this.m_currentPrimaryKey = commKey;
            String matchVal = commKey.getMatchVal();

            // On SQL connectors, one link row covers the whole context, with the resolved user as
            // both owner and linked user.
            if (!m_conIsWS)
            {
                insertCommLinkRec(commKey, commRec, matchVal, userId, userId, comp, pers, lead, acc);
            }

            //if email from address corresponds to a user in CRM, also link to user.
            if (!singleLink && addressles.Count > 0)
            {
                // Loaded once. The SQL query leaves out users whose user_deleted is set; the
                // web-service query passes an empty filter.
                if (m_cacheUserEmails == null)
                {
                    if (m_conIsWS)
                    {
                        m_cacheUserEmails = ((AccPacPhysDB_WS)m_physDB).query(new String[] { "User_EmailAddress", "User_UserId" },
                            "Users", "");
                    }
                    else
                    {
                        m_cacheUserEmails = m_physDB.query("SELECT User_EmailAddress, User_UserId FROM Users " +
                            "WHERE user_deleted is null");
                    }
                }

                System.Collections.IEnumerator it = addressles.GetEnumerator();
                bool found;

                String mailAddress;
                while (it.MoveNext())
                {
                    mailAddress = (String)it.Current;
                    found = false;

                    // The comparison is exact and case-sensitive. Every cached user with the
                    // address gets a link, owned by the acting user, whose user column holds the
                    // matched id.
                    for (int i = 0; i < m_cacheUserEmails.Length; i++)
                    {
                        if (mailAddress.Equals(m_cacheUserEmails[i][0]))
                        {
                            found = true;
                            insertCommLinkRec(commKey, commRec, matchVal, user, m_cacheUserEmails[i][1], null, null, null, null);
                        }
                    }

                    //no employee w/ given email address
                    if (!found)
                    {
                        String[][] t;
                        // Single quotes are doubled because the address is joined into SQL
                        // literals, so an address with one quote reaches the query with two.
                        String sqlAddress = (mailAddress == null) ? null : mailAddress.Replace("'", "''");

                        // For the 7.1 and 7.2 connectors, only the first person id returned is
                        // used, and only a person link is made.
                        if (m_isCRM71SQL_plus) //query for SCRM 7.1 and later
                        {
                            t = m_physDB.query("SELECT Elink_recordid FROM EmailLink " +
                                "INNER JOIN email " +
                                "ON ELink_EmailId = Emai_EmailId " +
                                " WHERE ELink_EntityID = 13 and Emai_EmailAddress = '" + sqlAddress + "'");

                            if (t != null && t.Length > 0 && t[0].Length > 0)
                            {
                                String pid = t[0][0];
                                // Skipped when the person is already linked, either by the context
                                // or by an earlier address.
                                if (!persList.Contains(pid))
                                {
                                    this.insertCommLinkRec(commKey, commRec, matchVal, user, null, null, pid, null, null);
                                    persList.Add(pid);
                                }
                            }
                        }
                        else
                        {
                            // Older connectors read person and company ids straight from the email
                            // records, through a web-service filter or a SQL query.
                            if (m_conIsWS)
                            {
                                t = ((AccPacPhysDB_WS)m_physDB).query(new String[] { "Emai_PersonId", "Emai_CompanyId" },
                                    "Email", "Emai_EmailAddress = '" + sqlAddress + "'");
                            }
                            else
                            {
                                t = m_physDB.query("SELECT Emai_PersonId, Emai_CompanyId FROM email WHERE Emai_EmailAddress = '" + sqlAddress + "'");
                            }

                            for (int i = 0; i < t.Length; i++)
                            {
                                String cid = t[i][1];
                                String pid = t[i][0];
                                // A row gets a link unless both its company and its person are
                                // already linked. With context company 5 and person 9, a row for
                                // person 9 at company 5 is skipped. A row for person 12 at company
                                // 5 is linked, and 12 is remembered.
                                if (!compList.Contains(cid) || !persList.Contains(pid))
                                {
                                    this.insertCommLinkRec(commKey, commRec, matchVal, user, null, cid, pid, null, null);
                                    compList.Add(cid);
                                    persList.Add(pid);
                                }
                            }
                        }
                    }
                }
            }

            //fetch info for librecords
            String filename, librAccount = null, librPerson1 = null, librPerson2 = null;
            if ((me != null && me.hasAttachments()) || commFileList != null)
            {
                if (m_parentAcc != null)
                {
                    librAccount = m_parentAcc.getCacheVal(AccPacLogTableAccount.F_ACC_NAME);
                    librAccount = librAccount.Trim();
                }

                if (m_parentComp != null)
                {
                    librAccount = m_parentComp.getCacheVal(AccPacLogTableCompany.F_COMP_NAME);
                    librAccount = librAccount.Trim();
                }

                if (m_parentPers != null)
                {
                    librPerson2 = m_parentPers.getCacheVal(AccPacLogTablePerson.F_PERS_FIRSTNAME);
                    librPerson2 = librPerson2.Trim();
                    librPerson1 = m_parentPers.getCacheVal(AccPacLogTablePerson.F_PERS_LASTNAME);
                    librPerson1 = librPerson1.Trim();
                }
            }

            //insert PC attachments
            if (me != null && me.hasAttachments())
            {
                // File paths and file names are parallel lists read with the same index. Each
                // existing file gets a LIBRARY row before it is copied; a missing file is only
                // logged.
                ArrayList paths = me.getFilePaths();
                ArrayList names = me.getFileNames();
                for (int i = 0; i < paths.Count; i++)
                {
                    filename = (String)paths[i];
                    s = (String)names[i];

                    if (dlog.IsDebugEnabled) dlog.Debug("insert: trying to attach mime file: " + filename);

                    if (System.IO.File.Exists(filename))
                    {
                        // getDocumentPath returns two strings, used as the library row's file path
                        // and file name. The copy receives both along with the library and
                        // communication ids.
                        String[] dbDocAndPath = m_physDB.getDocumentPath(filename, s, librAccount, librPerson1, librPerson2);

                        TablePrimaryKey libKey = this.insertLibRec(commRec, commKey, dbDocAndPath[0],
                            dbDocAndPath[1], comp, pers, acc, user);

                        m_physDB.copyFileToServer(filename, dbDocAndPath[0], dbDocAndPath[1], user, libKey.getMatchVal(), matchVal);
                    }
                    else
                    {
                        if (dlog.IsDebugEnabled) dlog.Debug("insert: source attach file does not exist: " + filename);
                    }
                }
            }

            //insert precreated document attachment files
            if (commFileList != null)
            {
                for (int i = 0; i < commFileList.Count; i++)
                {
                    filename = (String)commFileList[i];

                    // Each entry is checked again for empty or NULL_VALUE, so blanks in the split
                    // list are skipped.
                    if (!String.IsNullOrEmpty(filename) && !filename.Equals("NULL_VALUE"))
                    {
                        if (dlog.IsDebugEnabled) dlog.Debug("insert: trying to attach file: " + filename);

                        if (System.IO.File.Exists(filename))
                        {
                            // Unlike MIME parts, these files pass no separate display name.
                            String[] dbDocAndPath = m_physDB.getDocumentPath(filename, null, librAccount, librPerson1, librPerson2);

                            TablePrimaryKey libKey = this.insertLibRec(commRec, commKey, dbDocAndPath[0],
                                dbDocAndPath[1], comp, pers, acc, user);

                            m_physDB.copyFileToServer(filename, dbDocAndPath[0], dbDocAndPath[1], user, libKey.getMatchVal(), matchVal);
                        }
                        else
                        {
                            if (dlog.IsDebugEnabled) dlog.Debug("insert: source attach file does not exist: " + filename);
                        }
                    }
                }
            }

            //bugfix: clean up temp files
            if (me != null) { me.cleanup(); }

            return commKey;
        }


        /// <summary>
        /// Updates an existing record in the target database. <para></para>
        /// Assumes that the record has previously been inserted into the target database. The record to be updated is provided by 
        /// assigning the <code>TablePrimaryKey</code> from the previous insert, to the <code>ITRecord</code>.
        /// </summary>
        /// <param name="srcRec">The original record from the source database. Do not update this record.</param>
        /// <param name="commRec">The destination record. All modifications should be made here.</param>
        /// <returns>The key of the record updated on the target database.</returns>
        /// <exception cref="TransactionException">A transaction exception will be thrown if the target database is unavailable, 
        /// or if a uniqueness condition is violated</exception>
        public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord commRec, TablePrimaryKey commKey, TablePrimaryKey parentKey)
        {
            // Resolves the acting user the same way as insertRec. Only the updated fields are
            // added when missing; created fields are left as they are.
            String user = System.Convert.ToString(myTblNode.getACCPACUserId());
            if (user.Equals("-1"))
            {
                int i = ((ConnectorAccPacSQL)conBase).getDefAccPacUser();
                user = i + "";
            }

            if (commRec.getField(F_COMM_UPDATEDBY) == null)
                commRec.addField(F_COMM_UPDATEDBY, user, true);
            if (commRec.getField(F_COMM_UPDATEDDATE) == null)
                commRec.addField(F_COMM_UPDATEDDATE, System.DateTime.Now, true);

            ITField f;
            ArrayList commFileList = null;
            // Unlike insertRec, any vfComm_Attachments field sets Comm_HasAttachments and is split
            // without a check for empty or NULL_VALUE.
            f = commRec.getField(F_COMM_VF_ATTACH);
            if (f != null)
            {
                commFileList = Utils.splitFiles(f.getValAsStr());
                f.clearDirty();

                this.chkFld(commRec, F_COMM_HASATTACHMENTS, "Y");
            }

            // The row is updated before any library rows are added. MIME and address fields are
            // not processed on update.
            TablePrimaryKey commKeyResult = physTable.updateRec(commRec, commKey, parentKey);

            //bugfix: upd: insert pc files into library
            String filename, librAccount = null, librPerson1 = null, librPerson2 = null, acc, comp, pers;
            // Context ids and names resolve as in insertRec, except that the company id comes from
            // getCacheVal.
            if (commFileList != null)
            {
                String matchVal = commKey.getMatchVal();
                ITField fAccId = commRec.getField(F_COMM_WS_ACCID);
                if (fAccId != null)
                {
                    acc = fAccId.getValAsStr();
                }
                else
                {
                    acc = (m_parentAcc == null) ? null : m_parentAcc.getCacheVal(AccPacLogTableAccount.F_ACC_ACCOUNTID);
                }

                ITField fComp = commRec.getField(F_COMM_WS_COMPID);
                if (fComp != null)
                {
                    comp = fComp.getValAsStr();
                }
                else
                {
                    comp = (m_parentComp == null) ? null : m_parentComp.getCacheVal(AccPacLogTableCompany.F_COMP_COMPANYID);
                }

                ITField fPers = commRec.getField(F_COMM_WS_PERSID);
                if (fPers != null)
                {
                    pers = fPers.getValAsStr();
                }
                else
                {
                    pers = (m_parentPers == null) ? null : m_parentPers.getCacheVal(AccPacLogTablePerson.F_PERS_PERSONID);
                }

                if (m_parentAcc != null)
                {
                    librAccount = m_parentAcc.getCacheVal(AccPacLogTableAccount.F_ACC_NAME);
                    librAccount = librAccount.Trim();
                }

                if (m_parentComp != null)
                {
                    librAccount = m_parentComp.getCacheVal(AccPacLogTableCompany.F_COMP_NAME);
                    librAccount = librAccount.Trim();
                }

                if (m_parentPers != null)
                {
                    librPerson2 = m_parentPers.getCacheVal(AccPacLogTablePerson.F_PERS_FIRSTNAME);
                    librPerson2 = librPerson2.Trim();

                    librPerson1 = m_parentPers.getCacheVal(AccPacLogTablePerson.F_PERS_LASTNAME);
                    librPerson1 = librPerson1.Trim();
                }

                // Each existing file gets a LIBRARY row and a copy under the existing
                // communication id; a missing one is only logged.
                for (int i = 0; i < commFileList.Count; i++)
                {
                    filename = (String)commFileList[i];

                    if (dlog.IsDebugEnabled) dlog.Debug("update: trying to attach file: " + filename);

                    if (System.IO.File.Exists(filename))
                    {
                        String[] dbDocAndPath = m_physDB.getDocumentPath(filename, null, librAccount, librPerson1, librPerson2);

                        TablePrimaryKey libKey = this.insertLibRec(commRec, commKey, dbDocAndPath[0],
                            dbDocAndPath[1], comp, pers, acc, user);

                        m_physDB.copyFileToServer(filename, dbDocAndPath[0], dbDocAndPath[1], user, libKey.getMatchVal(), matchVal);
                    }
                    else
                    {
                        if (dlog.IsDebugEnabled) dlog.Debug("update: source attach file does not exist: " + filename);
                    }
                }
            }

            // The caller's commKey is stored as the current key, while the value returned is the
            // key from the physical update.
            this.m_currentPrimaryKey = commKey;

            return commKeyResult;
        }

        //logical tables don't exist yet for these tables..

        public ITRecord insertCommLinkRec(TablePrimaryKey commKey, ITRecord commRec, String commId, String ownerId, String userId,
            String compId, String persId, String leadId, String accId)
        {
            // Builds one COMM_LINK row for commId and inserts it through the physical table with
            // commKey as parent. Returns the built record; callers in this class ignore it.
            ITRecord rec = myCommLinkTbl.newRecord();

            rec.addField(AccPacLogTableCommunication.F_CMLI_COMMUNICATIONID, commId, true);

            // Only the communication id is required. Each other id column is added only when
            // non-null, so an address-matched user link carries just the user column.
            if (userId != null)
                rec.addField(AccPacLogTableCommunication.F_CMLI_COMM_USERID, userId, true);
            if (accId != null)
                rec.addField(AccPacLogTableCommunication.F_CMLI_ACCOUNTID, accId, true);
            if (compId != null)
                rec.addField(AccPacLogTableCommunication.F_CMLI_COMPANYID, compId, true);
            if (persId != null)
                rec.addField(AccPacLogTableCommunication.F_CMLI_PERSONID, persId, true);
            if (leadId != null)
                rec.addField(AccPacLogTableCommunication.F_CMLI_LEADID, leadId, true);

            ITField f;
            // Audit columns copy the communication's values when it has them. Otherwise the dates
            // take the current time, and CreatedBy and UpdatedBy take commId.
            if ((f = commRec.getField(F_COMM_CREATEDDATE)) != null)
            {
                rec.addField(F_CMLI_CREATEDDATE, f.getVal(), true);
            }
            else
            {
                rec.addField(F_CMLI_CREATEDDATE, System.DateTime.Now, true);
            }

            if ((f = commRec.getField(F_COMM_CREATEDBY)) != null)
            {
                rec.addField(F_CMLI_CREATEDBY, f.getVal(), true);
            }
            else
            {
                rec.addField(F_CMLI_CREATEDBY, commId, true);
            }

            if ((f = commRec.getField(F_COMM_UPDATEDBY)) != null)
            {
                rec.addField(F_CMLI_UPDATEDBY, f.getVal(), true);
            }
            else
            {
                rec.addField(F_CMLI_UPDATEDBY, commId, true);
            }

            if ((f = commRec.getField(F_COMM_UPDATEDDATE)) != null)
            {
                rec.addField(F_CMLI_UPDATEDDATE, f.getVal(), true);
            }
            else
            {
                rec.addField(F_CMLI_UPDATEDDATE, System.DateTime.Now, true);
            }

            this.myCommLinkTbl.getPhysTable().insertRec(rec, commKey);
            return rec;
        }

        /// <summary>
        /// Builds one LIBRARY row for a stored file and returns its key, whose match value
        /// insertRec and updateRec pass to the file copy. Libr_UserId is always added, even when
        /// null. Account, company and person are added only when given, and audit columns use the
        /// same fallbacks as insertCommLinkRec.
        /// </summary>
        private TablePrimaryKey insertLibRec(ITRecord commRec, TablePrimaryKey commKey,
            String filePath, String fileName, String compId, String persId, String accId,
            String userId)
        {
            String commId = commKey.getMatchVal();
            ITRecord rec;
            ITField f;

            rec = m_libTbl.newRecord();

            rec.addField("Libr_FilePath", filePath, true);
            rec.addField("Libr_FileName", fileName, true);
            rec.addField("Libr_UserId", userId, true);

            if (accId != null)
                rec.addField("Libr_AccountId", accId, true);
            if (compId != null)
                rec.addField("Libr_CompanyId", compId, true);
            if (persId != null)
                rec.addField("Libr_PersonId", persId, true);

            if ((f = commRec.getField(F_COMM_CREATEDBY)) != null)
            {
                rec.addField("Libr_CreatedBy", f.getVal(), true);
            }
            else
            {
                rec.addField("Libr_CreatedBy", commId, true);
            }

            if ((f = commRec.getField(F_COMM_CREATEDDATE)) != null)
            {
                rec.addField("Libr_CreatedDate", f.getVal(), true);
            }
            else
            {
                rec.addField("Libr_CreatedDate", System.DateTime.Now, true);
            }

            if ((f = commRec.getField(F_COMM_UPDATEDBY)) != null)
            {
                rec.addField("Libr_UpdatedBy", f.getVal(), true);
            }
            else
            {
                rec.addField("Libr_UpdatedBy", commId, true);
            }

            if ((f = commRec.getField(F_COMM_UPDATEDDATE)) != null)
            {
                rec.addField("Libr_UpdatedDate", f.getVal(), true);
            }
            else
            {
                rec.addField("Libr_UpdatedDate", System.DateTime.Now, true);
            }

            return m_libTbl.getPhysTable().insertRec(rec, commKey);
        }

        /// <summary>  Adds standard fields to the given record needed for the inserts. </summary>
        /// <returns> The given record</returns>
        private ITRecord addInsertFields(ITRecord commRec, String defUserId)
        {
            // Null input is returned as null. Existing fields are never replaced. One timestamp
            // serves both dates, so a new record's created and updated times are equal.
            if (commRec != null)
            {
                DateTime now = System.DateTime.Now;
                if (commRec.getField(F_COMM_CREATEDBY) == null)
                {
                    commRec.addField(F_COMM_CREATEDBY, defUserId, true);
                }
                if (commRec.getField(F_COMM_CREATEDDATE) == null)
                {
                    commRec.addField(F_COMM_CREATEDDATE, now, true);
                }

                if (commRec.getField(F_COMM_UPDATEDBY) == null)
                {
                    commRec.addField(F_COMM_UPDATEDBY, defUserId, true);
                }
                if (commRec.getField(F_COMM_UPDATEDDATE) == null)
                {
                    commRec.addField(F_COMM_UPDATEDDATE, now, true);
                }
            }
            return commRec;
        }
    }
}
