/*
 * Exposes Act contact entities as generic ITRecord rows. The schema adds contact id, company id
 * and company name columns to the inherited ones, and getDataFor fills them from a Contact.
 * insertRec, updateRec, delRec, readRec and match turn row operations into manager calls followed
 * by index upkeep. Each write or match stores the contact id it settled on in m_lastId. Child
 * tables such as ActPhysTableHistory read that id through getLastId to attach new rows to this
 * contact, so the contact row must be written or matched before its children.
 */
using System;


using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.Entities;

using log4net;

using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.db.act_7_8
{
    public class ActPhysTableContact : ActPhysTableBase
    {
        public const String ACT_CONTACTID = "ActContactId";

        public const String ACT_COMPANYID = "ActCompanyId";
        public const String ACT_COMPANYNAME = "ActCompanyName";

        /// <summary>
        /// The "debug." prefix puts this logger in its own log4net hierarchy, so its per-call
        /// tracing is configured apart from loggers named by the type alone.
        /// </summary>
        private static ILog dlog = LogManager.GetLogger("debug." + typeof(ActPhysTableContact).FullName);

        /// <summary>
        /// Holds the id of the contact last inserted, updated or uniquely matched. It is null after
        /// a delete, or after a match that did not return exactly one key.
        /// </summary>
        private String m_lastId;

        public ActPhysTableContact(ActFramework fw)
                            : base(fw)
        {
            // Reuses the inherited contact manager m_contMgr instead of building a new manager;
            // the profile constructor below does the same.
            m_mgr = m_contMgr;
        }

        public ActPhysTableContact(ActFramework fw, com.peltatec.inaport.profile.IPTableNode node, com.peltatec.inaport.db.connectors.ConnectorBase con)
                            : base(fw, node, con)
        {
            m_mgr = m_contMgr;
        }

        public String getLastId()
        {
            dlog.Debug("getLastId: returning " + m_lastId);
            return (m_lastId);
        }

        private void setLastId(String id)
        {
            m_lastId = id;
            dlog.Debug("setLastId:  " + m_lastId);
        }


        /// <summary>
        /// Built once and cached in m_recSchema. The three added columns take ids after the base
        /// schema's highest: a base maximum of 12 gives ActContactId 13, ActCompanyId 14 and
        /// ActCompanyName 15.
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
                fs = new ITFieldSchema(maxFieldId, 0, maxFieldId, ACT_CONTACTID, ACT_CONTACTID, DBEnums.DataType.VARCHAR, 17);
                schema.addFieldSchema(fs);

                maxFieldId++;
                fs = new ITFieldSchema(maxFieldId, 0, maxFieldId, ACT_COMPANYID, ACT_COMPANYID, DBEnums.DataType.VARCHAR, 17);
                schema.addFieldSchema(fs);

                maxFieldId++;
                fs = new ITFieldSchema(maxFieldId, 0, maxFieldId, ACT_COMPANYNAME, ACT_COMPANYNAME, DBEnums.DataType.VARCHAR, 17);
                schema.addFieldSchema(fs);


                m_recSchema = schema;

            }

            return (m_recSchema);
        }

        protected override object getDataFor(ITFieldSchema fs, object actRec)
        {
            String fldName;
            object data;

            // actRec must be a Contact or this cast throws. The two id columns are served as the
            // string form of the ids, the company name as the contact's Company text, and every
            // other column goes to the base.
            Contact cont = (Contact)actRec;

            fldName = fs.getProgFieldName();
            if (fldName.Equals(ACT_CONTACTID))
            {
                data = cont.ID.ToString();
            }
            else if (fldName.Equals(ACT_COMPANYID))
            {
                data = cont.CompanyID.ToString();
            }
            else if (fldName.Equals(ACT_COMPANYNAME))
            {
                data = cont.Company;
            }
            else data = base.getDataFor(fs, actRec);

            return (data);
        }

        public override com.peltatec.inaport.db.indexes.TablePrimaryKey insertRec(ITRecord rec, com.peltatec.inaport.db.indexes.TablePrimaryKey parentKey)
        {
            if (dlog.IsDebugEnabled) dlog.Debug("inertRec: ");

            // Foreign keys are checked before any Act entity is created, so a failure here leaves
            // Act untouched.
            insertCheckFKs(rec, parentKey);

            String id;
            Contact cont;

            if (parentKey != null)
            {

                // The parent key's match value is treated as a company id; an id that finds no
                // company falls back to creating an unlinked contact instead of failing.
                String compId = parentKey.getMatchVal();
                Company comp = (Company)m_compMgr.findEntity(compId);
                if (comp != null)
                {
                    // note we have issue with out of the box company link not getting set
                    cont = (Contact)(((ActManagerContact)m_mgr).newEntity(comp));
                    cont.SetCompanyLink(comp);
                    // On this path Update runs twice: once here to store the company link, and
                    // again after updateEntity has copied in the row's values.
                    cont.Update();
                }
                else
                {
                    cont = (Contact)m_mgr.newEntity();
                }

                // This does NOT save the company please see bug below for this(not yet corrected as at 7.8)
                // Known Bug:  setCompanyLink does not correctly update the companyId in the underlying contact business object.

            }
            else
            {
                cont = (Contact)(m_mgr.newEntity());
            }


            // The new contact's id is read before the row's values are applied, because it is
            // needed for the ActContactId column and for the last id.
            id = (cont.ID).ToString();

            updateEntity(cont, rec);

            cont.Update();

            // chkFld is called with the generated id for the ActContactId column before the row is
            // added to the index.
            chkFld(rec, ACT_CONTACTID, id);

            TablePrimaryKey pk;

            // The key from indexManager.add is returned to the caller. The last id is set only
            // after the add returns.
            pk = indexManager.add(rec);

            setLastId(id);

            return (pk);
        }

        public override TablePrimaryKey updateRec(ITRecord rec,
                                                TablePrimaryKey pkRec,
                                                TablePrimaryKey parentKey)
        {
            if (dlog.IsDebugEnabled) dlog.Debug("updateRec: id = " + pkRec.getMatchVal());

            // The key's match value is the Act contact id. An unknown id raises DBRowException,
            // with the operation label and the id as message parts.
            Contact cont = (Contact)(m_mgr.findEntity(pkRec.getMatchVal()));
            if (cont == null)
            {
                Object[] partArr = { "Contact.update", pkRec.getMatchVal() };
                throw new DBRowException(MVErrors.ACT_FINDENTITYFAIL, partArr);
            }

            updateEntity(cont, rec);

            cont.Update();

            // The index is updated after the Act save. The key returned by indexManager.update
            // replaces pkRec and supplies the last id.
            pkRec = indexManager.update(rec, pkRec, parentKey);

            setLastId(pkRec.getMatchVal());
            return (pkRec);
        }

        public override TablePrimaryKey delRec(TablePrimaryKey pkRec)
        {
            if (dlog.IsDebugEnabled) dlog.Debug("delRec: id = " + pkRec.getMatchVal());

            Contact cont = (Contact)(m_mgr.findEntity(pkRec.getMatchVal()));
            if (cont == null)
            {
                Object[] partArr = { "contact.delete", pkRec.getMatchVal() };

                throw new DBRowException(MVErrors.ACT_FINDENTITYFAIL, partArr);
            }

            m_mgr.deleteEntity(cont);

            // Index removal is skipped when no indexManager is set, but the Act contact has
            // already been deleted either way.
            if (indexManager != null)
            {
                indexManager.del(pkRec);
            }
            setLastId(null);

            return (pkRec);
        }

        public override ITRecord readRec(TablePrimaryKey pkKey)
        {
            if (dlog.IsDebugEnabled) dlog.Debug("readRec: pk = " + pkKey);

            Contact cont = (Contact)(m_mgr.findEntity(pkKey.getMatchVal()));
            if (cont == null)
            {
                Object[] partArr = { "Contact.readRec", pkKey.getMatchVal() };

                throw new DBRowException(MVErrors.ACT_FINDENTITYFAIL, partArr);
            }

            // A fresh record is built on the cached schema and filled from the found contact by
            // readRecData.
            ITRecord rec = new ITRecord(getRecordSchema());
            readRecData(cont, rec);
            return (rec);

        }

        public override TablePrimaryKey[] match(ITRecord srcRec, TablePrimaryKey parentKey, int matchType)
        {
            TablePrimaryKey[] keys;

            keys = indexManager.match(srcRec, parentKey, matchType);

            // Only a single key becomes the last id. A null result, no keys or several keys clear
            // it, so getLastId returns null until the next write or unique match.
            if ((keys != null) && (keys.Length == 1))
            {
                setLastId(keys[0].getMatchVal());
            }
            else
            {
                setLastId(null);
            }

            return (keys);
        }
    }
}
