/*
 * Models one table in a tree of target tables, holding its saved settings and the state it carries
 * while running. save and load persist the table name, operation, error actions, maps, index
 * setup, expressions and child nodes as XML through ConfigBase. Parent links are not stored: load
 * rebuilds them at its end and newKid sets them directly, and upward lookups depend on that. Skip
 * expressions are parsed on first use and cached as stacks. Current keys, match and operation
 * results, current owner and user ids and the per-node counters are runtime values that save does
 * not write.
 */
using System;
using System.Collections;
using System.Xml;
using System.Text;
using log4net;
using com.peltatec.utils;
using com.peltatec.utils.config;
using com.peltatec.inaport.parser;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.datadict;

namespace com.peltatec.inaport.profile
{
    public class IPTableNode : ConfigBase
    {
        private String nodeName;
        private String m_tblName;

        /// <summary>
        /// 0 means the node has no operation of its own, and getOp then returns the parent's value.
        /// </summary>
        private int tableOp = 0;

        /// <summary>
        /// Each is -1 until set or loaded; the node only stores these actions.
        /// </summary>
        private int errAct_NoMatch = -1;
        private int errAct_MultMatch = -1;
        private int errAct_DataErr = -1;

        private bool truncateFlds = false;
        private bool checkTargetDifferent = false;
        /// <summary>
        /// Empty means no skip expression, and getSkipNodeExprStack returns null for it.
        /// </summary>
        private string skipNodeExpr = "";

        /// <summary>
        /// The constructor does not create these maps, so they stay null until set or loaded.
        /// </summary>
        private IPMapVec insertMap;
        private IPMapVec updateMap;
        private IPTableIndexes indexSetup;

        /// <summary>
        /// Also serve as the fallbacks returned by getCurrentSLXOwnerId and getCurrentSLXUserId
        /// while no runtime id is set.
        /// </summary>
        private String ownerSecCode;
        private String defaultUserId;

        /// <summary>
        /// getNodeText appends these in parentheses and compares them with "", so the constructor
        /// sets them to empty rather than leaving them null.
        /// </summary>
        private String dispOwnerName;
        private String dispUserName;

        private bool isPKFldSQLIdentType = false;

        /// <summary>
        /// Not saved; load sets it on each child, and newKid sets it through the constructor.
        /// </summary>
        private IPTableNode parentNode;
        private IPVector children;

        /// <summary>
        /// The parsed form of skipNodeExpr, built on first request and cleared by setSkipNodeExpr.
        /// </summary>
        private Stack m_SkipNodeExprStack;

        /// <summary>
        /// The string forms are not saved; save writes only the vectors, and load converts string
        /// nodes from older documents into one-element vectors.
        /// </summary>
        private string m_preExecExpr;
        private string m_postExecExpr;
        private IPVector m_preExprVec;
        private IPVector m_postExprVec;

        private ITableLogical logTable = null;

        //Previously table def was not set in the node.  It was instead
        //set in the profile on load.  The IPTD wizzard did a loadProfile, then built the
        //node stuff, then saveProfile the things lost their pointers and tables profile
        //nodes were broken.  Now we set the ITable first in dtsgTreeNodes.setDataFlowTargTables()
        private DDTable m_ddTable;
        private bool m_logSkippedRecs = false;

        /// <summary>
        /// Runtime overrides of ownerSecCode and defaultUserId; while they are null, the getters
        /// return the saved values.
        /// </summary>
        private String currentSLXOwnerId;
        private String currentSLXUserId;

        /// <summary>
        /// Runtime values that are not saved; the user id stays -1 until setACCPACUserId is called.
        /// </summary>
        int accpacUserId = -1;
        bool accpacSetPersonAsPrimary = false;

        private string m_tableAlias;

        // The primary key 
        private TablePrimaryKey m_pk;

        /// <summary>
        /// The primary key of the parent
        /// </summary>
        private TablePrimaryKey m_parentPK;

        /// <summary>
        /// How the match turned out
        /// </summary>
        private DBEnums.MatchResult m_matchResult;

        /// <summary>
        /// What happened to this table
        /// </summary>
        private DBEnums.TableOpResult m_tableOpResult;

        private string m_onSkippedExecExpr;
        private Stack m_onSkippedExecExprStack;

        #region Stat Counters
        /// <summary>
        /// Per-run counters, zeroed by the constructor and by resetStats, and not saved.
        /// </summary>
        private int m_inserts;
        private int m_updates;
        private int m_deletes;
        private int m_noMatch;
        private int m_singleMatch;
        private int m_multMatch;
        private int m_dataErrors;
        private int m_nodeSkips;
        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public IPTableNode():this("",null)
        {
        }

        /// <summary>
        /// Constructor that takes the name of the table and the parent node
        /// </summary>
        /// <param name="tableName">Name of the table for this node</param>
        /// <param name="parent">The parent node, or null for a top level node</param>
        public IPTableNode(String tableName, IPTableNode parent)
        {
            // Every new node has children and indexSetup; the maps and expressions stay null.
            children = new IPVector();
            indexSetup = new IPTableIndexes();

            m_tblName = tableName;

            dispOwnerName = "";
            dispUserName = "";

            parentNode = parent;

            accpacUserId = -1;

            resetStats();
        }

        public override System.Xml.XmlElement save( XmlDocument doc, String objName)
        {
 	        XmlElement e = base.save( doc, objName );

            // nodeName is rebuilt from the table name on every save, so a loaded value is replaced
            // the next time the node is saved; for example, table Contact saves as "TableNode:
            // Contact".
            nodeName = "TableNode: " + m_tblName;

            addNode(doc, e, "nodeName", nodeName);
            addNode(doc, e, "tblName", m_tblName);
            addNode(doc, e, "tableOp", tableOp);
            addNode(doc, e, "errAct_NoMatch", errAct_NoMatch);
            addNode(doc, e, "errAct_MultMatch", errAct_MultMatch);
            addNode(doc, e, "errAct_DataErr", errAct_DataErr);
            addNode(doc, e, "truncateFlds", truncateFlds);
            addNode(doc, e, "skipNodeExpr", skipNodeExpr);
            addNode(doc, e, "logSkippedRecs", m_logSkippedRecs);
            addNode(doc, e, "indexSetup", indexSetup);
            addNode(doc, e, "insertMap", insertMap);
            addNode(doc, e, "updateMap", updateMap);
            addNode(doc, e, "ownerSecCode", ownerSecCode);
            addNode(doc, e, "defaultUserId", defaultUserId);
            addNode(doc, e, "dispOwnerName", dispOwnerName);
            addNode(doc, e, "dispUserName", dispUserName);
            addNode(doc, e, "checkTargetDifferent", checkTargetDifferent);
            addNode(doc, e, "isPKFldSQLIdentType", isPKFldSQLIdentType);
            addNode(doc, e, "children", children);
            addNode(doc, e, "tableAlias", m_tableAlias);
            // Saved under the name onSkippedExpr, which load reads back under the same name.
            addNode(doc, e, "onSkippedExpr", m_onSkippedExecExpr);
            
            addNode(doc, e, "preExprVec", m_preExprVec);
            addNode(doc, e, "postExprVec", m_postExprVec);

            return e;
        }

        public override Object load(XmlNode root)
        {
            return load(this, root);
        }

        public Object load(IPTableNode loadObj, XmlNode root )
        {
            // load(root) passes this, so the fields assigned below belong to the same object that
            // is returned as loadObj.
            base.load(loadObj, root);
 
            //load node objects
            XmlNodeList l = root.ChildNodes;
            // Each child node is matched by name; unlisted names are ignored, and a later node
            // with the same name overwrites an earlier one.
            for (int i = 0; i < l.Count; i++)
            {
                XmlNode child = l.Item(i);
                String name = child.Name;

                if (name.Equals("nodeName"))
                {
                    nodeName = getNodeStr(child);
                }
                else if (name.Equals("children"))
                {
                    children = (IPVector)getNodeObj(child);
                }
                else if (name.Equals("tblName"))
                {
                    m_tblName = getNodeStr(child);
                }
                else if (name.Equals("tableOp"))
                {
                    tableOp = getNodeInt(child);
                }
                else if (name.Equals("errAct_NoMatch"))
                {
                    errAct_NoMatch = getNodeInt(child);
                }
                else if (name.Equals("errAct_MultMatch"))
                {
                    errAct_MultMatch = getNodeInt(child);
                }
                else if (name.Equals("errAct_DataErr"))
                {
                    errAct_DataErr = getNodeInt(child);
                }
                else if (name.Equals("indexSetup"))
                {
                    indexSetup = (IPTableIndexes)getNodeObj(child);
                }
                else if (name.Equals("updateMap"))
                {
                    updateMap = (IPMapVec)getNodeObj(child);
                }
                else if (name.Equals("insertMap"))
                {
                    insertMap = (IPMapVec)getNodeObj(child);
                }
                else if (name.Equals("ownerSecCode"))
                {
                    ownerSecCode = getNodeStr(child);
                }
                else if (name.Equals("defaultUserId"))
                {
                    defaultUserId = getNodeStr(child);
                }
                else if (name.Equals("dispOwnerName"))
                {
                    dispOwnerName = getNodeStr(child);
                }
                else if (name.Equals("dispUserName"))
                {
                    dispUserName = getNodeStr(child);
                }
                else if (name.Equals("truncateFlds"))
                {
                    truncateFlds = getNodeBool(child);
                }
                else if (name.Equals("checkTargetDifferent"))
                {
                    checkTargetDifferent = getNodeBool(child);
                }
                else if (name.Equals("isPKFldSQLIdentType"))
                {
                    isPKFldSQLIdentType = getNodeBool(child);
                }
                else if (name.Equals("skipNodeExpr"))
                {
                    skipNodeExpr = getNodeStr(child);
                }
                else if (name.Equals("logSkippedRecs"))
                {
                    m_logSkippedRecs = getNodeBool(child);
                }
                else if (name.Equals("preExecExpr"))
                {
                    // An older document stores a single expression string, which becomes the only
                    // IPFieldTransform in a new vector, the same form preExprVec holds. A
                    // preExprVec node read afterwards replaces this vector.
                    string pre = getNodeStr(child);
                    m_preExprVec = new IPVector();
                    IPFieldTransform fieldTransform = new IPFieldTransform( null, pre, null, null );
                    m_preExprVec.addElement( fieldTransform );
                }
                else if (name.Equals("postExecExpr"))
                {
                    // Same conversion as for preExecExpr; a later postExprVec node replaces the
                    // result.
                    string post = getNodeStr(child);
                    m_postExprVec = new IPVector();
                    IPFieldTransform fieldTransform = new IPFieldTransform( null, post, null, null );
                    m_postExprVec.addElement( fieldTransform );
                }
                else if (name.Equals("tableAlias"))
                {
                    m_tableAlias = getNodeStr(child);
                }
                else if (name.Equals("onSkippedExpr"))
                {
                    m_onSkippedExecExpr = getNodeStr(child);
                }
                else if (name.Equals("preExprVec"))
                {
                    m_preExprVec = (IPVector)getNodeObj(child);
                }
                else if (name.Equals("postExprVec"))
                {
                    m_postExprVec = (IPVector)getNodeObj(child);
                }
            }

            //attach this node as parent of all its kids
            System.Collections.IEnumerator ie = children.GetEnumerator();
            while (ie.MoveNext())
            {
                IPTableNode kid = (IPTableNode)ie.Current;
                kid.setParent(this);
            }

            return loadObj;
        }

        public System.Collections.IEnumerator getKids()
        {
            return children.GetEnumerator();
        }

        public IPTableNode getAncestor(String nodeName)
        {
            // Walks up recursively, compares names case-insensitively and returns the nearest
            // match, never this node itself. For a chain Account > Contact > Address,
            // Address.getAncestor("ACCOUNT") returns the Account node, and the walk returns null
            // once it passes the top.
            if (parentNode == null)
                return null;
            if (parentNode.getTableName().Equals(nodeName, StringComparison.OrdinalIgnoreCase))
                return parentNode;
            return parentNode.getAncestor(nodeName);
        }

        public IPTableNode getDescendent(String tblName)
        {
            // Searches only direct children, case-insensitively, and returns the first match or
            // null; grandchildren are not searched.
            System.Collections.IEnumerator k = children.GetEnumerator(); 
            while (k.MoveNext())
            {
                IPTableNode kid = (IPTableNode)k.Current;
                if (kid.getTableName().Equals(tblName, StringComparison.OrdinalIgnoreCase))
                    return kid;
            }
            return null;
        }

        public IPTableNode getParent()
        {
            return parentNode;
        }

        public IPTableNode getParent( String nodeName )
        {
            // Checks only the immediate parent, not any further ancestors.
            if( parentNode != null && parentNode.getTableName().Equals( nodeName, StringComparison.OrdinalIgnoreCase ) )
                return parentNode;
            return null;
        }

        public void setParent( IPTableNode parent )
        {
            parentNode = parent;
        }

        public String getNodeText()
        {
            // Builds the table name followed by any non-empty owner and user display names in
            // parentheses, separated by a comma and each passed through properCase. Both set gives
            // "Table (Owner, User)", only the user gives "Table (User)", and neither gives just
            // "Table". The display names must not be null here.
            StringBuilder str = new StringBuilder();

            bool parens = false;
            str.Append(properCase( m_tblName) );
            if( !dispOwnerName.Equals("") )
            {
                if( parens )
                    str.Append(", ");
                else
                {
                    str.Append(" (");
                    parens = true;
                }
                str.Append(properCase( dispOwnerName));
            }

            if( !dispUserName.Equals("") )
            {
                if( parens )
                    str.Append(", ");
                else
                {
                    str.Append(" (");
                    parens = true;
                }
                str.Append(properCase( dispUserName));
            }

            if( parens )
            {
                str.Append(")");
            }

            return str.ToString();
        }

        string properCase( string source)
        {
            return IPRegexCache.ProperCase( source );
        }

        /// <summary>
        /// Create a child table node with a given name.  The new node
        /// is added to this nodes children vector.
        /// </summary>
        /// <param name="tableName">Name of table to join from this node's table.</param>
        /// <returns>The newly created IPTableNode object</returns>
        public IPTableNode newKid(String tableName)
        {
            // The constructor records this node as the kid's parent, so the kid can walk upward at
            // once.
            IPTableNode kid = new IPTableNode(tableName, this);
            children.Add(kid);
            return kid;
        }

        /// <summary>
        /// Add an existing IPTableNode as a child of this node.
        /// </summary>
        /// <param name="kid">The child node of this node</param>
        public void addKid(IPTableNode kid)
        {
            // Unlike newKid, this leaves the kid's parent link as it is; call setParent on the kid
            // if it must point here.
            children.Add(kid);
        }

        public void delKid(IPTableNode kid)
        {
            children.removeElement(kid);
        }

        public String getTableName()
        {
            return m_tblName;
        }

        public void setTableName( string fldVal)
        {
            m_tblName = fldVal;
        }

        /// <summary>
        /// Get/set a friendly alias for the destination table.  This name will be used in the mote app to 
        /// mask the real table name. Desination tables in dataflow will view be view as aliases, not real 
        /// DB table names
        /// </summary>
        public string TableAlias
        {
            get { return m_tableAlias; }
            set { m_tableAlias = value; }
        }

        /// <summary>
        /// The primary key assigned by DB
        /// </summary>
        public TablePrimaryKey CurrentPK
        {
            get { return m_pk; }
            set { m_pk = value; }
        }

        /// <summary>
        /// The primary key of the parent
        /// </summary>
        public TablePrimaryKey ParentPK
        {
            get { return m_parentPK; }
            set { m_parentPK = value; }
        }

        /// <summary>
        /// How the match turned out
        /// </summary>
        public DBEnums.MatchResult MatchResult
        {
            get { return m_matchResult; }
            set { m_matchResult = value; }
        }

        /// <summary>
        /// What happened to this table
        /// </summary>
        public DBEnums.TableOpResult TableOpResult
        {
            get { return m_tableOpResult; }
            set { m_tableOpResult = value; }
        }

        public string PreExecExpr
        {
            get { return m_preExecExpr; }
            set { m_preExecExpr = value; }
        }

        public IPVector PreExprVec
        {
            get { return m_preExprVec; }
            set { m_preExprVec = value; }
        }

        public string PostExecExpr
        {
            get { return m_postExecExpr; }
            set { m_postExecExpr = value; }
        }

        public IPVector PostExprVec
        {
            get { return m_postExprVec; }
            set { m_postExprVec = value; }
        }

        public bool LogSkippedRecs
        {
            get { return m_logSkippedRecs; }
            set { m_logSkippedRecs = value; }
        }

        public String getSkipNodeExpr()
        {
            if (skipNodeExpr == null)
                return "";

            return skipNodeExpr;
        }

        public void setSkipNodeExpr(String fldVal)
        {
            skipNodeExpr = fldVal;
            // Clears the cached parse, so the next getSkipNodeExprStack call parses the new text.
            m_SkipNodeExprStack = null;
        }

        public Stack getSkipNodeExprStack()
        {
            // Null or empty text yields null rather than an empty stack, so callers must check for
            // null. Otherwise the stack is parsed once and cached until setSkipNodeExpr runs.
            if (string.IsNullOrEmpty(skipNodeExpr))
            {
                return null;
            }
            if (m_SkipNodeExprStack == null)
            {
                m_SkipNodeExprStack = Parser.getParser().parse(skipNodeExpr);
            }
            return m_SkipNodeExprStack;
        }

        public string OnSkippedExecExpr
        {
            get { return m_onSkippedExecExpr; }
            set { m_onSkippedExecExpr = value; }
        }

        public Stack OnSkippedExecExprStack
        {
            get
            {
                // Same lazy parse as getSkipNodeExprStack: null for empty text, otherwise parsed
                // on the first call and then reused.
                if (string.IsNullOrEmpty(m_onSkippedExecExpr))
                {
                    return null;
                }
                if (m_onSkippedExecExprStack == null)
                {
                    m_onSkippedExecExprStack = Parser.getParser().parse(m_onSkippedExecExpr);
                }
                return m_onSkippedExecExprStack;
            }
        }


        public bool getIsPKFldSQLIdentType()
        {
            return isPKFldSQLIdentType;
        }

        public void setIsPKFldSQLIdentType(bool val)
        {
            isPKFldSQLIdentType = val;
        }

        public String getPhysTableName()
        {
            // When a data dictionary table is set, it supplies the physical name; otherwise the
            // logical table name is returned.
            if (m_ddTable != null)
            {
                return m_ddTable.getPhysTblName();
            }

            return m_tblName;
        }

        public IPTableIndexes getIndexSetup()
        {
            return indexSetup;
        }

        public void setIndexSetup(IPTableIndexes setup)
        {
            indexSetup = setup;
        }

        public int getOp()
        {
            // An op of 0 inherits from the nearest ancestor with a non-zero op. With the root at 2
            // and a child and grandchild at 0, the grandchild returns 2; a root at 0 returns 0.
            if (tableOp == 0 && parentNode != null)
                return parentNode.getOp();
            return tableOp;
        }

        public void setOp(int tableOp)
        {
            this.tableOp = tableOp;
        }

        public IPMapVec getInsertMap()
        {
            return insertMap;
        }

        public void setInsertMap(IPMapVec insertMap)
        {
            this.insertMap = insertMap;
        }

        public IPMapVec getUpdateMap()
        {
            return updateMap;
        }

        public void setUpdateMap(IPMapVec updateMap)
        {
            this.updateMap = updateMap;
        }

        public int getErrAct_NoMatch()
        {
            return errAct_NoMatch;
        }

        public void setErrAct_NoMatch(int action)
        {
            errAct_NoMatch = action;
        }

        public int getErrAct_MultMatch()
        {
            return errAct_MultMatch;
        }

        public void setErrAct_MultMatch(int action)
        {
            errAct_MultMatch = action;
        }

        public int getErrAct_DataErr()
        {
            return errAct_DataErr;
        }

        public void setErrAct_DataErr(int action)
        {
            errAct_DataErr = action;
        }

        public void setTruncateFlds(bool val)
        {
            truncateFlds = val;
        }

        public bool getTruncateFlds()
        {
            return truncateFlds;
        }

        public void setCheckTargetDifferent(bool val)
        {
            checkTargetDifferent = val;
        }

        public bool getCheckTargetDifferent()
        {
            return checkTargetDifferent;
        }

        public void setACCPACUserId(int newUserId)
        {
            accpacUserId = newUserId;
        }

        public int getACCPACUserId()
        {
            return accpacUserId;
        }

        public bool getAccPacSetPersonAsPrimary()
        {
            return accpacSetPersonAsPrimary;
        }

        public void setAccPacSetPersonAsPrimary(bool val)
        {
            accpacSetPersonAsPrimary = val;
        }

        public void setOwnerSecCode(String val)
        {
            ownerSecCode = val;
        }

        public String getOwnerSecCode()
        {
            return ownerSecCode;
        }

        public void setDefaultUserId(String val)
        {
            defaultUserId = val;
        }

        public String getDefaultUserId()
        {
            return defaultUserId;
        }

        public void setDispOwnerName(String val)
        {
            dispOwnerName = val;
        }

        public String getDispOwnerName()
        {
            return dispOwnerName;
        }

        public void setDispUserName(String val)
        {
            dispUserName = val;
        }

        public String getDispUserName()
        {
            return dispUserName;
        }

        public String getCurrentSLXOwnerId()
        {
            // Falls back to the saved owner code until a runtime id is set, and setting null
            // restores the fallback.
            if (currentSLXOwnerId == null)
                return ownerSecCode;
            return currentSLXOwnerId;
        }

        public void setCurrentSLXOwnerId(String ownerId)
        {
            currentSLXOwnerId = ownerId;
        }

        public String getCurrentSLXUserId()
        {
            // Falls back to the saved default user id until a runtime id is set, and setting null
            // restores the fallback.
            if (currentSLXUserId == null)
                return defaultUserId;

            return currentSLXUserId;
        }

        public void setCurrentSLXUserId(String userId)
        {
            currentSLXUserId = userId;
        }

        public ITableLogical getLogTable()
        {
            return logTable;
        }

        public void setLogTable(ITableLogical logTable)
        {
            this.logTable = logTable;
        }

        public DDTable getDDTable()
        {
            return m_ddTable;
        }

        public void setDDTable(DDTable dt)
        {
            m_ddTable = dt;
        }

        /// <summary>
        /// The constructor calls this, and running code can call it to start the counters afresh.
        /// </summary>
        public void resetStats()
        {
            m_inserts = 0;
            m_updates = 0;
            m_deletes = 0;
            m_noMatch = 0;
            m_singleMatch = 0;
            m_multMatch = 0;
            m_dataErrors = 0;
            m_nodeSkips = 0;
        }

        public void incInserts()
        {
            ++m_inserts;
        }

        public int getInserts()
        {
            return m_inserts;
        }

        public void incUpdates()
        {
            ++m_updates;
        }

        public int getUpdates()
        {
            return m_updates;
        }

        public void incDeletes()
        {
            ++m_deletes;
        }

        public int getDeletes()
        {
            return m_deletes;
        }

        public void incNoMatch()
        {
            ++m_noMatch;
        }

        public int getNoMatch()
        {
            return m_noMatch;
        }

        public void incSingleMatch()
        {
            ++m_singleMatch;
        }

        public int getSingleMatch()
        {
            return m_singleMatch;
        }

        public void incMultMatch()
        {
            ++m_multMatch;
        }

        public int getMultMatch()
        {
            return m_multMatch;
        }

        public void incDataErrors()
        {
            ++m_dataErrors;
        }

        public int getDataErrors()
        {
            return m_dataErrors;
        }

        public void incNodeSkips()
        {
            ++m_nodeSkips;
        }

        public int getNodeSkips()
        {
            return m_nodeSkips;
        }

        private static readonly ILog dlog = LogManager.GetLogger("debug." + typeof(IPTableNode).FullName);
    }
}
