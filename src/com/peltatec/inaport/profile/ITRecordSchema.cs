using System;
using System.Collections;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.profile
{
    /// <summary>
    /// The field schemas of a record, in the order added, found by program name (case
    /// sensitive, as field names are).
    /// </summary>
    public class ITRecordSchema : IEnumerable
    {
        private ArrayList m_fields = new ArrayList();
        private Hashtable m_byName = new Hashtable();

        public ITRecordSchema()
        {
        }

        public void addFieldSchema(ITFieldSchema fs)
        {
            if (m_byName.ContainsKey(fs.getProgFieldName()))
                throw new MVException(MVErrors.ISCH_NAMEEXISTS, fs.getProgFieldName());
            m_byName.Add(fs.getProgFieldName(), fs);
            m_fields.Add(fs);
        }

        /// <summary>Null when no field has that name.</summary>
        public ITFieldSchema getFieldSchema(string progName)
        {
            return (ITFieldSchema)m_byName[progName];
        }

        /// <summary>Highest field id, -1 for an empty schema; new fields take the next id.</summary>
        public int getMaxFieldId()
        {
            int max = -1;
            foreach (ITFieldSchema fs in m_fields)
                max = Math.Max(max, fs.getFieldId());
            return max;
        }

        /// <summary>
        /// Number of fields from ordinal fromOrdinal on (-1: all), virtual ("vf_") fields only
        /// when inclVirtual. ITRecord.toFlxString gives one value for each of them.
        /// </summary>
        public int getNoFields(int fromOrdinal, bool inclVirtual)
        {
            int n = 0;
            foreach (ITFieldSchema fs in m_fields)
                if (fs.getOrdinal() >= fromOrdinal && (inclVirtual || !fs.isVirtual()))
                    n++;
            return n;
        }

        public IEnumerator GetEnumerator()
        {
            return m_fields.GetEnumerator();
        }

        /// <summary>The field schemas ordered by field id.</summary>
        public IEnumerator GetEnumeratorById()
        {
            ArrayList byId = new ArrayList(m_fields);
            byId.Sort(new FieldIdComparer());
            return byId.GetEnumerator();
        }

        private class FieldIdComparer : IComparer
        {
            public int Compare(object a, object b)
            {
                return ((ITFieldSchema)a).getFieldId().CompareTo(((ITFieldSchema)b).getFieldId());
            }
        }
    }
}
