using System;
using System.Data;
using com.peltatec.inaport.db;

namespace com.peltatec.inaport.profile
{
    /// <summary>
    /// Description of one field of a record: id, position (ordinal), length, label, program name,
    /// type and flags (ITRecord.FldFlags bits). A length of 0 means the length is not known.
    /// </summary>
    public class ITFieldSchema
    {
        private int m_fieldId;
        private int m_fldLen;
        private int m_ordinal;
        private string m_label;
        private string m_progName;
        private DBEnums.DataType m_type;
        private long m_flags;

        public ITFieldSchema(int fieldId, int fldLen, int ordinal, string label, string progName,
            DBEnums.DataType type, long flags)
        {
            m_fieldId = fieldId;
            m_fldLen = fldLen;
            m_ordinal = ordinal;
            m_label = label;
            m_progName = progName;
            m_type = type;
            m_flags = flags;
        }

        public ITFieldSchema(int fieldId, int ordinal, string label, string progName,
            DBEnums.DataType type, long flags)
            : this(fieldId, 0, ordinal, label, progName, type, flags)
        {
        }

        /// <summary>
        /// Field of a DataTable column: the ordinal is also the field id.
        /// </summary>
        public ITFieldSchema(int ordinal, long flags, DataColumn col)
            : this(ordinal, col.MaxLength, ordinal, col.Caption, col.ColumnName,
                DBEnums.StringToDataType(col.DataType.FullName), flags)
        {
        }

        public int getFieldId()
        {
            return m_fieldId;
        }

        public int getFldLength()
        {
            return m_fldLen;
        }

        internal int getOrdinal()
        {
            return m_ordinal;
        }

        public string getProgFieldName()
        {
            return m_progName;
        }

        public DBEnums.DataType getType()
        {
            return m_type;
        }

        /// <summary>Virtual ("vf_") fields exist only in the program and are never written.</summary>
        internal bool isVirtual()
        {
            return m_progName != null && m_progName.StartsWith("vf_");
        }
    }
}
