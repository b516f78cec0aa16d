/*
 * Holds application-wide UI settings in fields with built-in defaults, and writes them to and
 * reads them from XML through the ConfigBase save/load pair. save appends one child element per
 * field under the element the base class returns. load walks the children of a node and copies
 * each recognised one back into the fields, so the two key lists must stay in step. Window states
 * are kept as enum name strings and turned back into FormWindowState on read. The date and number
 * format setters also push their value into ITFieldVal's static defaults.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using com.peltatec.inaport.db;
using com.peltatec.utils.config;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.config
{
	/// <summary>
	///		This class holds all the non-profile specific UI configuration data
	/// </summary>
	public class UIData : ConfigBase
	{
		/// <summary>
		/// Left at default(DateTime), which is DateTime.MinValue, until set through LastSAReminder
		/// or read from the lastSAReminder node.
		/// </summary>
		private DateTime m_lastSAReminder;			// store the last time the user was reminded to register - don't nag
		private bool m_SARemindLater = false;		// don't ask to register ever again

		private bool m_isFirstRun = true;			// denotes whether this is the first time the user has launched the Inaport GUI
		private string m_lastDebugLogDir = "";		// store where the user last opened/saved a debug log
		private string m_lastUserLogDir = "";		// store where the user last opened/saved a user log
		private string m_defaultUserLogDir = "";	// store the user defined default log (this'll typically be empty)
		private string m_lastIPIDir = "";			// store where the user last opened a .ipi file
		private string m_lastMapDir = "";			// store where the user last opened a profile file
		private string m_lastDataDir = "";			// store where the user was save .data files, last
		private string m_lastLicDir = "";			// store where the user has installed license files
		private string m_licFile = "";				// the current license file
		private string m_DPIniFile = "";			// the current DataPort config ini file
		/// <summary>
		/// Custom .NET pattern: two-digit day, abbreviated month name, two-digit year, then 24-hour
		/// hours and minutes; the month name follows the culture used by whoever formats with it.
		/// </summary>
		private string m_defDateFmt = "dd-MMM-yy HH:mm"; // .NET/C# (not Oracle) default date time output format (.ToString())
		/// <summary>
		/// Custom .NET pattern with at least one integer digit and exactly one decimal: 3.14159
		/// gives "3.1", 1234.56 gives "1234.6" and 0 gives "0.0".
		/// </summary>
		private string m_defNumFmt = "#0.0";		// .NET/C# decimal/integer output format (.ToString())
		/// <summary>
		/// The two SQL format flags are separate fields with separate setters; nothing in this
		/// class keeps them opposite, so both can be true or both false after a load.
		/// </summary>
		private bool m_sqlFmtInvariant = true;		// Should SQL statements use invariant number and datetime formatters
		private bool m_sqlFmtLocal = false;			// Should SQL statements use local CurrentCulture formatters
		/// <summary>
		/// Kept as text and written and read as a string; nothing here parses or range-checks it.
		/// </summary>
		private string m_defConTimeout = "300";		// default connection timeout used when launching surveys, etc
		private bool m_writeSysEvents = false;		// write a "heartbeat" message to the Windows Event Log (periodically thru the process)
		/// <summary>
		/// Starts as an empty vector; load replaces the whole instance rather than filling this
		/// one, so a reference taken earlier keeps the old list.
		/// </summary>
		private ConfigVector m_fileList = new ConfigVector(); // files, in specific order, that should be launched immediately after loading a profile

		/// <summary>
		/// Saved window geometry: positions start at 10, and sizes and panel widths at -1, until a
		/// setter or load changes them; nothing here checks that a value fits on a screen.
		/// </summary>
		private int m_fuzzReview_X = 10;
		private int m_fuzzReview_Y = 10;
		private int m_fuzzReviewWidth = -1;
		private int m_fuzzReviewHeight = -1;
		/// <summary>
		/// Window states are stored as FormWindowState names; the empty string means none has been
		/// saved and reads back as Normal.
		/// </summary>
		private string m_fuzzReviewWindowState = ""; // ie: Maximized/Minimized/Normal

		private int m_exprnEd_X = 10;
		private int m_exprnEd_Y = 10;
		private int m_exprnEdWidth = -1;
		private int m_exprnEdHeight = -1;
		private int m_exprnEdPnlLeftWidth = -1;
		private string m_exprnEdWindowState = ""; // ie: Maximized/Minimized/Normal

		private string m_MapEdWindowState = ""; // ie: Maximized/Minimized/Normal
		private int m_MapEd_X = 10;
		private int m_MapEd_Y = 10;
		private int m_MapEdWidth = -1;
		private int m_MapEdHeight = -1;
		private int m_MapEdPnlLeftWidth = -1;

		private string m_FieldMapWindowState = ""; // ie: Maximized/Minimized/Normal
		private int m_FieldMap_X = 10;
		private int m_FieldMap_Y = 10;
		private int m_FieldMapWidth = -1;
		private int m_FieldMapHeight = -1;
		private int m_FieldMapPnlLeftWidth = -1;

		private int m_profEdWidth = -1;
		private int m_profEdHeight = -1;
		private int m_profEdSplitY = -1;
		private string m_profEdWindowState = ""; // ie: Maximized/Minimized/Normal

		private bool m_disableContextHelp = false; // is the help subsystem to be disabled (to make it load faster)

		/// <summary>
		/// Every default comes from the field initializers above; the constructor itself sets
		/// nothing.
		/// </summary>
		public UIData(): base()
		{
		}

        /// <summary>
        /// Appends one child per setting, in the order below, to the element the base class builds,
        /// then returns that element. Each key must match the string load tests, or the value is
        /// written but never read back; several keys differ from the field names, such as
        /// exprnEdWinState for m_exprnEdWindowState.
        /// </summary>
        public override XmlElement save(XmlDocument doc, string objName)
        {

            XmlElement root = base.save(doc, objName);
            addNode(doc, root, "defConTimeout", m_defConTimeout);
            addNode(doc, root, "lastDebugLogDir", m_lastDebugLogDir);
            addNode(doc, root, "lastUserLogDir", m_lastUserLogDir);
            addNode(doc, root, "defaultUserLogDir", m_defaultUserLogDir);
            addNode(doc, root, "defDateFmt", m_defDateFmt);
            addNode(doc, root, "defNumFmt", m_defNumFmt);
            addNode(doc, root, "sqlFmtInvariant", m_sqlFmtInvariant);
            addNode(doc, root, "sqlFmtLocal", m_sqlFmtLocal);
            addNode(doc, root, "DPIniFile", m_DPIniFile);
            addNode(doc, root, "isFirstRun", m_isFirstRun);
            addNode(doc, root, "lastDataDir", m_lastDataDir);
            addNode(doc, root, "lastIPIDir", m_lastIPIDir);
            addNode(doc, root, "lastMapDir", m_lastMapDir);
            addNode(doc, root, "lastLicDir", m_lastLicDir);
            addNode(doc, root, "licFile", m_licFile);
            addNode(doc, root, "writeSysEvents", m_writeSysEvents);
            addNode(doc, root, "fileList", m_fileList);
            addNode(doc, root, "exprnEd_X", m_exprnEd_X);
            addNode(doc, root, "exprnEd_Y", m_exprnEd_Y);
            addNode(doc, root, "exprnEdWidth", m_exprnEdWidth);
            addNode(doc, root, "exprnEdHeight", m_exprnEdHeight);
            addNode(doc, root, "exprnEdWinState", m_exprnEdWindowState);
            addNode(doc, root, "exprnEdPnlLeftWidth", m_exprnEdPnlLeftWidth);
            addNode(doc, root, "MapEd_X", m_MapEd_X);
            addNode(doc, root, "MapEd_Y", m_MapEd_Y);
            addNode(doc, root, "MapEdWidth", m_MapEdWidth);
            addNode(doc, root, "MapEdHeight", m_MapEdHeight);
            addNode(doc, root, "MapEdWinState", m_MapEdWindowState);
            addNode(doc, root, "MapEdPnlLeftWidth", m_MapEdPnlLeftWidth);
            addNode(doc, root, "FieldMap_X", m_FieldMap_X);
            addNode(doc, root, "FieldMap_Y", m_FieldMap_Y);
            addNode(doc, root, "FieldMapWidth", m_FieldMapWidth);
            addNode(doc, root, "FieldMapHeight", m_FieldMapHeight);
            addNode(doc, root, "FieldMapWinState", m_FieldMapWindowState);
            addNode(doc, root, "FieldMapPnlLeftWidth", m_FieldMapPnlLeftWidth);
            addNode(doc, root, "fuzzReview_X", m_fuzzReview_X);
            addNode(doc, root, "fuzzReview_Y", m_fuzzReview_Y);
            addNode(doc, root, "fuzzReviewWidth", m_fuzzReviewWidth);
            addNode(doc, root, "fuzzReviewHeight", m_fuzzReviewHeight);
            addNode(doc, root, "fuzzReviewWinState", m_fuzzReviewWindowState);
            addNode(doc, root, "profEdWidth", m_profEdWidth);
            addNode(doc, root, "profEdHeight", m_profEdHeight);
            addNode(doc, root, "profEdSplitY", m_profEdSplitY);
            addNode(doc, root, "profEdWinState", m_profEdWindowState);
            // Written even when never set, in which case the stored value is DateTime.MinValue.
            addNode(doc, root, "lastSAReminder", m_lastSAReminder);
            addNode(doc, root, "SARemindLater", m_SARemindLater);
            addNode(doc, root, "disableContextHelp", m_disableContextHelp);

            return root;
        }

		/// <summary>
		/// Fills this instance by delegating to the two-argument overload and returns it.
		/// </summary>
		public override object load(XmlNode root)
		{
			return (load(this, root));
		}
		
		/// <summary>
		/// Copies settings from the children of root into loadObj, which may be an instance other
		/// than this one. A setting whose node is absent keeps loadObj's current value, so a file
		/// without a disableContextHelp node leaves that field as it was, false for a new object.
		/// </summary>
		public object load(UIData loadObj, XmlNode root)
		{
			// The base class handles the root first; the loop below only looks at direct children.
			base.load(loadObj, root);
			XmlNodeList children = root.ChildNodes;
			for(int idx = 0; idx < children.Count; idx++)
			{
				XmlNode node = children.Item(idx);
                string nodeName = node.Name;

                // The tests are separate ifs rather than an else-if chain, so each node is checked
                // against every name; names compare case-sensitively, an unknown name is skipped,
                // and when a name repeats the last node wins.
                if( nodeName.Equals("defConTimeout") )
					loadObj.m_defConTimeout = getNodeStr(node);
				// Assigns the field directly, so ITFieldVal.DefaultDateFormat is not updated here;
				// only setDefDateFmt pushes the value there.
				if( nodeName.Equals("defDateFmt") )
					loadObj.m_defDateFmt = getNodeStr(node);
				if( nodeName.Equals("sqlFmtInvariant") )
					loadObj.m_sqlFmtInvariant = getNodeBool(node);
				if( nodeName.Equals("sqlFmtLocal") )
					loadObj.m_sqlFmtLocal = getNodeBool(node);
				if( nodeName.Equals("lastDebugLogDir") )
					loadObj.m_lastDebugLogDir = getNodeStr(node);
				if( nodeName.Equals("lastUserLogDir") )
					loadObj.m_lastUserLogDir = getNodeStr(node);
				if( nodeName.Equals("defaultUserLogDir") )
					loadObj.m_defaultUserLogDir = getNodeStr(node);
				// As with defDateFmt, this bypasses setDefNumFmt, so
				// ITFieldVal.DefaultNumberFormat keeps its previous value.
				if( nodeName.Equals("defNumFmt") )
					loadObj.m_defNumFmt = getNodeStr(node);
				if( nodeName.Equals("DPIniFile") )
					loadObj.m_DPIniFile = getNodeStr(node);
				if( nodeName.Equals("isFirstRun") )
					loadObj.m_isFirstRun = getNodeBool(node);
				if( nodeName.Equals("lastDataDir") )
					loadObj.m_lastDataDir = getNodeStr(node);
				if( nodeName.Equals("lastIPIDir") )
					loadObj.m_lastIPIDir = getNodeStr(node);
				if( nodeName.Equals("lastMapDir") )
					loadObj.m_lastMapDir = getNodeStr(node);
				if( nodeName.Equals("lastLicDir") )
					loadObj.m_lastLicDir = getNodeStr(node);
				if( nodeName.Equals("licFile") )
					loadObj.m_licFile = getNodeStr(node);
				if( nodeName.Equals("writeSysEvents") )
					loadObj.m_writeSysEvents = getNodeBool(node);
				// getNodeObj's result is cast to ConfigVector; a node that yields another type
				// throws InvalidCastException and stops the load part-way, leaving earlier fields
				// already changed.
				if( nodeName.Equals("fileList") )
					loadObj.m_fileList = (ConfigVector)getNodeObj(node);
				if( nodeName.Equals("exprnEd_X") )
					loadObj.m_exprnEd_X = getNodeInt(node);
				if( nodeName.Equals("exprnEd_Y") )
					loadObj.m_exprnEd_Y = getNodeInt(node);
				if( nodeName.Equals("exprnEdWidth") )
					loadObj.m_exprnEdWidth = getNodeInt(node);
				if( nodeName.Equals("exprnEdHeight") )
					loadObj.m_exprnEdHeight = getNodeInt(node);
				if( nodeName.Equals("exprnEdWinState") )
					loadObj.m_exprnEdWindowState = getNodeStr(node);
				if( nodeName.Equals("exprnEdPnlLeftWidth") )
					loadObj.m_exprnEdPnlLeftWidth = getNodeInt(node);
				if( nodeName.Equals("MapEd_X") )
					loadObj.m_MapEd_X = getNodeInt(node);
				if( nodeName.Equals("MapEd_Y") )
					loadObj.m_MapEd_Y = getNodeInt(node);
				if( nodeName.Equals("MapEdWidth") )
					loadObj.m_MapEdWidth = getNodeInt(node);
				if( nodeName.Equals("MapEdHeight") )
					loadObj.m_MapEdHeight = getNodeInt(node);
				if( nodeName.Equals("MapEdWinState") )
					loadObj.m_MapEdWindowState = getNodeStr(node);
				if( nodeName.Equals("MapEdPnlLeftWidth") )
					loadObj.m_MapEdPnlLeftWidth = getNodeInt(node);
				if( nodeName.Equals("FieldMap_X") )
					loadObj.m_FieldMap_X = getNodeInt(node);
				if( nodeName.Equals("FieldMap_Y") )
					loadObj.m_FieldMap_Y = getNodeInt(node);
				if( nodeName.Equals("FieldMapWidth") )
					loadObj.m_FieldMapWidth = getNodeInt(node);
				if( nodeName.Equals("FieldMapHeight") )
					loadObj.m_FieldMapHeight = getNodeInt(node);
				if( nodeName.Equals("FieldMapWinState") )
					loadObj.m_FieldMapWindowState = getNodeStr(node);
				if( nodeName.Equals("FieldMapPnlLeftWidth") )
					loadObj.m_FieldMapPnlLeftWidth = getNodeInt(node);
				if( nodeName.Equals("fuzzReview_X") )
					loadObj.m_fuzzReview_X = getNodeInt(node);
				if( nodeName.Equals("fuzzReview_Y") )
					loadObj.m_fuzzReview_Y = getNodeInt(node);
				if( nodeName.Equals("fuzzReviewWidth") )
					loadObj.m_fuzzReviewWidth = getNodeInt(node);
				if( nodeName.Equals("fuzzReviewHeight") )
					loadObj.m_fuzzReviewHeight = getNodeInt(node);
				if( nodeName.Equals("fuzzReviewWinState") )
					loadObj.m_fuzzReviewWindowState = getNodeStr(node);
				if( nodeName.Equals("profEdWidth") )
					loadObj.m_profEdWidth = getNodeInt(node);
				if( nodeName.Equals("profEdHeight") )
					loadObj.m_profEdHeight = getNodeInt(node);
				if( nodeName.Equals("profEdSplitY") )
					loadObj.m_profEdSplitY = getNodeInt(node);
				if( nodeName.Equals("profEdWinState") )
					loadObj.m_profEdWindowState = getNodeStr(node);
				if( nodeName.Equals("lastSAReminder") )
					loadObj.m_lastSAReminder = getNodeDateTime(node);
                if (nodeName.Equals("SARemindLater"))
                    loadObj.m_SARemindLater = getNodeBool(node);
                if (nodeName.Equals("disableContextHelp"))
                    loadObj.m_disableContextHelp = getNodeBool(node);
            }
			// Returns the same object it filled, so callers of load(root) get this instance back.
			return (loadObj);
		}

		/// <summary>
		/// True for a new object until setFirstRun or a saved isFirstRun node changes it.
		/// </summary>
		public bool isFirstRun()
		{
			return (m_isFirstRun);
		}
		
		public void setFirstRun(bool firstRun)
		{
			m_isFirstRun = firstRun;
		}

		public DateTime LastSAReminder
		{
			get
			{
				return m_lastSAReminder;
			}
			set
			{
				m_lastSAReminder = value;
			}
		}

		public bool SARemindLater
		{
			get
			{
				return m_SARemindLater;
			}
			set
			{
				m_SARemindLater = value;
			}
		}
		
		public string getLastDebugLogDir()
		{
			return m_lastDebugLogDir;
		}
		
		public void setLastDebugLogDir(string dir)
		{
			m_lastDebugLogDir = dir;
		}
		
		/// <summary>
		/// Unlike DefaultUserLogDir, there is no fallback here; an empty value is returned as is.
		/// </summary>
		public string LastUserLogDir
		{
			get
			{
				return (m_lastUserLogDir);
			}
			set
			{
				m_lastUserLogDir = value;
			}
		}

		/// <summary>
		/// When no directory has been set the getter returns a derived path instead of the field,
		/// but the field stays empty, so save still writes an empty defaultUserLogDir.
		/// </summary>
		public string DefaultUserLogDir
		{
			get
			{
				// Null or empty falls back to Environment.SpecialFolder.Personal with
				// \Inaport\logs appended by plain concatenation; a whitespace-only value counts as
				// set and is returned unchanged.
				if(String.IsNullOrEmpty(m_defaultUserLogDir))
				{
					return(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Inaport\logs");
				}

				return(m_defaultUserLogDir);
			}
			set
			{
				m_defaultUserLogDir = value;
			}
		}
		
		public string getLastIPIDir()
		{
			return m_lastIPIDir;
		}
		
		public void setLastIPIDir(string dir)
		{
			m_lastIPIDir = dir;
		}
		
		public string getLastMapDir()
		{
			return(m_lastMapDir);
		}
		
		public void setLastMapDir(string dir)
		{
			m_lastMapDir = dir;
		}
		
		public string getLastDataDir()
		{
			return (m_lastDataDir);
		}
		
		public void setLastDataDir(string dir)
		{
			m_lastDataDir = dir;
		}

		public string getLastLicDir()
		{
			return (m_lastLicDir);
		}
		
		public void setLastLicDir(string dir)
		{
			m_lastLicDir = dir;
		}

		public string getLicFile()
		{
			return (m_licFile);
		}
		
		public void setLicFile(string fileName)
		{
			m_licFile = fileName;
		}
		
		public string getDPIniFile()
		{
			return (m_DPIniFile);
		}
		
		public void setDPIniFile(string fileName)
		{
			m_DPIniFile = fileName;
		}
		
		public string getDefDateFmt()
		{
			return (m_defDateFmt);
		}
		
		/// <summary>
		/// Besides storing the pattern, pushes it into the static ITFieldVal.DefaultDateFormat;
		/// values that arrive through load skip this step.
		/// </summary>
		public void setDefDateFmt(string fmt)
		{
			m_defDateFmt = fmt;
			
			//ensure the ITFieldVal class has a reference to this value
			ITFieldVal.DefaultDateFormat = fmt;
		}

		public string getDefNumFmt()
		{
			return (m_defNumFmt);
		}
		
		/// <summary>
		/// Same two-step update as setDefDateFmt, for ITFieldVal.DefaultNumberFormat.
		/// </summary>
		public void setDefNumFmt(string fmt)
		{
			m_defNumFmt = fmt;
			
			//ensure the ITFieldVal class has a reference to this value
			ITFieldVal.DefaultNumberFormat = fmt;
		}

		public bool getSqlFmtInvariant()
		{
			return m_sqlFmtInvariant;
		}
		
		public void setSqlFmtInvariant(bool exp)
		{
			m_sqlFmtInvariant = exp;
		}

		public bool getSqlFmtLocal()
		{
			return m_sqlFmtLocal;
		}
		
		public void setSqlFmtLocal(bool exp)
		{
			m_sqlFmtLocal = exp;
		}

		public string getDefConnTimeout()
		{
			return (m_defConTimeout);
		}
		
		public void setDefConnTimeout(string timeout)
		{
			m_defConTimeout = timeout;
		}
		
		public bool getWriteSysEvents()
		{
			return (m_writeSysEvents);
		}
		
		public void setWriteSysEvents(bool exp)
		{
			m_writeSysEvents = exp;
		}
		
		/// <summary>
		/// Returns the stored vector itself, so changes a caller makes to it are what save writes
		/// next.
		/// </summary>
		public ConfigVector getFileList()
		{
			return (m_fileList);
		}
		
		/// <summary>
		/// Stores the given vector by reference; later changes the caller makes to it show up in
		/// this object.
		/// </summary>
		public void setFileList(ConfigVector vec)
		{
			m_fileList = vec;
		}
		
		public int getFuzzReview_X()
		{
			return (m_fuzzReview_X);
		}
		
		public void setFuzzReview_X(int loc_x)
		{
			m_fuzzReview_X = loc_x;
		}
		
		public int getFuzzReview_Y()
		{
			return (m_fuzzReview_Y);
		}
		
		public void setFuzzReview_Y(int loc_y)
		{
			m_fuzzReview_Y = loc_y;
		}

		public int getFuzzReviewWidth()
		{
			return (m_fuzzReviewWidth);
		}
		
		public void setFuzzReviewWidth(int width)
		{
			m_fuzzReviewWidth = width;
		}
		
		public int getFuzzReviewHeight()
		{
			return (m_fuzzReviewHeight);
		}
		
		public void setFuzzReviewHeight(int height)
		{
			m_fuzzReviewHeight = height;
		}
		
		/// <summary>
		/// An empty string, the initial value, gives Normal. Otherwise the stored name is parsed
		/// case-insensitively, so "maximized" and "Maximized" both give Maximized, and a name that
		/// is not a FormWindowState member makes Enum.Parse throw ArgumentException.
		/// </summary>
		public FormWindowState getFuzzReviewWindowState()
		{
			if( !m_fuzzReviewWindowState.Equals("") )
				return ((FormWindowState)Enum.Parse(FormWindowState.Maximized.GetType(), m_fuzzReviewWindowState, true));
			return (FormWindowState.Normal);
		}
		
		/// <summary>
		/// Format "G" writes the member name, e.g. FormWindowState.Minimized becomes "Minimized",
		/// which is the form the getter parses back.
		/// </summary>
		public void setFuzzReviewWindowState(FormWindowState state)
		{
			m_fuzzReviewWindowState = Enum.Format(FormWindowState.Maximized.GetType(), state, "G");
		}
		
		public int getExprnEd_X()
		{
			return (m_exprnEd_X);
		}
		
		public void setExprnEd_X(int loc_x)
		{
			m_exprnEd_X = loc_x;
		}
		
		public int getExprnEd_Y()
		{
			return (m_exprnEd_Y);
		}
		
		public void setExprnEd_Y(int loc_y)
		{
			m_exprnEd_Y = loc_y;
		}

		public int getExprnEdWidth()
		{
			return (m_exprnEdWidth);
		}
		
		public void setExprnEdWidth(int width)
		{
			m_exprnEdWidth = width;
		}
		
		public int getExprnEdHeight()
		{
			return (m_exprnEdHeight);
		}
		
		public void setExprnEdHeight(int height)
		{
			m_exprnEdHeight = height;
		}
		
		public int getExprnEdPnlLeftWidth()
		{
			return m_exprnEdPnlLeftWidth;
		}
		
		public void setExprnEdPnlLeftWidth(int height)
		{
			m_exprnEdPnlLeftWidth = height;
		}
		
		/// <summary>
		/// Same empty-means-Normal, case-insensitive parse as getFuzzReviewWindowState, over
		/// m_exprnEdWindowState.
		/// </summary>
		public FormWindowState getExprnEdWindowState()
		{
			if( !m_exprnEdWindowState.Equals("") )
				return ((FormWindowState)Enum.Parse(typeof(FormWindowState), m_exprnEdWindowState, true));
			return (FormWindowState.Normal);
		}
		
		public void setExprnEdWindowState(FormWindowState state)
		{
			m_exprnEdWindowState = Enum.Format(typeof(FormWindowState), state, "G");
		}
		
		/// <summary>
		/// Same read rule, over the map editor's stored state.
		/// </summary>
		public FormWindowState getMapEdWindowState()
		{
			if( !m_MapEdWindowState.Equals("") )
				return ((FormWindowState)Enum.Parse(typeof(FormWindowState), m_MapEdWindowState, true));
			return (FormWindowState.Normal);
		}
		
		public void setMapEdWindowState(FormWindowState state)
		{
			m_MapEdWindowState = Enum.Format(typeof(FormWindowState), state, "G");
		}
		
		/// <summary>
		/// The map editor and field map geometry use properties, while other windows use get/set
		/// method pairs; both just read and write the fields that save persists.
		/// </summary>
		public int MapEd_X
		{
			get
			{
				return (m_MapEd_X);
			}
			set
			{
				m_MapEd_X = value;
			}
		}
		
		public int MapEd_Y
		{
			get
			{
				return (m_MapEd_Y);
			}
			set
			{
				m_MapEd_Y = value;
			}
		}

		public int MapEdWidth
		{
			get
			{
				return (m_MapEdWidth);
			}
			set
			{
				m_MapEdWidth = value;
			}
		}
		
		public int MapEdHeight
		{
			get
			{
				return (m_MapEdHeight);
			}
			set
			{
				m_MapEdHeight = value;
			}
		}
		
		public int MapEdPnlLeftWidth
		{
			get
			{
				return m_MapEdPnlLeftWidth;
			}
			set
			{
				m_MapEdPnlLeftWidth = value;
			}
		}
		
		/// <summary>
		/// Same read rule, over the field map's stored state.
		/// </summary>
		public FormWindowState getFieldMapWindowState()
		{
			if( !m_FieldMapWindowState.Equals("") )
				return ((FormWindowState)Enum.Parse(typeof(FormWindowState), m_FieldMapWindowState, true));
			return (FormWindowState.Normal);
		}
		
		public void setFieldMapWindowState(FormWindowState state)
		{
			m_FieldMapWindowState = Enum.Format(typeof(FormWindowState), state, "G");
		}
		
		public int FieldMap_X
		{
			get
			{
				return (m_FieldMap_X);
			}
			set
			{
				m_FieldMap_X = value;
			}
		}
		
		public int FieldMap_Y
		{
			get
			{
				return (m_FieldMap_Y);
			}
			set
			{
				m_FieldMap_Y = value;
			}
		}

		public int FieldMapWidth
		{
			get
			{
				return (m_FieldMapWidth);
			}
			set
			{
				m_FieldMapWidth = value;
			}
		}
		
		public int FieldMapHeight
		{
			get
			{
				return (m_FieldMapHeight);
			}
			set
			{
				m_FieldMapHeight = value;
			}
		}
		
		public int FieldMapPnlLeftWidth
		{
			get
			{
				return m_FieldMapPnlLeftWidth;
			}
			set
			{
				m_FieldMapPnlLeftWidth = value;
			}
		}
		
		
		public int getProfEdWidth()
		{
			return (m_profEdWidth);
		}
		
		public void setProfEdWidth(int width)
		{
			m_profEdWidth = width;
		}
		
		public int getProfEdHeight()
		{
			return (m_profEdHeight);
		}
		
		public void setProfEdHeight(int height)
		{
			m_profEdHeight = height;
		}

		/// <summary>
		/// Named for the preview split but backed by m_profEdSplitY, which save and load use under
		/// the key profEdSplitY.
		/// </summary>
		public int getProfEdSplitPreviewY()
		{
			return (m_profEdSplitY);
		}
		
		public void setProfEdSplitPreviewY(int y)
		{
			m_profEdSplitY = y;
		}
		
		/// <summary>
		/// Same read rule for the profile editor state; an unparseable saved name throws
		/// ArgumentException here too.
		/// </summary>
		public FormWindowState getProfEdWindowState()
		{
			if( !m_profEdWindowState.Equals("") )
				return ((FormWindowState)Enum.Parse(FormWindowState.Maximized.GetType(), m_profEdWindowState, true));
			return (FormWindowState.Normal);
		}
		
		public void setProfEdWindowState(FormWindowState state)
		{
			m_profEdWindowState = Enum.Format(typeof(FormWindowState), state, "G");
		}

		/// <summary>
		/// False unless set or loaded; reads the flag written under disableContextHelp.
		/// </summary>
		public bool disableContextHelp()
		{
			return (m_disableContextHelp);
		}
		
		public void setDisableContextHelp(bool disable)
		{
			m_disableContextHelp = disable;
		}
	}
}
