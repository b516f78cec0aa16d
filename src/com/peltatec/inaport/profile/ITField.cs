/*
 * Holds one record field's value together with its schema and dirty state, with ITFieldVal storing
 * the value and giving its text form. The constructor takes the starting dirty state, setVal and
 * setValAsStr mark the field dirty, and setDirty and clearDirty set the flag directly. The typed
 * getters convert the stored value and turn any conversion failure into an MVException that names
 * the field's program name.
 */
using System;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.profile
{
    /// <summary>
    /// One field of an ITRecord: its value, its schema and a dirty flag. Setting a value marks the
    /// field dirty; physical tables write only dirty fields, so clearDirty suppresses a write.
    /// </summary>
    public class ITField : ITFieldVal
    {
        private int m_fieldId;
        private ITFieldSchema m_schema;
        private bool m_dirty;

        public FieldMapOptions FieldMapOptions { get; set; }
        public bool IsForeignKey { get; set; }

        internal ITField(int fieldId, ITFieldSchema schema, object val, bool dirty)
        {
            m_fieldId = fieldId;
            m_schema = schema;
            m_val = val;
            // ITRecord passes false here for values read from a data source, so those values are
            // not written back unless changed.
            m_dirty = dirty;
            // Starts as a fresh instance so callers can read it before assigning one.
            FieldMapOptions = new FieldMapOptions();
        }

        public int getFieldId()
        {
            return m_fieldId;
        }

        public ITFieldSchema getFieldSchema()
        {
            return m_schema;
        }

        public override void setVal(object val)
        {
            m_val = val;
            m_dirty = true;
        }

        public void setValAsStr(string val)
        {
            setVal(val);
        }

        public bool isDirty()
        {
            return m_dirty;
        }

        public void setDirty(bool dirty)
        {
            m_dirty = dirty;
        }

        public void clearDirty()
        {
            m_dirty = false;
        }

        public DateTime getDate()
        {
            // A DateTime value is returned as is, without going through conversion.
            if (m_val is DateTime)
                return (DateTime)m_val;
            try
            {
                // A null value gives DateTime.MinValue here, while DBNull or unparsable text
                // throws and becomes the error below.
                return Convert.ToDateTime(m_val);
            }
            catch (Exception)
            {
                throw new MVException(MVErrors.IFLD_NOTDATETYPE, m_schema.getProgFieldName());
            }
        }

        public double getDbl()
        {
            try
            {
                // A null value converts to 0 and does not raise the error.
                return Convert.ToDouble(m_val);
            }
            catch (Exception)
            {
                throw new MVException(MVErrors.IFLD_NOTNUMTYPE, m_schema.getProgFieldName());
            }
        }

        public bool getBool()
        {
            try
            {
                return Convert.ToBoolean(m_val);
            }
            catch (Exception)
            {
                // Unlike the other getters, this error also carries the value's text form.
                throw new MVException(MVErrors.IFLD_NOTBOOLTYPE, m_schema.getProgFieldName(), getValAsStr());
            }
        }
    }
}
