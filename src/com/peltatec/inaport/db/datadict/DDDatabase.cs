namespace com.peltatec.inaport.db.datadict
{
    using System;
    using System.Collections;

    using com.peltatec.utils.config;

    /// <summary>
    /// The logical data dictionary of a connector: a named set of DDTable, found by table name
    /// (ignoring case). Back ends that discover their schema add tables as they go.
    /// </summary>
    public class DDDatabase : ConfigBaseKeyed
    {
        /// <summary>Empty, unnamed dictionary</summary>
        public DDDatabase()
            : this("", "", "")
        {
        }

        public DDDatabase(String dbName, String dbLabel, String dbNotes)
        {
            this.dbName = dbName;
            setKey(dbName);
            this.dbLabel = dbLabel;
            this.dbNotes = dbNotes;
            this.tables = new ConfigVector();
        }

        /// <summary>Null when the dictionary has no such table.</summary>
        public DDTable getTable(String tblName)
        {
            return (DDTable)tables.getElt(tblName);
        }

        public DDTable addTable(String tblName, String tblLabel, String tblNotes)
        {
            return addTable(new DDTable(tblName, tblLabel, tblNotes));
        }

        /// <summary>Adds a log table (see the 5 argument DDTable constructor).</summary>
        public DDTable addTable(String tblName, String physTblName, String indexFilter,
            String tblLabel, String tblNotes)
        {
            return addTable(new DDTable(tblName, physTblName, indexFilter, tblLabel, tblNotes));
        }

        public DDTable addTable(DDTable tbl)
        {
            tables.Add(tbl);
            return tbl;
        }

        private String dbName;
        private String dbLabel;
        private String dbNotes;

        /// <summary>Tables in the order added</summary>
        private ConfigVector tables;
    }
}
