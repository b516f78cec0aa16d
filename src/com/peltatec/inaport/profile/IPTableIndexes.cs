/*
 * Holds the record-matching setup for one target table and reads and writes it as XML through the
 * ConfigBase helpers. The match type decides which other settings apply: key and foreign-key
 * expressions for standard matching, SQL clauses for SQL matching, a file name for external
 * matching, and cluster and fuzzy maps with score bounds and a review config for fuzzy matching.
 * ToString reflects the same split. save writes every field under a fixed node name, and load
 * reads those names back. load also turns older boolean flag nodes into a match type. Fuzzy bounds
 * are kept as whole percentages and exposed as fractions.
 */
using System;
using System.Xml;
using com.peltatec.utils;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.profile
{
    public class IPTableIndexes : ConfigBase
    {
        /// <summary>
        /// One of the MATCHTYPE_ constants. A new instance starts with no matching, but load starts
        /// from standard matching instead.
        /// </summary>
        private int m_matchType = MATCHTYPE_NONE;
        private string pkExpr;
        private string childKeyExpr;
        private IPIndexMap fkMap;
        private string extMatchFileName;
        private string m_fkSql = "";

        /// <summary>
        /// Defaults to true and is saved and loaded under the node name UseTargCon.
        /// </summary>
        private bool m_useTargCon = true;
        private string m_Sql = "";
        private IPIndexMap m_clusterMap = null;
        private IPIndexMap m_fuzzyMap = null;

        /// <summary>
        /// Fuzzy score bounds are stored as whole percentages and the getters divide by SCALE, so
        /// the defaults 85 and 95 read as 0.85 and 0.95.
        /// </summary>
        private int m_lower = 85;
        private int m_upper = 95;
        /// <summary>
        /// Converts between the stored whole percentages and the fractions that the fuzzy getters
        /// and setters use.
        /// </summary>
        private const double SCALE = 100.0;
        private IPFuzzyReviewConfig m_fuzzyConfig;

        /// <summary>
        /// Saved and loaded under the node name userReviewMode rather than the field's own name, so
        /// save and load must keep that name in step.
        /// </summary>
        private int m_userReview = 30;

        private IPVector userIndexes;

        /// <summary>
        /// Pairs each match type constant with a display label; ToString looks up the current
        /// type's label here.
        /// </summary>
        public static readonly IntToStr[] m_matchTypes = new IntToStr[]
        {
            new IntToStr( MATCHTYPE_NONE, "No matching"),
            new IntToStr( MATCHTYPE_STD, "Standard matching"),
            new IntToStr( MATCHTYPE_FUZZY, "Fuzzy matching"),
            new IntToStr( MATCHTYPE_SQL, "SQL matching"),
            new IntToStr( MATCHTYPE_EXT, "External - use external match file" )
        };

        /// <summary>
        /// A subset offering only no matching and standard matching.
        /// </summary>
        public static readonly IntToStr[] m_matchTypesStdLic = new IntToStr[]
        {
             new IntToStr( MATCHTYPE_NONE, "No matching"),
             new IntToStr( MATCHTYPE_STD, "Standard matching"),
          };

        /// <summary>
        /// A subset offering only no matching.
        /// </summary>
        public static readonly IntToStr[] m_matchTypesNone = new IntToStr[]
        {
             new IntToStr( MATCHTYPE_NONE, "No matching")
        };

        public const int MATCHTYPE_NONE = 1;
        public const int MATCHTYPE_STD = 10;
        public const int MATCHTYPE_FUZZY = 20;
        public const int MATCHTYPE_SQL = 30;
        public const int MATCHTYPE_EXT = 40;
        
        public static IntToStr[] getMatchTypes() 
        {
            return m_matchTypes;
        }

        public static IntToStr[] getMatchTypesStdLic()
        {
            return m_matchTypes;
        }

        public static IntToStr[] getMatchTypesNone()
        {
            return m_matchTypesNone;
        }

        public int getMatchType()
        {
            return m_matchType;
        }

        public void setMatchType(int matchType)
        {
            m_matchType = matchType;
        }

        
        public string getPKExpr()
        {
            return pkExpr;
        }

        public void setPKExpr(string pkExp)
        {
            pkExpr = pkExp;
        }

        public string getChildKeyExpr()
        {
            return childKeyExpr;
        }

        public void setChildKeyExpr(string childKeyExp)
        {
            childKeyExpr = childKeyExp;
        }

        public IPTableIndexes()
        {
            pkExpr = "";
            fkMap = new IPIndexMap();
            userIndexes = new IPVector();
            m_fuzzyConfig = new IPFuzzyReviewConfig();
            extMatchFileName = "";
            m_Sql = "";
        }

        public override string ToString()
        {
            String nl = Environment.NewLine;
            // Starts with the match type label and the primary key expression; further lines
            // depend on which maps are set and on the match type.
            String tString = "IPTableIndexes:  Match type is " + IntToStr.findStr( m_matchType, m_matchTypes ) + nl +
                "    pkExpr = " + getPKExpr();

            // The constructor creates fkMap, but setFKMap or load can leave it null, so it is
            // checked before its expressions are read.
            if( getFKMap() == null )
            {
                tString = tString + nl +
                    "    fkMap is NULL";
            }
            else
            {
                tString = tString + nl +
                "    fkExpr.source = " + getFKMap().getSrcExpr() + "    fkExpr.target = " + getFKMap().getTargExpr();
            }

            // SQL, external and fuzzy settings are printed only for their own match type; no
            // matching and standard matching add nothing beyond the keys.
            if ( m_matchType == MATCHTYPE_SQL)
            {
                tString = tString + nl + 
                    "    sql = " + getSql() + "    fkSql = " + getFkSql();
            }

            if (m_matchType == MATCHTYPE_EXT)
            {
                tString = tString + nl + "    ExtMatchFileName = " + getExtMatchFileName();
            }

            if ( m_matchType == MATCHTYPE_FUZZY )
            {
                // clusterMap and fuzzyMap start null and stay null until they are set or loaded.
                if (getClusterMap() == null)
                {
                    tString = tString + nl +
                    "    clusterMap is NULL";
                }
                else
                {
                    tString = tString + nl +
                    "    clusterMap.source = " + getClusterMap().getSrcExpr() + "    clusterMap.target = " + getClusterMap().getTargExpr();
                }

                if (getFuzzyMap() == null)
                {
                    tString = tString + nl +
                    "    fuzzyMap is NULL";
                }
                else
                {
                    tString = tString + nl +
                    "    FuzzyMap.source = " + getFuzzyMap().getSrcExpr() + "    FuzzyMap.target = " + getFuzzyMap().getTargExpr();
                }

                // Prints the bounds as fractions, for example 0.85 and 0.95 for the defaults.
                tString = tString + nl +
                    "    Low score = " + getFuzzyLower().ToString() + "   Upper score = " + getFuzzyUpper().ToString();
  
            }
            return tString;
        }

        public String getExtMatchFileName()
        {
            return extMatchFileName;
        }

        public void setExtMatchFileName(String fileName)
        {
            extMatchFileName = fileName;
        }

        public bool UseTargCon
        {
            set { m_useTargCon = value; }
            get { return m_useTargCon; }
        }

        public string getSql()
        {
            return m_Sql;
        }

        public void setSql(string clause)
        {
            m_Sql = clause;
        }

        public string getFkSql()
        {
            return m_fkSql;
        }

        public void setFkSql(string clause)
        {
            m_fkSql = clause;
        }

        public IPIndexMap getFKMap()
        {
            return fkMap;
        }

        public void setFKMap(IPIndexMap fkMap)
        {
            this.fkMap = fkMap;
        }

        public IPIndexMap getClusterMap()
        {
            return m_clusterMap;
        }

        public void setClusterMap(IPIndexMap clusterMap)
        {
            m_clusterMap = clusterMap;
        }

        public IPIndexMap getFuzzyMap()
        {
            return m_fuzzyMap;
        }

        public void setFuzzyMap(IPIndexMap fuzzyMap)
        {
            m_fuzzyMap = fuzzyMap;
        }

        public double getFuzzyLower()
        {
            return m_lower / SCALE;
        }

        public void setFuzzyLower(double lower)
        {
            // The conversion to a whole percentage truncates toward zero, so 0.859 becomes 85 and
            // reads back as 0.85; any precision beyond two decimals is dropped.
            m_lower = (int)(lower * SCALE);
        }

        public double getFuzzyUpper()
        {
            return m_upper / SCALE;
        }

        public void setFuzzyUpper(double upper)
        {
            m_upper = (int)(upper * SCALE);
        }

        public int getUserReview()
        {
            return m_userReview;
        }

        public void setUserReview(int userReview)
        {
            m_userReview = userReview;
        }

        public IPFuzzyReviewConfig getFuzzyConfig()
        {
            return m_fuzzyConfig;
        }

        public void setFuzzyConfig(IPFuzzyReviewConfig config)
        {
            m_fuzzyConfig = config;
        }

        /// <summary>
        /// User match index expressions.  Each index in this vector contains a 
        /// single string expression.  An assignment execute list will be created 
        /// ( see SrcExprNode and SrcExprExecList ) for each string.
        /// During matching, IPRecordMatcher will go through values for this list
        /// of assignment execute list until one returns a match.  For example 
        /// a record with two email addresses will first check for matches on 
        /// the first address.  If this doesn't match it will check for the 
        /// second one.
        /// </summary>
        public IPVector getUserIndexes()
        {
            return userIndexes;
        }

        public void setUserIndexes(IPVector indexes)
        {
            userIndexes = indexes;
        }

        public override System.Xml.XmlElement save(XmlDocument doc, String objName)
        {
            // The base save creates the element, and each field is then added as a child node
            // under the name that load matches on.
            XmlElement e = base.save(doc, objName);

            addNode(doc, e, "matchType", m_matchType);
            addNode(doc, e, "pkExpr", pkExpr);
            addNode(doc, e, "childKeyExpr", childKeyExpr);
            addNode(doc, e, "fkMap", fkMap);
            addNode(doc, e, "userIndexes", userIndexes);
            addNode(doc, e, "extMatchFileName", extMatchFileName);
            addNode(doc, e, "Sql", m_Sql);
            addNode(doc, e, "UseTargCon", m_useTargCon);
            addNode(doc, e, "fkSql", m_fkSql);
            addNode(doc, e, "clusterMap", m_clusterMap);
            addNode(doc, e, "fuzzyMap", m_fuzzyMap);
            // The bounds are written as the stored whole percentages, for example 85 rather than
            // 0.85.
            addNode(doc, e, "fuzzyLower", m_lower);
            addNode(doc, e, "fuzzyUpper", m_upper);
            addNode(doc, e, "fuzzyConfig", m_fuzzyConfig);
            addNode(doc, e, "userReviewMode", m_userReview);
    
            return e;
        }

        public override Object load(XmlNode root)
        {
            // Passes this, so load fills and returns the same instance.
            return load(this, root);
        }

        public Object load(IPTableIndexes loadObj, XmlNode root)
        {
            base.load(loadObj, root);

            // Defaults to standard matching when the document has no matchType node and no set
            // legacy flag, unlike the constructor's MATCHTYPE_NONE. A matchType node or a true
            // legacy flag read later in the loop replaces it.
            m_matchType = MATCHTYPE_STD;

            //load node objects
            XmlNodeList l = root.ChildNodes;
            // Child nodes are matched by name in document order, so a later node with the same
            // name overwrites an earlier one, and unknown names are ignored.
            for (int i = 0; i < l.Count; i++)
            {
                XmlNode child = l.Item(i);

                if (child.Name.Equals("matchType"))
                {
                    loadObj.m_matchType = getNodeInt(child);
                }
                if (child.Name.Equals("pkExpr"))
                {
                    loadObj.pkExpr = getNodeStr(child);
                }
                if (child.Name.Equals("childKeyExpr"))
                {
                    loadObj.childKeyExpr = getNodeStr(child);
                }

                if (child.Name.Equals("fkMap"))
                {
                    // The object from getNodeObj is cast to the expected type, so a node holding a
                    // different object type throws InvalidCastException.
                    loadObj.fkMap = (IPIndexMap)getNodeObj(child);
                }

                if (child.Name.Equals("userIndexes"))
                {
                    loadObj.userIndexes = (IPVector)getNodeObj(child);
                }

                if (child.Name.Equals("extMatchFileName"))
                {
                    loadObj.extMatchFileName = getNodeStr(child);
                }

                if (child.Name.Equals("Sql"))
                {
                    loadObj.m_Sql = getNodeStr(child);
                }

                if (child.Name.Equals("UseTargCon"))
                {
                    loadObj.m_useTargCon = getNodeBool(child);
                }

                if (child.Name.Equals("fkSql"))
                {
                    loadObj.m_fkSql = getNodeStr(child);
                }

                if (child.Name.Equals("clusterMap"))
                {
                    loadObj.m_clusterMap = (IPIndexMap)getNodeObj(child);
                }

                if (child.Name.Equals("fuzzyMap"))
                {
                    loadObj.m_fuzzyMap = (IPIndexMap)getNodeObj(child);
                }

                if (child.Name.Equals("fuzzyLower"))
                {
                    // Read as whole percentages, the same form that save writes.
                    loadObj.m_lower = getNodeInt(child);
                }

                if (child.Name.Equals("fuzzyUpper"))
                {
                    loadObj.m_upper = getNodeInt(child);
                }

                if (child.Name.Equals("fuzzyConfig"))
                {
                    loadObj.m_fuzzyConfig = (IPFuzzyReviewConfig)getNodeObj(child);
                }

                if (child.Name.Equals("userReviewMode"))
                {
                    loadObj.m_userReview = getNodeInt(child);
                }

                // If this node is old style external matching Node, set m_matchType attribute
                if (child.Name.Equals("useExtMatchFile"))
                {
                    // A false flag leaves the type unchanged. If several legacy flags are true,
                    // the last one read wins, and a matchType node read after them still overrides
                    // it.
                    if (getNodeBool(child))
                    {
                        m_matchType = MATCHTYPE_EXT;
                    }
                }

                // If this node is old style SQL matching Node, set m_matchType attribute
                if (child.Name.Equals("useSql"))
                {
                    if (getNodeBool(child))
                    {
                        m_matchType = MATCHTYPE_SQL;
                    }
                }

                // If this node is old style fuzzy matching Node, set m_matchType attribute
                if (child.Name.Equals("useFuzzy"))
                {
                    if (getNodeBool(child))
                    {
                        m_matchType = MATCHTYPE_FUZZY;
                    }
                }

            }

            return loadObj;
        }
    }
}
