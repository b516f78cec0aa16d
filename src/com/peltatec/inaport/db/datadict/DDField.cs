namespace com.peltatec.inaport.db.datadict
{
    using System;

    using com.peltatec.utils.config;

    /// <summary>
    /// A field of a DDTable: logical name (the key), physical column name, label and notes for
    /// display, and type, length and flags once known. A length of 0 means not known.
    /// </summary>
    public class DDField : ConfigBaseKeyed
    {
        public DDField()
            : this("", "", "")
        {
        }

        /// <summary>Field whose physical name is its logical name</summary>
        public DDField(String fldName, String fldLabel, String fldNotes)
            : this(fldName, fldName, fldLabel, fldNotes)
        {
        }

        public DDField(String fldName, String physFldName, String fldLabel, String fldNotes)
            : this(fldName, physFldName, fldLabel, fldNotes, 0)
        {
        }

        public DDField(String fldName, String physFldName, String fldLabel, String fldNotes, int visFlags)
        {
            this.fldName = fldName;
            setKey(fldName);
            this.physFldName = physFldName;
            this.fldLabel = fldLabel;
            this.fldNotes = fldNotes;
            this.visFlags = visFlags;
        }

        /// <summary>Field of a discovered schema, physical name = logical name</summary>
        public DDField(String fldName, String fldLabel, String fldNotes, DBEnums.DataType fldType, int fldLength)
            : this(fldName, fldLabel, fldNotes)
        {
            this.fldType = fldType;
            this.fldLength = fldLength;
        }

        public String getFldName()
        {
            return fldName;
        }

        public String getPhysFldName()
        {
            return physFldName;
        }

        public String getFldLabel()
        {
            return fldLabel;
        }

        public DBEnums.DataType getFldType()
        {
            return fldType;
        }

        public void setFldType(DBEnums.DataType fldType)
        {
            this.fldType = fldType;
        }

        public void setFldLength(int fldLength)
        {
            this.fldLength = fldLength;
        }

        /// <summary>ITRecord.FldFlags bits for the field schema built from this field</summary>
        public long getFldFlags()
        {
            return fldFlags;
        }

        private String fldName;
        private String physFldName;
        private String fldLabel;
        private String fldNotes;
        private int visFlags;
        private DBEnums.DataType fldType;
        private int fldLength;
        private long fldFlags;
    }
}
