/*
 * Describes one transform step: a check expression, a calculation expression, the name of the
 * field that receives the result, and notes. The texts are saved as XML children and loaded back
 * by name. Each expression is parsed on demand into its own cached Stack the first time
 * getCheckStack or getExprStack is called. The string getters turn null into an empty string, but
 * the stack getters parse the stored fields directly.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using com.peltatec.inaport.parser;

using com.peltatec.utils.config;

namespace com.peltatec.inaport.profile
{
    public class IPFieldTransform : ConfigBase
    {
        private String chkExpr;
        private String calcExpr;
        /// <summary>
        /// Defaults to empty, so getTargFldName and save see a string when only the parameterless
        /// constructor ran; load can still replace it.
        /// </summary>
        private String targetFieldName = "";
        private String notes;


        private Stack checkParseStack; // Set when the transform is added to the pipeline.
        private Stack exprParseStack;

        public IPFieldTransform() { }

        public IPFieldTransform(String chkExpr, String calcExpr, String targFld, String notes)
        {
            this.chkExpr = chkExpr;
            this.calcExpr = calcExpr;
            this.targetFieldName = targFld;
            this.notes = notes;
        }

        public override XmlElement save(XmlDocument doc, String objName)
        {
            XmlElement e = base.save(doc, objName);

            addNode(doc, e, "chkExpr", chkExpr);
            addNode(doc, e, "calcExpr", calcExpr);
            addNode(doc, e, "targetFieldName", targetFieldName);
            addNode(doc, e, "notes", notes);

            return e;
        }// save(doc, root)


        public String getChkExpr()
        {
            if ( chkExpr == null )
                return "";
            return chkExpr;
        }

        public String getCalcExpr()
        {
            if ( calcExpr == null )
                return "";
            return calcExpr;
        }

        public String getTargFldName()
        {
            if (targetFieldName == null)
                return "";
            return targetFieldName;
        }

        public String getNotes()
        {
            if ( notes == null )
                return ""; // To stop XML serialiser putting nil="true".
            return notes;
        }

        public override object load(XmlNode root)
        {
            return load(this, root);
        }

        public object load(IPFieldTransform loadObj, XmlNode root)
        {
            base.load(loadObj, root);

            XmlNodeList nodeList = root.ChildNodes;
            for ( int i = 0; i < nodeList.Count; i++ )
            {
                XmlNode node = nodeList.Item(i);
                // Each expression also accepts an alternate element name: checkString for the
                // check and sourceString for the calculation. If both forms appear, the one later
                // in document order wins because each match overwrites the field.
                if (node.Name.Equals("chkExpr") || node.Name.Equals("checkString"))
                {
                    loadObj.chkExpr = node.InnerText;
                }
                if (node.Name.Equals("calcExpr") || node.Name.Equals("sourceString"))
                {
                    loadObj.calcExpr = node.InnerText;
                }
                if (node.Name.Equals("targetFieldName"))
                {
                    // The target name goes through the getNodeStr helper, while the other texts
                    // take InnerText directly.
                    loadObj.targetFieldName = getNodeStr(node);
                }
                if ( node.Name.Equals("notes") )
                {
                    loadObj.notes = node.InnerText;
                }
            } // Loop through nodes.
            
            return loadObj;

        } // load(root)

        public Stack getExprStack() {
            // The two stacks are cached independently, so calling one getter never parses the
            // other expression, and load clears neither cache.
            if ( exprParseStack == null ) {
                exprParseStack = Parser.getParser().parse(calcExpr);
            }
            return exprParseStack;
        } // getExprStack()

        public Stack getCheckStack() {
            if ( checkParseStack == null ) {
                checkParseStack = Parser.getParser().parse(chkExpr);
            }
            return checkParseStack;
        }// getCheckStack()
    }//IPFieldTransform
}
