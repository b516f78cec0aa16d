/*
 * Maps Act history entries onto generic ITRecord rows and adds the history id and the linked
 * company, contact and opportunity ids to the inherited schema. A history here is always tied to a
 * parent. The profile constructor finds the enclosing COMPANY and CONTACT tables, and insertRec
 * attaches each new entry to whatever those tables report through getLastId, so parent rows must
 * be written or matched first. getDataFor and setDataFor translate the attachment, type and
 * link-list columns between Act objects and plain values, and resolve type names through a lazily
 * loaded table of Act history types. The contact-history subclasses replace m_mgr with narrower
 * managers and may change DefaultHistType, which every insert uses.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

using System.IO;


using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.Histories;
using Act.Shared.Collections;

using log4net;

using com.peltatec.utils;
using com.peltatec.inaport;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;


using Act.Framework.SupplementalFiles;
using com.peltatec.inaport.exceptions;


namespace com.peltatec.inaport.db.act_7_8
{
    public class ActPhysTableHistory : ActPhysTableBase
    {
        /// <summary>
        /// These are the enclosing tables found in the profile tree. Either may be null, and
        /// insertRec requires at least one.
        /// </summary>
        private ActPhysTableCompany m_parentComp;
        private ActPhysTableContact m_parentCont;
        /// <summary>
        /// Taken from the manager built in the constructor and used only to load the history type
        /// table.
        /// </summary>
        private HistoryManager m_actHistoryMgr;

        public const string ACT_HISTORYID = "ActHistoryId";

        public const string ACT_COMPANYLIST = "ActCompanyList";
        public const string ACT_CONTACTLIST = "ActContactList";
        public const string ACT_OPPLIST = "ActOpportunityList";


        /// <summary>
        /// Every history created by insertRec gets this type. It starts as GeneralHistory, and the
        /// attachment and email subclasses replace it.
        /// </summary>
        private HistoryType m_defaultHistType = new HistoryType(Act.Framework.Histories.SystemHistoryType.GeneralHistory);
        public Act.Framework.Histories.HistoryType DefaultHistType
        {
            get { return m_defaultHistType; }
            set { m_defaultHistType = value; }
        }

        private static ILog dlog = LogManager.GetLogger("debug." + typeof(ActPhysTableHistory).FullName);
        /// <summary>
        /// Filled on the first call to getHistoryTypeFor and kept for the life of the instance.
        /// </summary>
        private HistoryType[] m_types;

        /// <summary>
        /// No profile node is given here, so no parent tables are resolved and insertRec raises
        /// MVException.
        /// </summary>
        public ActPhysTableHistory(ActFramework fw)
                            : base(fw)
        {
            m_mgr = new ActManagerHistory(fw);
            m_actHistoryMgr = (HistoryManager)(m_mgr.getActManager());
        }

        public ActPhysTableHistory(ActFramework fw, com.peltatec.inaport.profile.IPTableNode node, com.peltatec.inaport.db.connectors.ConnectorBase con)
                            : base(fw, node, con)
        {
            m_mgr = new ActManagerHistory(fw);
            m_actHistoryMgr = (HistoryManager)(m_mgr.getActManager());

            IPTableNode ancestor;

            // The physical table of a COMPANY or CONTACT ancestor is cast to the concrete Act
            // table type, so an ancestor backed by another table type makes the cast throw.
            if ((ancestor = node.getAncestor("COMPANY")) != null)
            {
                m_parentComp = (ActPhysTableCompany)(ancestor.getLogTable().getPhysTable());
            }

            if ((ancestor = node.getAncestor("CONTACT")) != null)
            {
                m_parentCont = (ActPhysTableContact)(ancestor.getLogTable().getPhysTable());
            }
        }

        /// <summary>
        /// Built once and cached. The four added columns follow the base schema's highest id: a
        /// base maximum of 30 gives ActHistoryId 31, ActCompanyList 32, ActContactList 33 and
        /// ActOpportunityList 34.
        /// </summary>
        public override ITRecordSchema getRecordSchema()
        {
            if (m_recSchema == null)
            {
                ITFieldSchema fs;
                int maxFieldId;

                ITRecordSchema schema = base.getRecordSchema();

                maxFieldId = schema.getMaxFieldId();

                maxFieldId++;
                fs = new ITFieldSchema(maxFieldId, 0, maxFieldId, ACT_HISTORYID, ACT_HISTORYID, DBEnums.DataType.VARCHAR, 17);
                schema.addFieldSchema(fs);

                maxFieldId++;
                fs = new ITFieldSchema(maxFieldId, 0, maxFieldId, ACT_COMPANYLIST, ACT_COMPANYLIST, DBEnums.DataType.VARCHAR, 1);
                schema.addFieldSchema(fs);

                maxFieldId++;
                fs = new ITFieldSchema(maxFieldId, 0, maxFieldId, ACT_CONTACTLIST, ACT_CONTACTLIST, DBEnums.DataType.VARCHAR, 1);
                schema.addFieldSchema(fs);

                maxFieldId++;
                fs = new ITFieldSchema(maxFieldId, 0, maxFieldId, ACT_OPPLIST, ACT_OPPLIST, DBEnums.DataType.VARCHAR, 1);
                schema.addFieldSchema(fs);

                m_recSchema = schema;
            }

            return (m_recSchema);
        }

        /// <summary>
        /// Extracts a column value from an ActEntity (due to absence of a local object).
        /// Should be used in preference elsewhere in the code, directly accessing
        /// actual values - if straightforward to do so.
        /// </summary>
        /// <returns></returns>
        protected override object getDataFor(ITFieldSchema fs, object actRec)
        {
            object data;

            // actRec must be a History. Columns not handled below fall through to the base.
            History rec = (History)actRec;

            string progFldName = fs.getProgFieldName();
            if (progFldName.Equals(ACT_HISTORYID))
            {
                data = rec.ID.ToString();
            }
            else if (progFldName.Equals("Attachment"))
            {
                // A history without an attachment reports the marker string "NULL_VALUE" rather
                // than null; the three list columns below do the same when their list is null.
                data = rec.Attachment;
                if (data != null)
                {
                    data = ((Attachment)data).FileName;
                }
                else
                {
                    data = "NULL_VALUE";
                }


            }
            else if (progFldName.Equals("HistoryType"))
            {
                // The type is reported as the ClearType of the entry's history type, converted to
                // text.
                data = rec.HistoryType.ClearType.ToString();

            }
            else if (progFldName.Equals(ACT_COMPANYLIST))
            {
                data = null;

                CompanyList cl = rec.CompanyList;
                if (cl != null)
                {


                    StringBuilder sb = new StringBuilder();
                    foreach (Company comp in cl)
                    {
                        sb.Append(comp.ID.ToString() + " // ");
                    }

                    // Ids are joined with " // ", and the trailing separator's four characters are
                    // then cut off. Companies A and B give "A // B", a single company gives just
                    // its id, and an empty list gives an empty string.
                    data = (sb.Length >= 4) ? sb.ToString(0, sb.Length - 4) : sb.ToString();

                }
                else
                {
                    data = "NULL_VALUE";
                }
            }
            else if (progFldName.Equals(ACT_CONTACTLIST))
            {
                // Contact ids are joined the same way as the company ids above.
                ContactList cl  = rec.ContactList;

                if (cl != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (Contact cont in cl)
                    {
                        sb.Append(cont.ID.ToString() + " // ");
                    }
                    data = (sb.Length >= 4) ? sb.ToString(0, sb.Length - 4) : sb.ToString();
                }
                else
                {
                    data = "NULL_VALUE";
                }
            }
            else if (progFldName.Equals(ACT_OPPLIST))
            {
                // Opportunity ids are joined the same way, with the same "NULL_VALUE" marker for a
                // null list.
                Act.Framework.Opportunities.OpportunityList ol = rec.OpportunityList;

                if (ol != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (Act.Framework.Opportunities.Opportunity op in ol)
                    {
                        sb.Append(op.ID.ToString() + " // ");
                    }
                    data = (sb.Length >= 4) ? sb.ToString(0, sb.Length - 4) : sb.ToString();
                }
                else
                {
                    data = "NULL_VALUE";
                }
            }
            else
            {
                data = base.getDataFor(fs,actRec);
            }

            return (data);
        }

        /// <summary>
        /// Sets a given value within the local object; a null value leaves the object unchanged.
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="actRec"></param>
        /// <param name="data"></param>
        protected override void setDataFor(ITFieldSchema fs, object actRec, object data)
        {
            // Because of this early return, base.setDataFor is never called with a null value for
            // any column.
            if (data == null) return;

            String progFldName;

            Act.Framework.Histories.History hist = (Act.Framework.Histories.History)actRec;

            progFldName = fs.getProgFieldName();

            if (progFldName.Equals("HistoryTypeID"))
            {
                // NB, using HistoryTypeId here is the __DBType or db internal history type - not the ActHistoryType
                if (Utils.IsNum(data))
                {
                    // Runs only when Utils.IsNum accepts the value. The number is turned into a
                    // SystemHistoryType member name, and that name is matched against the Act type
                    // names; for example, the value of SystemHistoryType.Attachment becomes
                    // "Attachment" and then needs an Act history type of that name.
                    int typeInt = Convert.ToInt32(data);

                    //we are using HistoryTypeID which is an internal db field name; this maps to the clear type
                    String typeStr = Enum.GetName(typeof(SystemHistoryType), typeInt);

                    HistoryType type = getHistoryTypeFor(typeStr);
                    hist.HistoryType = type;

                }
            }
            else if (progFldName.Equals("HistoryType"))
            {
                // Values that are not strings are ignored, and a name with no matching type leaves
                // the entry's current type in place.
                if (data is String)
                {
                    HistoryType type = getHistoryTypeFor((String)data);
                    if (type != null)
                    {
                        hist.HistoryType = type;
                    }
                }
            }
            else if (progFldName.Equals("Attachment"))
            {
                if (data is String)
                {
                    // The string serves as both the file path and the display name of a new
                    // history attachment. Its file-name part becomes the Regarding text, so
                    // docs/report.pdf sets Regarding to report.pdf.
                    Attachment att = (Attachment)(m_fw.SupplementalFileManager.CreateAttachment(Act.Framework.SupplementalFiles.AttachmentMate.AttachmentHistory, (string)data, (string)data, false));
                    hist.Attachment = att;

                    String regarding = Path.GetFileName((string)data);

                    hist.Regarding = regarding;
                }
            }
            else base.setDataFor(fs,actRec,data);
        }

        /// <summary>
        /// Returns the first loaded type whose Name equals typeName, ignoring case, or null when
        /// none matches.
        /// </summary>
        private HistoryType getHistoryTypeFor(String typeName)
        {
            if (m_types == null)
            {
                m_types = m_actHistoryMgr.GetHistoryTypes(true, false);
                // Each loaded name and description is logged only when debug output is on, which
                // shows which names this lookup will accept.
                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("Act History types: --------------------");
                    for (int i = 0; i < m_types.Length; i++)
                    {
                        dlog.Debug(m_types[i].Name + "  :  " + m_types[i].Description);
                    }
                    dlog.Debug("Act History types: --------------------");
                }
            }

            for (int i = 0; i < m_types.Length; i++)
            {
                if (m_types[i].Name.Equals(typeName, StringComparison.OrdinalIgnoreCase))
                {
                    return (m_types[i]);
                }
            }

            return (null);
        }

        public override TablePrimaryKey insertRec(ITRecord rec, com.peltatec.inaport.db.indexes.TablePrimaryKey parentKey)
        {
            if (dlog.IsDebugEnabled) dlog.Debug("insertRec: ");

            // Needs at least one enclosing contact or company table. Without either it raises
            // MVException before touching Act.
            if ((m_parentCont == null) && (m_parentComp == null))
            {
                Object[] partArr = { "History" };
                throw new com.peltatec.inaport.exceptions.MVException(MVErrors.ACT_MUSTHAVECONTACT_OR_COMP, partArr);
            }

            string id, conId, compId;
            History actHist;
            HistoryManager histMgr;
            CompanyList compLst;
            Company comp;
            Contact cont;

            compLst = null;
            cont = null;
            actHist = null;
            conId = null;
            histMgr = (HistoryManager)m_mgr.getActManager();

            if (m_parentCont != null)
            {

                // The parent contact table's last id must name a contact. It is looked up here and
                // is also passed to new Guid below, which throws if the id is null or not a GUID.
                conId = m_parentCont.getLastId();
                cont = (Contact)m_contMgr.findEntity(conId);

                // Without a company table in the profile, the company list comes from the company
                // linked to the contact, if there is one; with a company table, it comes from that
                // table's last id.
                if (m_parentComp == null)
                {
                    // 7.6 upgrade update : contact now contains company
                    comp = ((ContactManager)m_contMgr.getActManager()).GetLinkedCompany(cont);
                    if (comp != null)
                    {
                        compLst = ((CompanyManager)m_compMgr.getActManager()).GetCompanyAsCompanyList(comp);
                    }

                }
                else
                {
                    compId = m_parentComp.getLastId();
                    compLst = m_compMgr.getCompanyList(compId);

                }

                // The entry is created for the single contact, with DefaultHistType and the
                // current time as both times. The company list is attached afterwards, and only
                // when one was found.
                actHist = histMgr.CreateHistory(cont,
                                 new Guid(conId),
                                 DefaultHistType,
                                 false,
                                 DateTime.Now,
                                 DateTime.Now,
                                 "",
                                 "");
                if (compLst != null)
                {
                    actHist.CompanyList = compLst;
                }

            }
            else
            {
                // Company-only path: the entry is created with no contacts or groups, an empty
                // Guid and the current user's id in both user positions, and its company list is
                // then also set directly.
                compId = m_parentComp.getLastId();
                compLst = m_compMgr.getCompanyList(compId);

                actHist = histMgr.CreateHistory((Act.Framework.Contacts.ContactList)null,
                                 (Act.Framework.Groups.GroupList)null,
                                 compLst,
                                 Guid.Empty,
                                 DefaultHistType,
                                 false,
                                 DateTime.Now,
                                 DateTime.Now,
                                 "",
                                 "",
                                 (Attachment)null,
                                 m_fw.CurrentUser.ID,
                                 m_fw.CurrentUser.ID);

                actHist.CompanyList = compLst;
            }

            // The id is read before the row's values are copied in and saved. It then goes to
            // chkFld for the ActHistoryId column and becomes the last id before the row is
            // indexed.
            id = (actHist.ID).ToString();

            updateEntity(actHist, rec);

            // saving the parents of the activity item is not straightforward; rather than attempting to hydrate the
            // object fully, instead indexes are being exploited in ActiveBuisness Objects (ie hydraion not required) 

            actHist.Update();

            chkFld(rec, ACT_HISTORYID, id);

            setLastId(id);

            return (indexManager.add(rec));
        }

        public override TablePrimaryKey updateRec(ITRecord rec,
                                               TablePrimaryKey pkRec,
                                              TablePrimaryKey parentKey)
        {
            string id = pkRec.getMatchVal();

            if (dlog.IsDebugEnabled) dlog.Debug("updateRec: id = " + pkRec.getMatchVal());

            // Without a parentKey nothing is looked up, saved or reindexed, and pkRec is returned
            // unchanged.
            if (parentKey != null)
            {
                string parentId = parentKey.getMatchVal();
                // The history is looked up under its parent; a null result raises a row error.
                History actHist = ((ActManagerHistory)m_mgr).findEntity(id, parentId);
                if (actHist == null)
                {
                    Object[] partArr = { "History.update", pkRec.getMatchVal() };

                    throw new DBRowException(MVErrors.ACT_FINDENTITYFAIL, partArr);
                }
                updateEntity(actHist, rec);

                actHist.Update();

                // The key returned by indexManager.update replaces pkRec and becomes the last id.
                pkRec = indexManager.update(rec, pkRec, parentKey);

                setLastId(pkRec.getMatchVal());
            }
            return (pkRec);
        }

        public override TablePrimaryKey delRec(TablePrimaryKey pkRec)
        {
            string id = pkRec.getMatchVal();

            if (dlog.IsDebugEnabled) dlog.Debug("delRec: id = " + pkRec.getMatchVal());

            // Deletion finds the entry by its own id alone, whereas updateRec also passes the
            // parent id.
            History actHist = (History)(((ActManagerHistory)m_mgr).findEntity(id));
            if (actHist == null)
            {
                Object[] partArr = { "History.delete", pkRec.getMatchVal() };

                throw new DBRowException(MVErrors.ACT_FINDENTITYFAIL, partArr);
            }

            m_mgr.deleteEntity(actHist);

            // The Act entry is deleted even when there is no indexManager; the last id is cleared
            // afterwards.
            if (indexManager != null)
            {
                indexManager.del(pkRec);
            }
            setLastId(null);

            return (pkRec);
        }


    }
}
