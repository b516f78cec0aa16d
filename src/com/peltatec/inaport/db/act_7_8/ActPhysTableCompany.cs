using System;
using Act.Framework.Companies;

using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.act_7_8
{
    /// <summary>     
    /// Title: ActPhysTableCompany 
    /// </summary>
    public class ActPhysTableCompany : ActPhysTableBase
    {
        private static log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(ActPhysTableCompany).FullName);

        /// <summary>
        /// These two key fields are appended after the base schema and filled from the entity, not
        /// from a field descriptor.
        /// </summary>
        public const String ACT_COMPANYID = "ActCompanyId";
        public const String ACT_PARENTID = "ActParentId";

        public ActPhysTableCompany(Act.Framework.ActFramework fw) : base(fw)
        {
            m_mgr = new ActManagerCompany(fw);
        }

        public ActPhysTableCompany(Act.Framework.ActFramework fw, IPTableNode node, connectors.ConnectorBase con)
            : base(fw, node, con)
        {
            m_mgr = new ActManagerCompany(fw);
        }

        /// Returns the Record Schema for the current Table
        public override ITRecordSchema getRecordSchema()
        {

            if (m_recSchema == null)
            {
                ITFieldSchema fldSchema;
                int fieldId;
                ITRecordSchema recSchema = base.getRecordSchema();

                // New ids start after the highest base id so they cannot clash with descriptor
                // fields.
                fieldId = recSchema.getMaxFieldId();

                fieldId++;
                fldSchema = new ITFieldSchema(fieldId, 0, fieldId,
                        ACT_COMPANYID, ACT_COMPANYID, DBEnums.DataType.VARCHAR,
                       17);
                recSchema.addFieldSchema(fldSchema);

                fieldId++;
                fldSchema = new ITFieldSchema(fieldId, 0, fieldId,
                        ACT_PARENTID, ACT_PARENTID, DBEnums.DataType.VARCHAR,
                       17);
                recSchema.addFieldSchema(fldSchema);

                m_recSchema = recSchema;
            }

            return m_recSchema;
        }  //*** method getRecordSchema ***

        protected override Object getDataFor(ITFieldSchema fs, Object actRec)
        {
            String actFieldName;
            Object val;

            Company company = (Company)actRec;
            actFieldName = fs.getProgFieldName();
            if (actFieldName.Equals(ACT_COMPANYID))
            {
                // A company with no parent still yields the text of its ParentID value, not
                // "NULL_VALUE".
                val = company.ID.ToString();
            }
            else if (actFieldName.Equals(ACT_PARENTID))
            {
                val = company.ParentID.ToString();
            }
            else
            {
                val = base.getDataFor(fs, actRec);
            }

            return val;
        }

        /// <summary>
        /// Insert a new record to the Table.
        /// </summary>
        /// <param name="rec"> the record</param>
        /// <param name="parentKey"> the primary key to the parent record</param>
        /// <returns> the primary key for the new record</returns>
        public override TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("insertRec: ");
            }

            // Foreign keys are filled first so updateEntity and indexManager.add see the parent
            // key fields.
            insertCheckFKs(rec, parentKey);

            Company entity = (Company)m_mgr.newEntity();

            // The id is taken from the new entity before saving, and is written into the record's
            // ActCompanyId field so the index stores it.
            String myId = entity.ID.ToString();
            updateEntity(entity, rec);

            entity.Update();

            chkFld(rec, ACT_COMPANYID, myId);

            setLastId(myId);
            return indexManager.add(rec);
        }

        /// <summary>
        /// Update an existing record in the Table.     
        /// </summary>
        /// <param name="rec"> the record</param>
        /// <param name="pkRec"> the primary key for the existing record</param>
        /// <param name="parentKey"> the primary key to the parent record</param>
        /// <returns> the primary key for the updated record</returns>
        public override TablePrimaryKey updateRec(ITRecord rec, TablePrimaryKey pkRec, TablePrimaryKey parentKey)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("updateRec: id = " + pkRec.getMatchVal());
            }

            Company entity = (Company)m_mgr.findEntity(pkRec.getMatchVal());
            if (entity == null)
            {
                int id = MVErrors.ACT_FINDENTITYFAIL;
                Object[] aobj = { "Company.update", pkRec.getMatchVal() };
                throw new DBRowException(id, aobj);
            }

            updateEntity(entity, rec);
            entity.Update();

            // The index may return a changed key; the last id is taken from that returned key.
            pkRec = indexManager.update(rec, pkRec, parentKey);
            setLastId(pkRec.getMatchVal());

            return pkRec;
        }

        /// <summary>
        /// Delete an existing record in the Table.
        /// </summary>
        /// <param name="pkRec"> the primary key for the existing record</param>
        /// <returns> the primary key for the deleted record</returns>
        public override TablePrimaryKey delRec(TablePrimaryKey pkRec)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("delRec: id = " + pkRec.getMatchVal());
            }

            Company entity = (Company)m_mgr.findEntity(pkRec.getMatchVal());

            if (entity == null)
            {
                int id = MVErrors.ACT_FINDENTITYFAIL;
                Object[] aobj = { "Company.delete", pkRec.getMatchVal() };
                throw new DBRowException(id, aobj);
            }

            m_mgr.deleteEntity(entity);

            if (indexManager != null)
            {
                indexManager.del(pkRec);
            }

            setLastId(null);

            return pkRec;
        }

        /// <summary>
        /// Read the record with primary key = pkKey.
        /// </summary>
        /// <param name="pkKey"> the primary key of the record to read</param>
        /// <returns> the record</returns>
        public override ITRecord readRec(TablePrimaryKey pkKey)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("readRec: pk = " + pkKey?.ToString());
            }

            ITRecord rec;
            Company entity = (Company)m_mgr.findEntity(pkKey.getMatchVal());
            if (entity == null)
            {
                int id = MVErrors.ACT_FINDENTITYFAIL;
                Object[] aobj = { "Company.readRec", pkKey.getMatchVal() };
                throw new DBRowException(id, aobj);
            }

            rec = new ITRecord(getRecordSchema());
            readRecData(entity, rec);

            return rec;
        }  //*** method readRec ***

        public override TablePrimaryKey[] match(ITRecord srcRec,
                TablePrimaryKey parentKey, int matchType)
        {
            TablePrimaryKey[] bestMatches = indexManager.match(srcRec, parentKey, matchType);
            // The last id is set only for exactly one match; none or several leave it null.
            if (bestMatches != null && bestMatches.Length == 1)
            {
                setLastId(bestMatches[0].getMatchVal());
            }
            else
            {
                setLastId(null);
            }
            return bestMatches;
        }
    } //*** End of ActPhysTableCompany object *** 
}
