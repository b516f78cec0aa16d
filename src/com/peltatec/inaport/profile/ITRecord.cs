using System;
using System.Collections;
using System.Text;
using com.peltatec.inaport.db;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.profile
{
    /// <summary>
    /// A record: the fields set so far, each tied to a field schema of the record schema, in the
    /// order they were added, plus the processing instructions the mapping attached to it.
    /// </summary>
    public class ITRecord : IEnumerable
    {
        [Flags]
        public enum FldFlags : long
        {
            PKEY = 2,
            NULLABLE = 16
        }

        private ITRecordSchema m_schema;
        private ArrayList m_fields = new ArrayList();
        private Hashtable m_byName = new Hashtable();
        private ArrayList m_instructions = new ArrayList();

        public ITRecord(ITRecordSchema schema)
        {
            m_schema = schema;
        }

        public ITRecordSchema getRecSchema()
        {
            return m_schema;
        }

        /// <summary>Adds the field as dirty, i.e. to be written.</summary>
        public ITField addField(string fldName, object val)
        {
            return addField(fldName, val, true);
        }

        /// <summary>
        /// The name must be in the record schema (IREC_NOFLDSCHEMA otherwise). A field that is
        /// already there takes the new value and dirty flag.
        /// </summary>
        public ITField addField(string fldName, object val, bool dirty)
        {
            ITField fld = getField(fldName);
            if (fld != null)
            {
                fld.setVal(val);
                fld.setDirty(dirty);
                return fld;
            }
            ITFieldSchema fs = m_schema.getFieldSchema(fldName);
            if (fs == null)
                throw new MVException(MVErrors.IREC_NOFLDSCHEMA, fldName);
            return add(new ITField(fs.getFieldId(), fs, val, dirty));
        }

        /// <summary>Adds a value read from a data source: not dirty.</summary>
        public ITField addField(int fieldId, object val, ITFieldSchema fs)
        {
            ITField fld = getField(fs.getProgFieldName());
            if (fld != null)
            {
                fld.setVal(val);
                fld.clearDirty();
                return fld;
            }
            return add(new ITField(fieldId, fs, val, false));
        }

        private ITField add(ITField fld)
        {
            m_fields.Add(fld);
            m_byName[fld.getFieldSchema().getProgFieldName()] = fld;
            return fld;
        }

        /// <summary>Null when the record has no such field.</summary>
        public ITField getField(string fldName)
        {
            return (ITField)m_byName[fldName];
        }

        public object getFieldVal(string fldName)
        {
            ITField fld = getField(fldName);
            return fld == null ? null : fld.getVal();
        }

        public string getFieldValAsStr(string fldName)
        {
            ITField fld = getField(fldName);
            return fld == null ? null : fld.getValAsStr();
        }

        public int getNoFields()
        {
            return m_fields.Count;
        }

        public void removeAllFields()
        {
            m_fields.Clear();
            m_byName.Clear();
        }

        /// <summary>Fields by program name, values ITField.</summary>
        public Hashtable FieldsByName
        {
            get { return m_byName; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_fields.GetEnumerator();
        }

        public void addInstruction(IProcInst inst)
        {
            m_instructions.Add(inst);
        }

        /// <summary>The IProcInst items attached by the mapping, in the order added.</summary>
        public IEnumerator getInstructions()
        {
            return m_instructions.GetEnumerator();
        }

        /// <summary>
        /// Tab separated values of the schema's fields in field id order, the same fields that
        /// ITRecordSchema.getNoFields(fromOrdinal, inclVirtual) counts; "" for a field not set.
        /// </summary>
        public string toFlxString(int fromOrdinal, bool inclVirtual)
        {
            StringBuilder sb = new StringBuilder();
            IEnumerator e = m_schema.GetEnumeratorById();
            bool first = true;
            while (e.MoveNext())
            {
                ITFieldSchema fs = (ITFieldSchema)e.Current;
                if (fs.getOrdinal() < fromOrdinal || (!inclVirtual && fs.isVirtual()))
                    continue;
                if (!first)
                    sb.Append('\t');
                first = false;
                ITField fld = getField(fs.getProgFieldName());
                if (fld != null)
                    sb.Append(fld.getValAsStr());
            }
            return sb.ToString();
        }
    }
}
