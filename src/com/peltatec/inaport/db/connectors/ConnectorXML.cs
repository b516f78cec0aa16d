/*
 * Describes an XML file source for the import engine. The constructor registers ten parameters:
 * first-row names, encoding, moving the file and changing its extension after use, appending to
 * the target, tolerance of missing nodes, and record-shape flags. Typed accessors convert these to
 * and from the stored text. This connector has no connection string and no SQL support, so those
 * calls either throw or report false. Data is reached through a lazily created PhysDBXml, and
 * initTree walks the table node tree depth-first, attaching a logical table from an
 * XmlTableFactory to each node.
 */
using System;
using com.peltatec.utils;
using com.peltatec.inaport.db.xml;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.db.connectors
{
    /// <summary>
    /// Connector to connect to XML files.
    /// </summary>
    public class ConnectorXML : ConnectorBase
    {
        /// <summary>
        /// A plain dictionary returned by getDatabaseDef.
        /// </summary>
        private DDDatabase myDataDic = new DDDatabase();

        /// <summary>
        /// Init our list of connection params
        /// </summary>
        private readonly ConnectorParam[] initParams = {
            new ConnectorParam(ConnectorParam.TYPE_BOOL,
                "firstRowFldNames",
                "First Row Field Names",
                "Defines if the first row has field names "),
            new ConnectorParam(ConnectorParam.TYPE_INT,
                "charEncoding",
                "Character Encoding",
                "The character set the text file is encoded in."),
            new ConnectorParam(ConnectorParam.TYPE_STR,
                "dirFileMoveName",
                "Folder to Move File to",
                "The folder to move the file to after use."),
            new ConnectorParam(ConnectorParam.TYPE_STR,
                "changeExtName",
                "Extension to Change to",
                "The file extension to change the file to after use."),
            new ConnectorParam(ConnectorParam.TYPE_BOOL,
                "dirFileMove",
                "Move File After Use Flag",
                "Flag to indicate whether to move the file after use"),
            new ConnectorParam(ConnectorParam.TYPE_BOOL,
                "changeExt",
                "Change File Ext Flag",
                "Flag to indicate whether to change the file extension after use."),
            new ConnectorParam(ConnectorParam.TYPE_BOOL,
                "allowRecDelimInTextField",
                "Allow record delimiter in text field",
                "Allow record delimiter in text field."),
            new ConnectorParam(ConnectorParam.TYPE_BOOL,
                "allowShortRecs",
                "Allow records shorter than schema",
                "Allow records shorter than schema."),
            new ConnectorParam(ConnectorParam.TYPE_BOOL,
                "appendTarget",
                "Append to target file",
                "Append to target file if it exists."),
            new ConnectorParam(ConnectorParam.TYPE_BOOL,
                "allowMissingNodes",
                "Allow missing nodes",
                "Allow missing nodes in physical structure.")
        };


        /// <summary>
        /// Constructor for this connector.  Sets the key.
        /// </summary>
        public ConnectorXML() : base()
        {

            setKey ("XML");
            for (int i=0; i < initParams.Length; i++) 
            {
                // Each entry is keyed by its own key. The accessors below cast their lookups
                // directly, so they depend on these entries being present.
                m_conParams.put(initParams[i].getKey(), initParams[i]);
            }
        }

        /// <summary>
        /// Deep copy the connector
        /// </summary>
        /// <returns></returns>
        public override object deepCopy()
        {
            // The base class makes the copy, and the cast checks the result type.
            return (ConnectorXML)base.deepCopy();
        }

        public override int getID()
        {
            return 1450;
        }

        public override string getTypeDesc()
        {
            return "Connect to XML files";
        }

        public override string getTypeNotes()
        {
            return "";
        }

        public override int getDSType()
        {
            return DSO_FILE;
        }

        /// <summary>
        /// Bombs, as not implemented for text
        /// </summary>
        public override IntToStr[] getDSList()
        {
            // Always throws, because a file source has no list to choose from.
            throw new MVException(MVErrors.NOTIMPLEMENTED, new string[] { "ConnectorXML.getDSList" });
        }

        public override string getDSDesc()
        {
            return "Enter the full path to the text file containing the required data";
        }

        public override string getDefaultFileExt()
        {
            return "xml";
        }

        public override string getDefaultFileFilter()
        {
            return "XML Files (*.xml)|*.xml|All files (*.*)|*.*";
        }

        public string getDBDesc()
        {
            return "No database information required for XML files";
        }

        /// <summary>
        /// Text files don't support DB transactions
        /// </summary>
        /// <returns></returns>
        public override bool supportsTransactions()
        {
            return false;
        }

        /// <summary>
        /// Stores the number as text, which getCharEncoding parses back.
        /// </summary>
        public void setCharEncoding(int val)
        {
            ((ConnectorParam)m_conParams.get("charEncoding")).setValue(val.ToString());
        }

        public int getCharEncoding()
        {
            // Null or empty text gives -1. Non-numeric text makes Convert.ToInt32 throw a
            // FormatException.
            string stmp = ((ConnectorParam)m_conParams.get("charEncoding")).getValue();
            if (null != stmp && stmp.Length > 0)
            {
                return Convert.ToInt32(stmp);
            }
            return -1;
        }

        public void setDirFileMoveName(string val)
        {
            ((ConnectorParam)m_conParams.get("dirFileMoveName")).setValue(val);
        }

        public string getDirFileMoveName()
        {
            return ((ConnectorParam)m_conParams.get("dirFileMoveName")).getValue();
        }

        public void setChangeExtName(string val)
        {
            ((ConnectorParam)m_conParams.get("changeExtName")).setValue(val);
        }

        public string getChangeExtName()
        {
            return ((ConnectorParam)m_conParams.get("changeExtName")).getValue();
        }

        /// <summary>
        /// Flags are stored as True or False, the text that bool.ToString produces and
        /// Boolean.Parse reads back. The other flag setters store values the same way.
        /// </summary>
        public void setDirFileMove(bool val)
        {
            ((ConnectorParam)m_conParams.get("dirFileMove")).setValue(val.ToString());
        }

        public bool getDirFileMove()
        {
            // Empty or unset text means false. Any text other than a true/false word, in any case,
            // makes Boolean.Parse throw a FormatException. The same rule holds for the other flag
            // getters.
            string stmp = ((ConnectorParam)m_conParams.get("dirFileMove")).getValue();
            if (null != stmp && stmp.Length > 0)
            {
                return Boolean.Parse(stmp);
            }
            return false;
        }

        public void setChangeExt(bool val)
        {
            ((ConnectorParam)m_conParams.get("changeExt")).setValue(val.ToString());
        }

        public bool getChangeExt()
        {
            string stmp = ((ConnectorParam)m_conParams.get("changeExt")).getValue();
            if (null != stmp && stmp.Length > 0)
            {
                return Boolean.Parse(stmp);
            }
            return false;
        }

        /// <summary>
        /// Returns appendTarget flag
        /// </summary>
        public bool getAppendTarget()
        {
            string stmp = ((ConnectorParam)m_conParams.get("appendTarget")).getValue();
            if (null != stmp && stmp.Length > 0)
            {
                return Boolean.Parse(stmp);
            }
            return false;
        }
        /// <summary>
        /// Sets appendTarget flag to true or false
        /// </summary>
        /// <param name="val"></param>
        public void setAppendTarget(bool val)
        {
            ((ConnectorParam)m_conParams.get("appendTarget")).setValue(val.ToString());
        }

        /// <summary>
        /// Returns allowMissingNodes flag
        /// </summary>
        /// <returns></returns>
        public bool getAllowMissingNodes()
        {
            string stmp = ((ConnectorParam)m_conParams.get("allowMissingNodes")).getValue();
            if (null != stmp && stmp.Length > 0)
            {
                return Boolean.Parse(stmp);
            }
            return false;
        }
        /// <summary>
        /// Sets allowMissingNodes flag to true or false
        /// </summary>
        /// <param name="val"></param>
        public void setAllowMissingNodes(bool val)
        {
            ((ConnectorParam)m_conParams.get("allowMissingNodes")).setValue(val.ToString());
        }

        public override string getServerSchemaConStr()
        {
            // Files have no server-level schema, so this always throws.
            throw new MVException(MVErrors.NOTIMPLEMENTED, new string[] { "ConnectorXML.getServerSchemaConStr" });
        }

        public override string getDatabaseSchemaConStr()
        {
            // This calls getDataConStr, so it also throws.
            return getDataConStr();
        }

        public override string getDataConStr()
        {
            throw new MVException(MVErrors.NOTIMPLEMENTED, new string[] { "ConnectorXML.getDataConStr" });
        }

        public override DDDatabase getDatabaseDef()
        {
            return myDataDic;
        }

        public override bool includeSystemTables()
        {
            return true;
        }

        /// <summary>
        /// Additional formatting.  
        /// </summary>
        /// <param name="tableName"> The name of the table</param>
        /// <returns></returns>
        public override string formatTableName(string tableName)
        {
            // Table names are used exactly as given, with no quoting or prefix added.
            return tableName;
        }


        public override bool readyToConnect()
        {
            // Ready once a file path is set as the base server name.
            if (!(getBaseServerName().Equals("")))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Return an actual PhysDB connection instance
        /// </summary>
        /// <returns></returns>
        public override PhysDB getPhysDB()
        {
            if (m_physDB == null)
            {
                // One PhysDBXml per connector is created on first use and then reused.
                m_physDB = new PhysDBXml(this);
            }
            return m_physDB;
        }

        /// <summary>
        /// XML files don't support SQL interface
        /// </summary>
        /// <returns></returns>
        public override bool supportsSQLInterface()
        {
            // Reports false, so this source does not take part in SQL statement building.
            return false;
        }

        /// <summary>
        /// Our implementation of CON_initTree
        /// </summary>
        protected override void initTree(IPTableNode node)
        {
            if (dlog.IsDebugEnabled)
            {
                dlog.Debug("initTree:");
            }

            IPTableNode childNode;
            ITableLogical logTab;
            
            // A new XmlTableFactory is created for every node visited, because getTableFactory
            // does not cache one.
            logTab = getTableFactory().getLogicalTable(node, this);
            node.setLogTable(logTab);
            

            // get the children of node now
            System.Collections.IEnumerator e = node.getKids();
            // Pre-order walk: each node gets its logical table before its children are processed,
            // and the recursion goes as deep as the tree.
            while(e.MoveNext())
            {
                childNode = (IPTableNode)e.Current;
                initTree(childNode);
            }
        }


        public override TableFactory getTableFactory()
        {
            // Returns a new instance on each call.
            return new XmlTableFactory();
        }
    }
}
