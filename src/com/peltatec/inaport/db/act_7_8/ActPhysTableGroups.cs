/*
 * Maps Act groups onto generic ITRecord rows through an ActManagerGroups manager and adds one
 * ActGroupId column to the inherited schema. Inserts, updates, deletes, reads and matches act on
 * the Act group entity first and then on indexManager. Each of them records the group id it ended
 * on in m_lastId, which getLastId returns. Unlike the contact table, insertRec creates groups
 * without regard to the parent; parentKey is only passed to insertCheckFKs.
 */
using System;


using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.Entities;
using Act.Framework.Groups;

using log4net;

using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.db.act_7_8
{
    public class ActPhysTableGroups : ActPhysTableBase
    {
        public const String ACT_GroupID = "ActGroupId";

        private static ILog dlog = LogManager.GetLogger("debug." + typeof(ActPhysTableGroups).FullName);

        /// <summary>
        /// Holds the id of the group last inserted, updated or uniquely matched, and is null after
        /// a delete or an ambiguous match.
        /// </summary>
        private String m_lastId;

        public ActPhysTableGroups(ActFramework fw)
                            : base(fw)
        {
            // Each table instance builds its own ActManagerGroups; the profile constructor below
            // does the same.
            m_mgr = new ActManagerGroups(fw);
        }

        public ActPhysTableGroups(ActFramework fw, com.peltatec.inaport.profile.IPTableNode node, com.peltatec.inaport.db.connectors.ConnectorBase con)
                            : base(fw, node, con)
        {
            m_mgr = new ActManagerGroups(fw);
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
        /// Built once and cached in m_recSchema. ActGroupId takes the id after the base schema's
        /// highest, so a base maximum of 8 gives it id 9.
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
                fs = new ITFieldSchema(maxFieldId, 0, maxFieldId, ACT_GroupID, ACT_GroupID, DBEnums.DataType.VARCHAR, 17);
                schema.addFieldSchema(fs);

                m_recSchema = schema;

            }

            return (m_recSchema);
        }

        protected override object getDataFor(ITFieldSchema fs, object actRec)
        {
            object data;

            // actRec must be a Group or the cast throws. Only ActGroupId is served here, as the
            // string form of the group id; all other columns come from the base.
            Group group = (Group)actRec;

            if (fs.getProgFieldName().Equals(ACT_GroupID))
            {
                data = group.ID.ToString();
            }

            else
            {
                data =  base.getDataFor(fs, actRec);
            }



            return (data);
        }

        public override  TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey)
        {
            if (dlog.IsDebugEnabled) dlog.Debug("inertRec: ");

            insertCheckFKs(rec, parentKey);

            String id;

            // The group is created before the row's values are applied, so its id is available for
            // the ActGroupId column.
            Group group = (Group)(m_mgr.newEntity());

            id = (group.ID).ToString();

            updateEntity(group, rec);

            group.Update();


            // chkFld receives the generated id for the ActGroupId column before the row is
            // indexed.
            chkFld(rec, ACT_GroupID, id);

            // Here the last id is set before indexManager.add runs, whereas the contact table sets
            // it after.
            setLastId(id);

            return (indexManager.add(rec));
        }

        public override TablePrimaryKey updateRec(ITRecord rec,
                                                TablePrimaryKey pkRec,
                                                TablePrimaryKey parentKey)
        {
            if (dlog.IsDebugEnabled) dlog.Debug("updateRec: id = " + pkRec.getMatchVal());

            // An unknown group id raises DBRowException, with the operation label and the id as
            // message parts.
            Group group = (Group)(m_mgr.findEntity(pkRec.getMatchVal()));
            if (group == null)
            {
                Object[] partArr = { "Group.update", pkRec.getMatchVal() };
                throw new DBRowException(MVErrors.ACT_FINDENTITYFAIL, partArr);
            }

            updateEntity(group, rec);

            group.Update();

            // The Act group is saved first, then the index is updated. The returned key replaces
            // pkRec and becomes the last id.
            pkRec = indexManager.update(rec, pkRec, parentKey);

            setLastId(pkRec.getMatchVal());
            return (pkRec);
        }

        public override TablePrimaryKey delRec(TablePrimaryKey pkRec)
        {
            if (dlog.IsDebugEnabled) dlog.Debug("delRec: id = " + pkRec.getMatchVal());

            Group group = (Group)(m_mgr.findEntity(pkRec.getMatchVal()));
            if (group == null)
            {
                Object[] partArr = { "Group.delete", pkRec.getMatchVal() };

                throw new DBRowException(MVErrors.ACT_FINDENTITYFAIL, partArr);
            }

            m_mgr.deleteEntity(group);

            // The group is deleted in Act even when there is no indexManager to update; the last
            // id is then cleared.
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

            Group group = (Group)(m_mgr.findEntity(pkKey.getMatchVal()));
            if (group == null)
            {
                Object[] partArr = { "Group.readRec", pkKey.getMatchVal() };

                throw new DBRowException(MVErrors.ACT_FINDENTITYFAIL, partArr);
            }

            // The record is built on the cached schema so the ActGroupId column exists, then
            // filled from the group by readRecData.
            ITRecord rec = new ITRecord(getRecordSchema());
            readRecData(group, rec);
            return (rec);


        }

        public override TablePrimaryKey[] match(ITRecord srcRec, TablePrimaryKey parentKey, int matchType)
        {
            TablePrimaryKey[] keys;

            keys = indexManager.match(srcRec, parentKey, matchType);

            // Only one matching key becomes the last id. A null result, no keys or several keys
            // set it to null.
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
