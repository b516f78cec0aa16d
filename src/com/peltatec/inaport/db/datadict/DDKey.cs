namespace com.peltatec.inaport.db.datadict
{
    using System;

    using com.peltatec.utils.config;

    /// <summary>
    /// Primary or foreign key of a DDTable. The key expression is an index expression over
    /// #[Field] references (e.g. "#[Comp_CompanyId]"); a foreign key also names the table it
    /// refers to.
    /// </summary>
    public class DDKey : ConfigBaseKeyed
    {
        public DDKey()
            : this("", "", "", "")
        {
        }

        public DDKey(String keyName, String keyLabel, String keyNotes, String keyExpr)
        {
            this.keyName = keyName;
            setKey(keyName);
            this.keyLabel = keyLabel;
            this.keyNotes = keyNotes;
            this.keyExpr = keyExpr;
        }

        public void setKeyNotes(String notes)
        {
            this.keyNotes = notes;
        }

        public String getKeyExpr()
        {
            return keyExpr;
        }

        public void setIsForeignKey(bool isForeignKey)
        {
            this.foreignKey = isForeignKey;
        }

        public String getRelatedTblName()
        {
            return relatedTblName;
        }

        public void setRelatedTblName(String tblName)
        {
            this.relatedTblName = tblName;
        }

        private String keyName;
        private String keyLabel;
        private String keyNotes;
        private String keyExpr;
        private bool foreignKey;
        private String relatedTblName;
    }
}
