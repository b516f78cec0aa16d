namespace com.peltatec.inaport.db.datadict
{
    using System;
    using System.Collections;
    using System.Text.RegularExpressions;

    using com.peltatec.utils.config;

    using log4net;

    /// <summary>
    /// A logical and physical description of a table in the database. This
    /// has a name that can be used to refer to logical tables in queries.
    /// It may also refer to a suffixed version of tables that are in the
    /// form of a log table. (Resulting query will pick up the correct physical table).
    /// <para>
    /// The description contains a selection of fields that represent the 
    /// logical columns in the table and can be used in query constructs.
    /// These fields can be used dynamically to parameterize conditions and
    /// display information about the tables in a database. 
    /// </para>
    /// </summary>
    public class DDTable : ConfigBaseKeyed
    {
        /// <summary>
        /// Default constructor, creates an unnamed table
        /// </summary>
        public DDTable()
            : this("", "", "")
        {
        }

        /// <summary>
        /// Single table data item with its collection of fields. This should
        /// be the logical name of a table, without physical suffix.
        /// </summary>
        /// <param name="tblName">Name of the logical database table.</param>
        /// <param name="tblLabel">Short, user friendly label for the table</param>
        /// <param name="tblNotes">Longer notes on how to use table fields in queries</param>
        public DDTable(String tblName, String tblLabel, String tblNotes)
        {
            this.tblName    = tblName;
            setKey(tblName);
            // By default the physical name is the logical name; the log table constructor replaces
            // it afterwards.
            this.physTblName   = tblName;
            // Empty filter means no index suffix; only the log table constructor sets one.
            this.indexFilter   = "";
            setKey(tblName);
            this.tblLabel   = tblLabel;
            this.tblNotes   = tblNotes;

            // Only the log table constructor sets this to true. setIsLogTable can change it later,
            // independently of the physical name and filter.
            m_isLogTable = false;
            // Fields and foreign keys start empty rather than null, so enumerating and adding work
            // on a new table. The primary key stays null until setPrimKey is called.
            this.fields     = new ConfigVector();
            this.foreignKeys = new ConfigVector();
        }

        /// <summary>
        /// Physical (log) table constructor
        /// </summary>
        /// <param name="tblName">logical table name</param>
        /// <param name="physTableName">database table name</param>
        /// <param name="indexFilter">index selection suffix</param>
        /// <param name="tblLabel">label for display</param>
        /// <param name="tblNotes">notes for display</param>
        public DDTable(String tblName, String physTableName, String indexFilter, String tblLabel, String tblNotes)
            : this(tblName, tblLabel, tblNotes)
        {
            if (dlog.IsDebugEnabled) dlog.Debug("ctor: tableName: " + tblName);
            this.physTblName = physTableName;
            this.indexFilter = indexFilter;
            m_isLogTable = true;
        }

        /// <summary>Name of table</summary>
        public String getTblName()
        {
            return tblName;
        }

        /// <summary>Name of table</summary>
        public void setTblName(String name)
        {
            // The key set in the constructor is not updated, so lookups by key still use the old
            // name.
            this.tblName = name;
        }

        /// <summary>Physical name of table</summary>
        public String getPhysTblName()
        {
            return physTblName;
        }

        /// <summary>Set physical name of table</summary>
        public void setPhysTblName(String name)
        {
            this.physTblName = name;
        }

        /// <summary>Suffix used to define index based log table</summary>
        public String getIndexFilter()
        {
            return indexFilter;
        }

        /// <summary>Set suffix used to define index based log table</summary>
        public void setIndexFilter(String filter)
        {
            indexFilter = filter;
        }

        /// <summary>Check if this is an index based log table</summary>
        public bool isLogTable()
        {
            return m_isLogTable;
        }

        /// <summary>Set log table indicator</summary>
        public void setIsLogTable(bool isLogTable)
        {
            m_isLogTable = isLogTable;
        }

        /// <summary>Label of this table</summary>
        public String getTblLabel()
        {
            return tblLabel;
        }

        /// <summary>Set label of this table</summary>
        public void setTblLabel(String label)
        {
            this.tblLabel = label;
        }

        /// <summary>Get the notes for this table</summary>
        public String getTblNotes()
        {
            return tblNotes;
        }

        /// <summary>Set the notes for this table</summary>
        public void setTblNotes(String notes)
        {
            this.tblNotes = notes;
        }

        /// <summary>Access field by ordered index</summary>
        public DDField getField(int index)
        {
            return (DDField)fields.getElt(index);
        }

        /// <summary>Access field by name</summary>
        public DDField getField(String fldName)
        {
            return (DDField)fields.getElt(fldName);
        }

        /// <summary>
        /// Null unless setPrimKey has been called.
        /// </summary>
        public DDKey getPrimKey()
        {
            return primKey;
        }

        public void setPrimKey(DDKey primKey)
        {
            this.primKey = primKey;
        }

        /// <summary>
        /// Keys are appended in call order and duplicates are not checked. The same key is returned
        /// so calls can be chained.
        /// </summary>
        public DDKey addForeignKey(DDKey foreignKey)
        {
            foreignKeys.Add(foreignKey);
            return foreignKey;
        }

        /// <summary>Enumerate the different fields of this table</summary>
        public IEnumerator enumFields()
        {
            return fields.GetEnumerator();
        }

        /// <summary>
        /// Create and save a field of this table.
        /// </summary>
        /// <param name="fldName">Logical name of field</param>
        /// <param name="physFldName">Physical name of field</param>
        /// <param name="fldLabel">Short label for the field</param>
        /// <param name="fldNotes">Longer description of the field, as used in queries</param>
        public DDField addField(String fldName, String physFldName,
            String fldLabel, String fldNotes)
        {
            DDField fld;
            fld = new DDField(fldName, physFldName, fldLabel, fldNotes);
            // Fields are kept in insertion order, which is the order used by getField(int) and the
            // logical to physical rewrite.
            fields.Add(fld);
            return fld;
        }

        public DDField addField(String fldName, String physFldName,
            String fldLabel, String fldNotes, int visFlags)
        {
            DDField fld;
            fld = new DDField(fldName, physFldName, fldLabel, fldNotes, visFlags);
            fields.Add(fld);
            return fld;
        }

        /// <summary>
        /// Physical field name is left to DDField; this table does not set it.
        /// </summary>
        public DDField addField(String fldName,
            String fldLabel, String fldNotes)
        {
            DDField fld;
            fld = new DDField(fldName, fldLabel, fldNotes);
            fields.Add(fld);
            return fld;
        }

        /// <summary>
        /// The caller's field object is stored as is, not copied.
        /// </summary>
        public void addField(DDField newFld)
        {
            fields.Add(newFld);
        }

        /// <summary>Enumerate the foreign keys of this table</summary>
        public IEnumerator enumForeignKeys()
        {
            return foreignKeys.GetEnumerator();
        }

        /// <summary>
        /// Returns the foreign key of this table that refers to the named parent table.
        /// </summary>
        public DDKey getForeignKeyFor(string parentTblName)
        {
            IEnumerator vEnum;
            DDKey key;

            vEnum = foreignKeys.GetEnumerator();
            while (vEnum.MoveNext())
            {
                key = (DDKey)vEnum.Current;
                // Parent table names match without regard to case. The first matching foreign key
                // is returned, so a second key to the same parent is never found here. A key whose
                // related table name is null throws on this call.
                if (key.getRelatedTblName().Equals(parentTblName, StringComparison.OrdinalIgnoreCase))
                    return key;
            }
            // Null means there is no foreign key to that parent table.
            return null;
        }

        /// <summary>
        /// Turns logical field names in a query expression into the physical column names of this
        /// log table.
        /// </summary>
        public String logExprToPhys(String logExpr)
        {
            IEnumerator vEnum;
            DDField fld;
            String physExpr = logExpr;

            // Only log tables are rewritten; for any other table the expression comes back
            // unchanged, even when its logical and physical field names differ.
            if (m_isLogTable)
            {
                vEnum = fields.GetEnumerator();
                while (vEnum.MoveNext())
                {
                    fld = (DDField)vEnum.Current;
                    // Replacement matches whole names in field order, so a logical name that is
                    // only part of a longer name is left alone. A physical name produced by an
                    // earlier field can still be rewritten by a later field of that name.
                    physExpr = Regex.Replace(physExpr,
                        @"(?<!\w)" + Regex.Escape(fld.getFldName()) + @"(?!\w)",
                        fld.getPhysFldName().Replace("$", "$$"));
                }
            }
            return physExpr;
        } // logExprToPhys

        /// <summary>Collection of fields for this table</summary>
        private ConfigVector fields;

        /// <summary>Primary key</summary>
        private DDKey primKey;

        /// <summary>Collection of foreign keys for this table</summary>
        private ConfigVector foreignKeys;

        /// <summary>Logical name of the table</summary>
        private String tblName;

        /// <summary>Physical name of the table</summary>
        private String physTblName;

        /// <summary>Suffix used to define index based log table</summary>
        private String indexFilter;

        /// <summary>Descriptive short label for the table</summary>
        private String tblLabel;

        /// <summary>Descriptive long notes for the table</summary>
        private String tblNotes;

        /// <summary>Flag for index based log tables</summary>
        private bool m_isLogTable;

        /// <summary>
        /// Logs under a "debug." prefixed name, so this trace can be switched on apart from the
        /// class's normal logging.
        /// </summary>
        private static ILog dlog = LogManager.GetLogger("debug." + typeof(DDTable).FullName);

    }
}
