/*
 * Holds one import profile's settings and stores them as XML through overrides of the base save
 * and load. The settings cover source and target connector names, source SQL and table name, a
 * table-node tree, lists of filters, new fields and transforms, chaining to a next transform,
 * file, event and email logging, table logging of excluded records, preview font and five hook
 * expressions. save writes each setting as a child element under a fixed name, and load walks the
 * children and assigns by that name, so the two name lists must stay in step. The expression
 * properties parse their text with the shared Parser on first read and cache the Stack. Static
 * code tables with labels back choice lists, and addLogVfFields extends a record schema with three
 * vf_ fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Collections;
using com.peltatec.inaport.db;
using com.peltatec.inaport.parser;
using com.peltatec.utils;
using com.peltatec.utils.config;
using System.Timers;

namespace com.peltatec.inaport.profile
{
    /**
     * Profile defined source and target tables, which fields can be included
     * and how the transform runs.
     */
	public class IPProfileData : ConfigBase
	{
        /// <summary>
        /// getVersion reports CURRENT_VER, and VERSION carries the same number as an int; both need
        /// changing together.
        /// </summary>
        public const string CURRENT_VER = "7";
        public const int VERSION = 7;
        /// <summary>
        /// connectionTimeout defaults to 0 and is neither written by save nor read by load, so it
        /// lasts only for the object's lifetime.
        /// </summary>
        public int connectionTimeout = 0;

        protected string version = CURRENT_VER;

		public void setStartAt(int startAt) {
			this.m_startAt = startAt;
		}
		public int getStartAt() {
			return this.m_startAt;
		}
		public void setRunCount(int runCount) {
			this.m_runCount = runCount;
		}
		public int getRunCount() {
			return this.m_runCount;
		}
		/// <summary>
		/// m_startAt defaults to 1 and m_runCount to 0; like connectionTimeout they are not part of
		/// save or load.
		/// </summary>
		private int m_startAt = 1;
		private int m_runCount;
		/// <summary>
		/// The chaining flags and nextTransform are only stored, saved and loaded here; nothing in
		/// this class acts on them.
		/// </summary>
		private bool m_runAnotherTransform;
		private bool m_noChainOnError;
		private bool m_chainIgnoreNoSrcFile;
		private String nextTransform = "";
		/// <summary>
		/// rootNode stays null until set or loaded, and save passes it to addNode as it is.
		/// </summary>
		private IPTableNode rootNode;
		/// <summary>
		/// m_userNotes holds every note line joined, each line followed by a newline; see
		/// setUserNotes.
		/// </summary>
		private String m_userNotes = "";
		
		private String srcConnectorName = "";
		private String srcSQLString = "";
		/// <summary>
		/// m_srcTableName is public and is saved under the element name actTableName, not a name
		/// matching the field.
		/// </summary>
		public String m_srcTableName = "";
        /// <summary>
        /// Preview font defaults; the size is a float here but goes through the double overload
        /// when saved.
        /// </summary>
        private string m_previewFontFamily = "Microsoft Sans Serif";
        private string m_previewFontStyle = "Regular";
        private float m_previewFontSize = 9f;
		
		/// <summary>
		/// LOGOP_* codes go in logFileOp, range 1 to 5, with LOGOP_RUNDATA as the default.
		/// </summary>
		public const int LOGOP_NONE = 1;
		public const int LOGOP_RUN = 2;
		public const int LOGOP_DATA = 3;
		public const int LOGOP_RUNDATA = 4;
        public const int LOGOP_RUN_ALLDATA = 5; // log RUN and MATCH on ALL records

        /// <summary>
        /// LOGOP_EMAIL_* codes go in logEmailOp, default LOGOP_EMAIL_NONE; m_logEmailEnabled is a
        /// separate switch stored beside it.
        /// </summary>
        public const int LOGOP_EMAIL_NONE = 1;
        public const int LOGOP_EMAIL_DATAERR = 2;
        public const int LOGOP_EMAIL_DATA_MATCH = 3;
        public const int LOGOP_EMAIL_ALWAYS = 4;

		private String targConnectorName = "";
		private bool transactionLogging = true;
		/// <summary>
		/// commitRows defaults to 1 and has no range check here, so zero or negative values pass
		/// through save and load unchanged.
		/// </summary>
		private int commitRows = 1;
		
		private bool logEventWrite = false;	// windows event log
		private bool logFileWrite = false;
		/// <summary>
		/// The default name keeps its # tokens verbatim; nothing in this class substitutes them.
		/// </summary>
		private String logFileName = "Profile #P  #D.log";
		private bool logFileAppend = true;
		private int logFileOp = LOGOP_RUNDATA;

        private bool m_logEmailEnabled = false;
        private int logEmailOp = LOGOP_EMAIL_NONE;
        private String m_logEmailTo = "";
        private String m_logEmailCC = "";
        private String m_logEmailFrom = "";
        private String m_logEmailSubject = "Inaport Profile #P  #D#T";
        private bool m_logEmailAttachFile = false;

		/// <summary>
		/// Does nothing; defaults come from the field initializers, and load overwrites only the
		/// settings whose elements are present.
		/// </summary>
		public IPProfileData() {
		}
		
		/// <summary>
		/// base.save builds and returns the element for objName; each addNode then appends one
		/// child named by its string, with the overload picked by the value's static type (string,
		/// bool, int, double, or object for the lists, root node and log map). These names are what
		/// load matches, so renaming one here without the same change in load makes saved profiles
		/// lose that setting.
		/// </summary>
		public override XmlElement save(XmlDocument doc, string objName) {
			XmlElement parentElement =  base.save(doc, objName);
			
			addNode(doc, parentElement, "nextTransform", nextTransform);
			addNode(doc, parentElement, "runAnotherTransform", m_runAnotherTransform);
			addNode(doc, parentElement, "noChainOnError", m_noChainOnError);
			addNode(doc, parentElement, "chainIgnoreNoSrcFile", m_chainIgnoreNoSrcFile);
			
			addNode(doc, parentElement, "transactionLogging", transactionLogging);
			addNode(doc, parentElement, "commitRows", commitRows);			
			addNode(doc, parentElement, "logFileWrite", logFileWrite);
            addNode(doc, parentElement, "logEventWrite", logEventWrite);
			addNode(doc, parentElement, "logFileName", logFileName);
			addNode(doc, parentElement, "logFileAppend", logFileAppend);
			addNode(doc, parentElement, "logFileOp", logFileOp);

            addNode(doc, parentElement, "logEmailEnabled", m_logEmailEnabled);
            addNode(doc, parentElement, "logEmailTo", m_logEmailTo);
            addNode(doc, parentElement, "logEmailFrom", m_logEmailFrom);
            addNode(doc, parentElement, "logEmailCC", m_logEmailCC);
            addNode(doc, parentElement, "logEmailSubject", m_logEmailSubject);
            addNode(doc, parentElement, "logEmailAttachFile", m_logEmailAttachFile);
            addNode(doc, parentElement, "logEmailOp", logEmailOp);
			
            addNode(doc, parentElement, "prevFontFamily", m_previewFontFamily);
            addNode(doc, parentElement, "prevFontStyle", m_previewFontStyle);
            // Cast to double to use the double overload; load narrows it back to float, so the
            // default 9 round-trips as 9.
            addNode(doc, parentElement, "prevFontSize", (double) m_previewFontSize);
            
			// The three lists and rootNode are written as objects, and load casts them back to
			// IPVector and IPTableNode.
			addNode(doc, parentElement, "filters", filters);
			addNode(doc, parentElement, "newFields", newFields);
			addNode(doc, parentElement, "transforms", transforms);
			addNode(doc, parentElement, "rootNode", rootNode);
			
			addNode(doc, parentElement, "srcSQLString", srcSQLString);
			addNode(doc, parentElement, "srcConnectorName", srcConnectorName);
			addNode(doc, parentElement, "targConnectorName", targConnectorName);
			addNode(doc, parentElement, "actTableName", m_srcTableName);
			
			
			addNode(doc, parentElement, "userNotes", m_userNotes);
			
			// Table-log settings are saved under logExcluded names rather than their field names.
			addNode(doc, parentElement, "logExcluded", m_logToTable);
			addNode(doc, parentElement, "logExcludedOp", m_le_op);
			addNode(doc, parentElement, "logExcludedConnectorType", m_conType);
			addNode(doc, parentElement, "logExcludedTableName", m_tableName);
			addNode(doc, parentElement, "logExcludedTablePKField", m_tablePK);
            addNode(doc, parentElement, "logExcludedTablePKFieldIsIdent", m_TableLogPKIsIdentity);
            addNode(doc, parentElement, "logExcludedTableActionClear", m_logToTableActionClear);
			addNode(doc, parentElement, "logExcludedMap", m_logMap);

            // Only the expression text is saved; the parsed Stack caches are not.
            addNode(doc, parentElement, "onDataErrorExecExpr", m_onDataErrorExecExpr);
            addNode(doc, parentElement, "preOpenExecExpr", m_preOpenExecExpr);
			addNode(doc, parentElement, "preRunExecExpr", m_preRunExecExpr);
			addNode(doc, parentElement, "postRunExecExpr", m_postRunExecExpr);
			addNode(doc, parentElement, "postCloseExecExpr", m_postCloseExecExpr);
			
			return parentElement;
		}

		/// <summary>
		/// Loads into this same instance and returns it.
		/// </summary>
		public override object load(XmlNode root) {
			return load(this, root);
		}

		/// <summary>
		/// base.load handles the inherited content first; then each direct child of root is matched
		/// by element name and its value written into loadObj. Unlisted names are ignored, an
		/// absent element leaves the current value, and if a name appears twice the later one wins.
		/// The casts on getNodeObj results throw InvalidCastException when the stored object is of
		/// another type.
		/// </summary>
		public object load(IPProfileData loadObj, XmlNode root) {
			base.load(loadObj, root);
			
			XmlNodeList nlist = root.ChildNodes;
			for(int i = 0; i < nlist.Count; i++) {
				XmlNode node = nlist.Item(i);
				String nodeName = node.Name;
				
				if(nodeName.Equals("nextTransform")) {
					loadObj.nextTransform = node.InnerText;
				}
				if(nodeName.Equals("runAnotherTransform")) {
					loadObj.m_runAnotherTransform = getNodeBool(node);
				}
				if(nodeName.Equals("noChainOnError")) {
					loadObj.m_noChainOnError = getNodeBool(node);
				}
				if(nodeName.Equals("chainIgnoreNoSrcFile")) {
					loadObj.m_chainIgnoreNoSrcFile = getNodeBool(node);
				}
					
				if(nodeName.Equals("transactionLogging")) {
					loadObj.transactionLogging = getNodeBool(node);
				}
				if(nodeName.Equals("commitRows")) {
					loadObj.commitRows = getNodeInt(node);
				}
				
				if(nodeName.Equals("logFileWrite")) {
					loadObj.logFileWrite = getNodeBool(node);
				}
				if(nodeName.Equals("logEventWrite")) {
					loadObj.logEventWrite = getNodeBool(node);
				}
				if(nodeName.Equals("logFileName")) {
					loadObj.logFileName = getNodeStr(node);
				}
				// From here the tests form an else-if chain; the separate ifs above compare
				// distinct names, so every node still matches at most one branch.
				if(nodeName.Equals("logFileAppend")) {
					loadObj.logFileAppend = getNodeBool(node);
				} else if(nodeName.Equals("logFileOp")) {
					loadObj.logFileOp = getNodeInt(node);
				} else if(nodeName.Equals("logEmailEnabled")) {
					loadObj.m_logEmailEnabled = getNodeBool(node);
				} else if(nodeName.Equals("logEmailTo")) {
					loadObj.m_logEmailTo = getNodeStr(node);
				} else if(nodeName.Equals("logEmailFrom")) {
					loadObj.m_logEmailFrom = getNodeStr(node);
				} else if(nodeName.Equals("logEmailCC")) {
					loadObj.m_logEmailCC = getNodeStr(node);
                } else if (nodeName.Equals("logEmailSubject")) {
                    loadObj.m_logEmailSubject = getNodeStr(node);
                } else if (nodeName.Equals("logEmailAttachFile")) {
                    loadObj.m_logEmailAttachFile = getNodeBool(node);
                } else if(nodeName.Equals("logEmailOp")) {
					loadObj.logEmailOp = getNodeInt(node);
                } else if (nodeName.Equals("prevFontFamily")) {
                    loadObj.m_previewFontFamily = getNodeStr(node);
                } else if (nodeName.Equals("prevFontStyle")) {
                    loadObj.m_previewFontStyle = getNodeStr(node);
                } else if (nodeName.Equals("prevFontSize")) {
                    // Reads the double written by save and narrows it to float.
                    loadObj.m_previewFontSize = (float) getNodeDouble(node);
						
				} else if(nodeName.Equals("filters")) {
					// These loaded objects replace the initial empty vectors outright rather than
					// merging with them.
					loadObj.filters = (IPVector) getNodeObj(node);
				} else if(nodeName.Equals("newFields")) {
					loadObj.newFields = (IPVector) getNodeObj(node);
				} else if(nodeName.Equals("transforms")) {
					loadObj.transforms = (IPVector) getNodeObj(node);
				} else if(nodeName.Equals("rootNode")) {
					loadObj.rootNode = (IPTableNode) getNodeObj(node);
					
				} else if(nodeName.Equals("srcSQLString")) {
					loadObj.srcSQLString = getNodeStr(node);
				} else if(nodeName.Equals("srcConnectorName")) {
					loadObj.srcConnectorName = getNodeStr(node);
				} else if(nodeName.Equals("targConnectorName")) {
					loadObj.targConnectorName = getNodeStr(node);
				} else if(nodeName.Equals("actTableName")) {
					loadObj.m_srcTableName = getNodeStr(node);
					
				} else if(nodeName.Equals("userNotes")) {
					loadObj.m_userNotes = getNodeStr(node);
				
				} else if(nodeName.Equals("logExcluded")) {
					loadObj.m_logToTable = getNodeBool(node);
				} else if(nodeName.Equals("logExcludedOp")) {
					loadObj.m_le_op = getNodeInt(node);
				} else if(nodeName.Equals("logExcludedConnectorType")) {
					loadObj.m_conType = getNodeInt(node);
				} else if(nodeName.Equals("logExcludedTableName")) {
					loadObj.m_tableName = getNodeStr(node);
				} else if(nodeName.Equals("logExcludedTablePKField")) {
					loadObj.m_tablePK = getNodeStr(node);
				} else if(nodeName.Equals("logExcludedTablePKFieldIsIdent")) {
					loadObj.m_TableLogPKIsIdentity = getNodeBool(node);
                } else if (nodeName.Equals("logExcludedTableActionClear")) {
                    loadObj.m_logToTableActionClear = getNodeBool(node);
				} else if(nodeName.Equals("logExcludedMap")) {
					// m_logMap has no initializer, so it stays null unless this element is
					// present.
					loadObj.m_logMap = (IPMapVec) getNodeObj(node);

				} else if(nodeName.Equals("onDataErrorExecExpr")) {
					// Only the text is set here; the matching Stack property parses it when first
					// read.
					loadObj.m_onDataErrorExecExpr = getNodeStr(node);
				} else if(nodeName.Equals("preOpenExecExpr")) {
					loadObj.m_preOpenExecExpr = getNodeStr(node);
				} else if(nodeName.Equals("preRunExecExpr")) {
					loadObj.m_preRunExecExpr = getNodeStr(node);
				} else if(nodeName.Equals("postRunExecExpr")) {
					loadObj.m_postRunExecExpr = getNodeStr(node);
				} else if(nodeName.Equals("postCloseExecExpr")) {
					loadObj.m_postCloseExecExpr = getNodeStr(node);
				}
			}
			return loadObj;
		}
		
		/**
		 * Returns the current version.
		 */
        protected override String getVersion() {
            // Gives the version of the format this class writes, independent of what was read.
            return IPProfileData.CURRENT_VER;
        }
		
		/// <summary>
		/// Returns the inherited loadedVersion field as it stands.
		/// </summary>
		protected override String getLoadedVersion() {
			return this.loadedVersion;
		}

		public bool getRunAnotherTransform() {
			return m_runAnotherTransform;
		}
		public void setRunAnotherTransform(bool runAnother) {
			m_runAnotherTransform = runAnother;
		}
		
		public bool getNoChainOnError() {
			return m_noChainOnError;
		}
		public void setNoChainOnError(bool noChain) {
			m_noChainOnError = noChain;
		}
		
		public bool getChainIgnoreNoSrcFile() {
			return m_chainIgnoreNoSrcFile;
		}
		public void setChainIgnoreNoSrcFile(bool noChain) {
			m_chainIgnoreNoSrcFile = noChain;
		}
		
		public String getNextTransform() {
			return nextTransform;
		}
		public void setNextTransform(String nextTransform) {
			this.nextTransform = nextTransform;
		}
		
		/// <summary>
		/// Splitting after setUserNotes yields one extra empty line: notes {"a","b"} are stored as
		/// "a\nb\n" and come back as {"a","b",""}. With the default empty text the result is one
		/// empty element, not an empty array.
		/// </summary>
		public string[] getUserNotes() {
			return m_userNotes.Split('\n');
		}
		/// <summary>
		/// Each line gets a trailing newline, including the last; a null array throws on Length,
		/// and an empty array stores an empty string.
		/// </summary>
		public void setUserNotes(string[] notes) {
			StringBuilder buf = new StringBuilder("");
			for(int i=0; i<notes.Length; i++) {
				buf.Append(notes[i] + "\n");
			}
			this.m_userNotes = buf.ToString();
		}

		public String getSourceTableName() {
			return m_srcTableName;
		}
		public void setSourceTableName(String tableName) {
			this.m_srcTableName = tableName;
		}
		public String getSrcConnectorName() {
			return srcConnectorName;
		}
		public void setSrcConnectorName(String val) {
			this.srcConnectorName = val;
		}
		public String getSrcSQLString() {
			return srcSQLString;
		}
		public void setSrcSQLString(String val) {
			this.srcSQLString = val;
		}

        /// <summary>
        /// The preview font properties only hold values; nothing here checks that the family or
        /// style exists.
        /// </summary>
        public String PreviewFontFamily {
            get { return this.m_previewFontFamily; }
            set { this.m_previewFontFamily = value; }
        }

        public String PreviewFontStyle {
            get { return this.m_previewFontStyle; }
            set { this.m_previewFontStyle = value; }
        }

        public float PreviewFontSize {
            get { return this.m_previewFontSize; }
            set { this.m_previewFontSize = value; }
        }
        
		public String getTargConnectorName() {
			return targConnectorName;
		}
		public void setTargConnectorName(String val) {
			this.targConnectorName = val;
		}
		
		public IPTableNode getRootNode() {
			return rootNode;
		}
		public void setRootNode(IPTableNode val) {
			this.rootNode = val;
		}
		
		/// <summary>
		/// Reports transactionLogging under the transactions name; default true.
		/// </summary>
		public bool isTransactionsEnabled() {
			return this.transactionLogging;
		}
		public void setTransactionsEnabled(bool trueEqOn) {
			this.transactionLogging = trueEqOn;
		}
		
		public int getCommitRows() {
			return commitRows;
		}
		public void setCommitRows(int commitRows) {
			this.commitRows = commitRows;
		}
		
		/// <summary>
		/// Reports logFileWrite, the file log switch only, not the event log or email switches.
		/// </summary>
		public bool isLoggingEnabled() {
			return this.logFileWrite;
		}
		public void setLoggingEnabled(bool b) {
		    this.logFileWrite= b;
		}

        public bool isEventLoggingEnabled() {
            return this.logEventWrite;
        }

        public void setEventLoggingEnabled(bool b) {
            this.logEventWrite = b;
        }
		public bool isLogEmailEnabled() {
			return this.m_logEmailEnabled;
		}
		public void setLogEmailEnabled(bool b) {
			this.m_logEmailEnabled = b;
		}
		
		public String getLogFileName() {
		    return this.logFileName;
		}
		public void setLogFileName(String s) {
		    this.logFileName = s;
		}
        
        /// <summary>
        /// Reports logFileAppend, which defaults to true.
        /// </summary>
        public bool appendToLog() {
            return this.logFileAppend;
        }
        public void setAppendToLog(bool b) {
            this.logFileAppend= b;
        }
        
		public int getLogFileOp() {
			return this.logFileOp;
		}
		public void setLogFileOp(int op) {
		    this.logFileOp= op;
		}
		
		public int getLogEmailOp() {
			return this.logEmailOp;
		}
		public void setLogEmailOp(int op) {
			this.logEmailOp= op;
		}
		public String getLogEmailTo() {
		    return this.m_logEmailTo;
		}
		public void setLogEmailTo(String s) {
		    this.m_logEmailTo = s;
		}
		
		public String getLogEmailCC() {
		    return this.m_logEmailCC;
		}
		public void setLogEmailCC(String s) {
		    this.m_logEmailCC = s;
		}
		
		public String getLogEmailFrom() {
		    return this.m_logEmailFrom;
		}
		public void setLogEmailFrom(String s) {
		    this.m_logEmailFrom = s;
		}
		
		public String getLogEmailSubject() {
		    return this.m_logEmailSubject;
		}
		public void setLogEmailSubject(String s) {
		    this.m_logEmailSubject = s;
		}
		public bool getLogEmailAttachFile() {
		    return this.m_logEmailAttachFile;
		}
		public void setLogEmailAttachFile(bool attachFile) {
		    this.m_logEmailAttachFile= attachFile;
		}
		
		/// <summary>
		/// Pairs each file log code with its label for selection; LOGOP_NONE has no entry.
		/// </summary>
		public static readonly IntToStr[] LOG_OP_TYPES = {
			 new IntToStr(LOGOP_RUN,          "Log the run but not excluded records"),
			 new IntToStr(LOGOP_DATA,       	"Log excluded records only"),
			 new IntToStr(LOGOP_RUNDATA,     	"Log the run and excluded records"),
			 new IntToStr(LOGOP_RUN_ALLDATA,     "Log the run and ALL source records")
			};
		
        /// <summary>
        /// Pairs email log codes with their labels for selection.
        /// </summary>
        public static readonly IntToStr[] LOG_OP_EMAIL_ACTIONS = {
             new IntToStr(LOGOP_EMAIL_NONE,          "Do not email"),
             new IntToStr(LOGOP_EMAIL_DATAERR,       "Email if data errors"),
             new IntToStr(LOGOP_EMAIL_DATA_MATCH,    "Email if data errors or match fails"),
             new IntToStr(LOGOP_EMAIL_ALWAYS,     	 "Always email"),
             new IntToStr(LOGOP_EMAIL_DATA_MATCH,    "Email if data errors or match fails")
            };
		
		// logging data error and match status fields
		public const int LE_OP_NONE 		= 0;
		/// <summary>
		/// LE_OP_* values go in m_le_op and choose which records are logged to the table; the
		/// default is LE_OP_ANYFAIL.
		/// </summary>
		public const int LE_OP_ANYFAIL 		= 1;
		public const int LE_OP_DATAERR 		= 2;
		public const int LE_OP_MATCHERR 	= 3;
        public const int LE_OP_NOMATCH      = 4;
        public const int LE_OP_MULTMATCH    = 5;
        public const int LE_OP_ALL          = 6;
        public const int LE_OP_SKIPPED      = 7;
        /// <summary>
        /// LE_CON_* values go in m_conType to choose the connection side for the log table; the
        /// default is LE_CON_TARG.
        /// </summary>
        public const int LE_CON_SRC = 1;
        public const int LE_CON_TARG = 2;
		public const int LE_CON_OTHER = 3;

        /// <summary>
        /// Array order is the display order and puts LE_OP_SKIPPED (7) before LE_OP_ALL (6), so a
        /// position in this array is not the code; look entries up by their int value.
        /// </summary>
        public static readonly IntToStr[] LE_OP_TYPES = {
             new IntToStr(LE_OP_NONE,          "No logging"),
             new IntToStr(LE_OP_ANYFAIL,       "All records with data or match errors"),
             new IntToStr(LE_OP_DATAERR,       "All records with data errors"),
             new IntToStr(LE_OP_MATCHERR,      "All records with match errors"),
             new IntToStr(LE_OP_NOMATCH,       "All records with NO match"),
             new IntToStr(LE_OP_MULTMATCH,     "All records with MULTIPLE matches"),
             new IntToStr(LE_OP_SKIPPED,       "Records that were skipped because of a SKIP expression"),
             new IntToStr(LE_OP_ALL,           "All records")
            };

		/// <summary>
		/// m_tableName and m_tablePK start null, unlike the connector and SQL strings above, which
		/// start empty.
		/// </summary>
		private bool m_logToTable = false;
		private int m_conType = LE_CON_TARG;
		private int m_le_op = LE_OP_ANYFAIL;
		private string m_tableName;
		private string m_tablePK;
        private bool m_TableLogPKIsIdentity;
        /// <summary>
        /// Defaults to true; saved and loaded as logExcludedTableActionClear.
        /// </summary>
        private bool m_logToTableActionClear = true;
		private IPMapVec m_logMap;

		/// <summary>
		/// Names of the three fields addLogVfFields appends to a record schema.
		/// </summary>
		public const String LE_FLD_RECNO = "vf_RecordNumber";
		public const String LE_FLD_CODE = "vf_ErrorCode";
		public const String LE_FLD_MSG = "vf_ErrorMessage";

		/// <summary>
		/// Record status codes, spaced in steps of 10 after LE_NO_ERROR at 1.
		/// </summary>
		public const int LE_NO_ERROR 	= 1;
		public const int LE_ERR_DATA 	= 10;
		public const int LE_ERR_FILTER 	= 20;
		public const int LE_ERR_NOMATCH = 30;
        public const int LE_ERR_MULTMATCH = 40;
        public const int LE_SKIPPED     = 50;
        public const int LE_MSCRM_EXECMULTERR = 50;

		public bool getLogToTable() {
			return m_logToTable;
		}
		public void setLogToTable(bool logToTable) {
			this.m_logToTable = logToTable;
		}
		
		public int getTableLogConType() {
		    return m_conType;
		}
		public void setTableLogConType(int conType) {
		    this.m_conType = conType;
		}
		
		public int getLE_Op() {
		    return m_le_op;
		}
		public void setLE_Op(int le_op) {
		    this.m_le_op = le_op;
		}
		
		public String getTableLog_Name() {
			return this.m_tableName;
		}
		public void setTableLog_Name(String tableName) {
			this.m_tableName = tableName;
		}
		
		public String getTableLogPK() {
			return this.m_tablePK;
		}
		public void setTableLogPK(String pkFieldName) {
			this.m_tablePK = pkFieldName;
		}
		
		public bool getTableLogPKIsIdentity() {
			return this.m_TableLogPKIsIdentity;
		}
		public void setTableLogPKIsIdentity(bool isIdent) {
			this.m_TableLogPKIsIdentity = isIdent;
		}
		
        public bool getTableLogActionClear() {
            return this.m_logToTableActionClear;
        }
        public void setTableLogActionClear(bool logExcludedTableActionClear) {
            this.m_logToTableActionClear = logExcludedTableActionClear;
        }


		public IPMapVec getTableLogMap() {
			return m_logMap;
		}
		public void setTableLogMap(IPMapVec map) {
			this.m_logMap= map;
		}
		
		/// <summary>
		/// New ids start one above getMaxFieldId, so they lie above every id the schema reports;
		/// with a highest id of 5, vf_RecordNumber gets 6, vf_ErrorCode 7 and vf_ErrorMessage 8,
		/// each passing that id twice and its name twice. Nothing checks for existing vf_ fields,
		/// so a second call adds another set with higher ids.
		/// </summary>
		public static void addLogVfFields(ITRecordSchema recSchema) {
			int maxId = recSchema.getMaxFieldId() +1;
			int curId = maxId;
			ITFieldSchema field = new ITFieldSchema(curId, curId, LE_FLD_RECNO, LE_FLD_RECNO, DBEnums.DataType.INT32, 1);
			recSchema.addFieldSchema(field);

			// The code field is built while curId is maxId + 1; moving curId to maxId + 2 before
			// adding it does not change that field's id.
			curId = maxId + 1;
			field = new ITFieldSchema(curId, curId, LE_FLD_CODE, LE_FLD_CODE, DBEnums.DataType.INT32, 1);
			curId = maxId + 2;
			recSchema.addFieldSchema(field);
			field = new ITFieldSchema(curId, curId, LE_FLD_MSG, LE_FLD_MSG, DBEnums.DataType.VARCHAR, 1);
			recSchema.addFieldSchema(field);
		}

        public string OnDataErrorExecExpr {
            get { return this.m_onDataErrorExecExpr; }
            set { this.m_onDataErrorExecExpr = value; }
        }
        /// <summary>
        /// Empty or null text gives null, so callers must test for null before running it.
        /// Otherwise the text is parsed on first read and the Stack kept, so later reads return the
        /// same Stack without parsing again; a parse that throws leaves the cache null, so the next
        /// read tries again.
        /// </summary>
        public Stack OnDataErrorExecExprStack {
            get {
                if (String.IsNullOrEmpty(m_onDataErrorExecExpr)) return null;

                if (this.m_onDataErrorExecExprStack == null) {
                    this.m_onDataErrorExecExprStack = Parser.getParser().parse(this.m_onDataErrorExecExpr);
                }
                return this.m_onDataErrorExecExprStack;
            }
        }

        public string PreOpenExecExpr {
            get { return this.m_preOpenExecExpr; }
            set { this.m_preOpenExecExpr = value; }
        }
		/// <summary>
		/// Same lazy parse and cache as OnDataErrorExecExprStack, for the pre-open text.
		/// </summary>
		public Stack PreOpenExecExprStack {
			get {
				if(String.IsNullOrEmpty(m_preOpenExecExpr)) return null;
				
				if(this.m_preOpenExecExprStack == null) {
					this.m_preOpenExecExprStack = Parser.getParser().parse(this.m_preOpenExecExpr);
				}
				return this.m_preOpenExecExprStack;
			}
		}

		public string PreRunExecExpr {
			get { return this.m_preRunExecExpr; }
			set { this.m_preRunExecExpr = value; }
		}
		/// <summary>
		/// Same lazy parse and cache, for the pre-run text.
		/// </summary>
		public Stack PreRunExecExprStack {
			get {
				if(String.IsNullOrEmpty(m_preRunExecExpr)) return null;
				
				if(this.m_preRunExecExprStack == null) {
					this.m_preRunExecExprStack = Parser.getParser().parse(this.m_preRunExecExpr);
				}
				return this.m_preRunExecExprStack;
			}
		}

		public string PostRunExecExpr {
			get { return this.m_postRunExecExpr; }
			set { this.m_postRunExecExpr = value; }
		}
		/// <summary>
		/// Same lazy parse and cache, for the post-run text.
		/// </summary>
		public Stack PostRunExecExprStack {
			get {
				if(String.IsNullOrEmpty(m_postRunExecExpr)) return null;
				
				if(this.m_postRunExecExprStack == null) {
					this.m_postRunExecExprStack = Parser.getParser().parse(this.m_postRunExecExpr);
				}
				return this.m_postRunExecExprStack;
			}
		}

		public string PostCloseExecExpr {
			get { return this.m_postCloseExecExpr; }
			set { this.m_postCloseExecExpr = value; }
		}
		
		/// <summary>
		/// Same lazy parse and cache, for the post-close text.
		/// </summary>
		public Stack PostCloseExecExprStack {
			get {
				if(String.IsNullOrEmpty(m_postCloseExecExpr)) return null;
				
				if(this.m_postCloseExecExprStack == null) {
					this.m_postCloseExecExprStack = Parser.getParser().parse(this.m_postCloseExecExpr);
				}
				return this.m_postCloseExecExprStack;
			}
		}

        /// <summary>
        /// Each expression text pairs with a cache that stays null until its Stack property is read
        /// while the text is non-empty.
        /// </summary>
        private string m_onDataErrorExecExpr;
        private Stack m_onDataErrorExecExprStack;

		private string m_preOpenExecExpr;
		private Stack m_preOpenExecExprStack;

		private string m_preRunExecExpr;
		private Stack m_preRunExecExprStack;

		private string m_postRunExecExpr;
		private Stack m_postRunExecExprStack;

		private string m_postCloseExecExpr;
		private Stack m_postCloseExecExprStack;
		
		/// <summary>
		/// The lists start empty, so their getters return a vector unless a setter or load puts
		/// something else there.
		/// </summary>
		private IPVector filters = new IPVector();
		private IPVector newFields = new IPVector();
		private IPVector transforms = new IPVector();
		
		public IPVector getFilters() {
			return filters;
		}
		public void setFilters(IPVector vec) {
			filters = vec;
		}
		
		public IPVector getNewFields() {
			return newFields;
		}
		public void setNewFields(IPVector vec) {
			newFields = vec;
		}
		
		public IPVector getTransforms() {
			return transforms;
		}
		public void setTransforms(IPVector vec) {
			transforms = vec;
		}
	}
}
