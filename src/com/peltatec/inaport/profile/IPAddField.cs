/*
 * Holds one added field for a profile: a name, an initial-value formula text and free notes, which
 * are written to and read back from XML through the ConfigBase save/load pair. save builds the
 * base element first and then appends one child element per field. load walks the child elements
 * and copies each one whose name matches. The formula is parsed only on the first getParseStack
 * call and kept after that, so load should run before that call.
 */
using System;
using System.Collections;

using System.Xml;
using System.Collections.Generic;
using System.Xml.Serialization;

using com.peltatec.inaport.parser;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.profile
{
    public class IPAddField : ConfigBase
    {
        private String name;
        private String initVal;
        private Stack parseStack; // Formula parsed here, when profile loaded.
        private String notes = "";

        public IPAddField() { }

        public IPAddField(String name, String initVal, String notes)
        {
            this.name = name;
            this.initVal = initVal;
            this.notes = notes;
        }

        // Save XML.
        public override XmlElement save(XmlDocument doc, String objName)
        {
            XmlElement e = base.save(doc, objName);

            addNode(doc, e, "name",     name);
            addNode(doc, e, "initVal",  initVal);
            addNode(doc, e, "notes",    notes);

            return e;
        }// save(doc, root)

        public override object load(XmlNode root)
        {
            // The one-argument override passes this instance as the target, so the overload below
            // fills the same object it returns.
            return load(this, root);
        }

        public object load(IPAddField loadObj, XmlNode root)
        {
            base.load(loadObj, root);

            XmlNodeList nodeList = root.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode node = nodeList.Item(i);
                String nname = node.Name;

                // Children are matched by exact, case-sensitive element name. An unknown name is
                // skipped, and an absent one leaves the field at its earlier value, such as the
                // empty notes default.
                if (nname.Equals("name"))
                {
                    loadObj.name = node.InnerText;
                }
                else if (nname.Equals("initVal"))
                {
                    loadObj.initVal = node.InnerText;
                }
                else if (nname.Equals("notes"))
                {
                    loadObj.notes = node.InnerText;
                }

            } // Loop through nodes.
            
            return loadObj;
        } // load(XmlNode root)

        public String getName() { return name; }
        public String getInitVal() { return initVal; }

        public String getNotes()
        {
            if (notes == null)
                return ""; // To stop XML serialiser putting nil="true".
            return notes;
        }

        public Stack getParseStack()
        {
            // The stack is parsed lazily and cached, and nothing here clears it, so a later load
            // that changes initVal still gets the stack from the earlier text.
            if (parseStack == null)
            {
                parseStack = Parser.getParser().parse(initVal);
            }
            return parseStack;
        } // getParseStack()

    }// AddField
}
