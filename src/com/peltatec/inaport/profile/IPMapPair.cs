/*
 * Describes one field mapping: a source expression, the input field name, the output field name,
 * an integer flag set, two skip switches and notes. All of these are written to XML as named
 * children and read back with the typed getNode helpers. Unlike the other profile entries, the
 * parsed source expression is not built here. SourceExprStack is a plain property that outside
 * code sets and reads, and it is neither saved nor loaded. Setters for the saved fields are
 * private, leaving the constructors and load as the ways values arrive.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.profile
{
    public class IPMapPair : ConfigBase
    {
        // For field to field mapping.
        private String srcExpr;
        private String inRecFldName;
        private String outRecFldName;
        private int mapFlags; // Used for custom mapping.
        private bool skipSrcBlank;
        private bool skipTargNotBlank;

        private String notes;

        private Stack srcExprStack; // Expression parsed here, on transform init.

        /// <summary>
        /// Strings default to empty, mapFlags to 0 and both skip switches to false, while notes
        /// stays null and getNotes turns that into an empty string.
        /// </summary>
        public IPMapPair()
        {
            srcExpr = "";
            inRecFldName = "";
            outRecFldName = "";
            mapFlags = 0;
            skipSrcBlank = false;
            skipTargNotBlank = false;
        }

        public IPMapPair(String srcExpr, String iName, String oName, int f, bool skipSrc, bool skipTarg, String notes)
        {
            this.srcExpr = srcExpr;
            inRecFldName = iName;
            outRecFldName = oName;
            mapFlags = f;
            skipSrcBlank = skipSrc;
            skipTargNotBlank = skipTarg;
            this.notes = notes;
        }

        public String getSrcExpr() {
            if (srcExpr == null)
                return "";
            return srcExpr;
        }

        private void setSrcExpr(String expr) {
            srcExpr = expr;
        }

        /// <summary>
        /// Holds whatever stack the caller stores; the getter returns null until something is
        /// assigned.
        /// </summary>
        public Stack SourceExprStack {
            get { return srcExprStack; }
            set { srcExprStack = value;}
        }

        public String getInRecFldName()
        {
            if (inRecFldName == null)
                return "";
            return inRecFldName;
        }

        private void setInRecFldName(String iName)
        {
            inRecFldName = iName;
        }

        /// <summary>
        /// Unlike the input-field getter, this returns the field as stored, so a null passed to the
        /// second constructor comes back as null.
        /// </summary>
        public String getOutRecFldName()
        {
            return outRecFldName;
        }

        private void setOutRecFldName(String oName)
        {
            outRecFldName = oName;
        }

        public bool getSkipSrcBlank() { return skipSrcBlank; }
        private void setSkipSrcBlank(bool skip) { skipSrcBlank = skip; }
        public bool getSkipTargNotBlank() { return skipTargNotBlank; }
        private void setSkipTargNotBlank(bool skip) { skipTargNotBlank = skip; }
        public int getFlags() { return mapFlags; }

        public String getNotes()
        {
            if (notes == null)
                return ""; // To stop XML serialiser putting nil="true".
            return notes;
        }

        private void setNotes(String notes)
        {
            this.notes = notes;
        }

        // Save XML.
        public override XmlElement save(XmlDocument doc, String objName)
        {
            XmlElement e = base.save(doc, objName);

            addNode(doc, e, "srcExpr",         srcExpr);
            addNode(doc, e, "inRecFldName",      inRecFldName);
            addNode(doc, e, "outRecFldName",     outRecFldName);
            // mapFlags is passed to addNode as an int and the two switches as bools, and load
            // reads them back with getNodeInt and getNodeBool to match.
            addNode(doc, e, "mapFlags",          mapFlags);
            addNode(doc, e, "skipSrcBlank",      skipSrcBlank);
            addNode(doc, e, "skipTargNotBlank",  skipTargNotBlank);
            addNode(doc, e, "notes",             notes);

            return e;
        }// save(doc, root)

        public override object load(XmlNode root)
        {
            return load(this, root);
        }

        public object load(IPMapPair loadObj, XmlNode root)
        {
            base.load(loadObj, root);

            XmlNodeList nodeList = root.ChildNodes;
            for ( int i = 0; i < nodeList.Count; i++ )
            {
                XmlNode node = nodeList.Item(i);
                String nname = node.Name;

                // The else-if chain stops at the first matching name for each node, and unknown
                // names are skipped. For example, loading an element whose only children are
                // srcExpr and notes into a new IPMapPair keeps mapFlags at 0 and both switches
                // false from the parameterless constructor.
                if ( nname.Equals("srcExpr") )
                {
                    loadObj.srcExpr = getNodeStr(node);
                }
                else 
                if ( nname.Equals("inRecFldName") )
                {
                    loadObj.inRecFldName = getNodeStr(node);
                }
                else
                if ( nname.Equals("outRecFldName") )
                {
                    loadObj.outRecFldName = getNodeStr(node);
                }
                else
                if ( nname.Equals("mapFlags") )
                {
                    loadObj.mapFlags = getNodeInt(node);
                }
                else
                if ( nname.Equals("skipSrcBlank") )
                {
                    loadObj.skipSrcBlank = getNodeBool(node);
                }
                else
                if ( nname.Equals("skipTargNotBlank") )
                {
                    loadObj.skipTargNotBlank = getNodeBool(node);
                }
                else
                if ( nname.Equals("notes") )
                {
                    loadObj.notes = getNodeStr(node);
                }

            }
            return loadObj;

        } // load(root)
    }//IPMapPair

}
