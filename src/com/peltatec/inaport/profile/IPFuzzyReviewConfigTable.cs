using System;
using System.Xml;
using System.Collections;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.profile
{
    /// <summary>
    /// Saved settings for one table shown when reviewing near-duplicate records: its name, key
    /// names and the fields to show. The field list is kept as an ArrayList for editing and copied
    /// into a ConfigVector only for saving.
    /// </summary>
    public class IPFuzzyReviewConfigTable: ConfigBase
    {
        
        private string m_tableName = null;
        private string m_pkName = null;
        private string m_fkName = null;
        private ConfigVector m_cvFieldNames;
        private ArrayList m_alFieldNames;

        public IPFuzzyReviewConfigTable() : base()
        {
            m_cvFieldNames = new ConfigVector();
            m_alFieldNames = new ArrayList();
        }
        
        ///<summary>
        /// This method gets the table name.
        ///</summary>
        ///<return>
        /// tableName.
        ///</return>
        public string getTableName()
        {
            return m_tableName;
        }

        ///<summary>
        /// This method sets the table name.
        ///<param name ="name"> 
        ///  The name of the table. 
        ///</param>
        ///</summary>
        public void setTableName(string name)
        {
            m_tableName = name;
        }

        ///<summary>
        /// This method gets the PK name.
        ///</summary>
        ///<return>
        /// pkName.
        ///</return>
        public string getPKName()
        {
            return m_pkName;
        }


        ///<summary>
        /// This method sets the PK name.
        ///<param name ="pkName"> 
        ///  The name of the PK. 
        ///</param>
        ///</summary>
        public void setPKName(string pkName)
        {
            m_pkName=pkName;
        }

        ///<summary>
        /// This method gets the FK name.
        ///</summary>
        ///<return>
        /// FKName.
        ///</return>
        public string getFKName()
        {
            return m_fkName;
        }

        ///<summary>
        /// This method sets the FK name.
        ///<param name ="name"> 
        ///  The name of the FK. 
        ///</param>
        ///</summary>
        public void setFKName(string name)
        {
            m_fkName=name;
        }

        ///<summary>
        /// This method gets the list of field names.
        ///</summary>        
        public ArrayList getFieldNames()
        {
            return m_alFieldNames;

        }

        /// <summary>
        /// Replaces both lists rather than clearing them, so any list handed out earlier by
        /// getFieldNames is left as it was.
        /// </summary>
        public void clearFieldNames()
        {
            m_cvFieldNames = new ConfigVector();
            m_alFieldNames = new ArrayList();

        }

        public override System.Xml.XmlElement save(XmlDocument doc, string objName)
        {
            // The ConfigVector is rebuilt from the ArrayList on every save, so changes made
            // through getFieldNames are always what gets written. Every entry must be a string, or
            // the cast throws.
            m_cvFieldNames = new ConfigVector();
            for (int i=0; i < m_alFieldNames.Count;i++)
            {
                string sFldName = (string)m_alFieldNames[i];
                m_cvFieldNames.Add(sFldName);
            }
  
            XmlElement retSave = base.save(doc, objName);
            addNode(doc, retSave, "tableName", m_tableName);
            addNode(doc, retSave, "fkName", m_fkName);
            addNode(doc, retSave, "pkName", m_pkName);
            addNode(doc, retSave, "fieldNames", m_cvFieldNames);
            return retSave;
        }

        public override object load(XmlNode root)
        {
            return load(this, root);
        }

        public object load(IPFuzzyReviewConfigTable loadObj, XmlNode root)
        {
            // Reads the base fields into loadObj first, then the fields of this class from the
            // child elements. Elements with other names are ignored, and a missing element leaves
            // that field as it was.
            base.load(loadObj, root);

            XmlNodeList nodes = root.ChildNodes;
            for(int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = nodes.Item(i);
                if (node.Name.Equals("tableName"))
                    loadObj.m_tableName = getNodeStr(node);
                if (node.Name.Equals("pkName"))
                    loadObj.m_pkName = getNodeStr(node);
                if (node.Name.Equals("fkName"))
                    loadObj.m_fkName = getNodeStr(node);
                if (node.Name.Equals("fieldNames"))
                    loadObj.m_cvFieldNames = (ConfigVector) getNodeObj(node);
            }
            // This copies from this object's own vector into this object's list, not loadObj's, so
            // the two only agree when loadObj is this. Field names are appended, so loading twice
            // without clearFieldNames first lists each name twice.
            foreach (String fld in m_cvFieldNames)
            {
                m_alFieldNames.Add(fld);
            }
            return loadObj;
        }

    }
}
