using System;

namespace com.peltatec.inaport.profile
{
    /// <summary>
    /// A field value and its text form. DefaultDateFormat and DefaultNumberFormat are the
    /// output formats of the UI settings (UIData sets them) and start with UIData's defaults.
    /// </summary>
    public class ITFieldVal
    {
        /// <summary>The value that stands for a database NULL.</summary>
        public const string NULL_VALUE = "NULL_VALUE";

        public static string DefaultDateFormat = "dd-MMM-yy HH:mm";
        public static string DefaultNumberFormat = "#0.0";

        protected object m_val;

        public object getVal()
        {
            return m_val;
        }

        public virtual void setVal(object val)
        {
            m_val = val;
        }

        public bool isNull()
        {
            return m_val == null || m_val is DBNull || NULL_VALUE.Equals(m_val);
        }

        public bool isString()
        {
            return m_val is string;
        }

        /// <summary>
        /// Never null: a null value gives "". Dates and decimal numbers use the default formats;
        /// whole numbers are written plain, so ids keep their form.
        /// </summary>
        public string getValAsStr()
        {
            if (m_val == null)
                return "";
            if (m_val is DateTime && !String.IsNullOrEmpty(DefaultDateFormat))
                return ((DateTime)m_val).ToString(DefaultDateFormat);
            if ((m_val is double || m_val is float || m_val is decimal) && !String.IsNullOrEmpty(DefaultNumberFormat))
                return ((IFormattable)m_val).ToString(DefaultNumberFormat, null);
            return m_val.ToString();
        }
    }
}
