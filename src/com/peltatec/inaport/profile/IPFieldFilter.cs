/*
 * Stores a filter expression text and notes for a profile and round-trips them through XML with
 * the ConfigBase helpers. save writes filExpr and notes children under the base element, and load
 * reads the same names back.
 */
using System;
using System.Xml;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.profile
{
    public class IPFieldFilter : ConfigBase
    {
        private String filExpr;
        private String notes;

        public IPFieldFilter() { }

        public IPFieldFilter(String expr, String notes)
        {
            filExpr = expr;
            this.notes = notes;
        }

        public String getExpr() { return filExpr; }

        /// <summary>
        /// Unlike IPAddField, notes here start as null when the parameterless constructor is used,
        /// so this guard is what yields an empty string.
        /// </summary>
        public String getNotes()
        {
            if (notes == null)
                return "";  // To stop XML serialiser putting nil="true".
            return notes;
        }

        // Save XML.
        public override XmlElement save(XmlDocument doc, String objName)
        {
            XmlElement e = base.save(doc, objName);

            addNode(doc, e, "filExpr", filExpr);
            addNode(doc, e, "notes",   notes);

            return e;
        }// save(doc, root)

        public override object load(XmlNode root)
        {
            return load(this, root);
        }

        public object load(IPFieldFilter loadObj, XmlNode root)
        {
            base.load(loadObj, root);

            XmlNodeList nodeList = root.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode node = nodeList.Item(i);
                // Separate if tests give the same result as else-if because a node has one name.
                // Other children are ignored, and a missing child leaves its field unchanged.
                if (node.Name.Equals("filExpr"))
                {
                    loadObj.filExpr = node.InnerText;
                }
                if (node.Name.Equals("notes"))
                {
                    loadObj.notes = node.InnerText;
                }
                
            }
            return loadObj;

        } // load(root)
    }//IPFieldFilter
}
