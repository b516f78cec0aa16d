using System;
using System.Collections;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Xml;

using log4net;

using com.peltatec.utils;
using com.peltatec.utils.config;
using com.peltatec.inaport.config;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.datadict;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// A named, saved connection definition. Its settings are ConnectorParam objects kept in
	/// m_conParams, so they are saved and loaded with the connector. It builds the back end for its
	/// kind of database (getPhysDB, getTableFactory, getDatabaseDef), tells the program and the
	/// licence manager what it is (getID, getDSType, supports...) and formats values for its SQL.
	/// </summary>
	public abstract class ConnectorBase : ConfigBaseKeyed
	{
		protected static ILog dlog = LogManager.GetLogger("debug." + typeof(ConnectorBase).FullName);

		/// <summary>
		/// getDSType codes: what the data source field holds, so the editor knows what to offer.
		/// </summary>
		public const int DSO_SERVER = 100;
		public const int DSO_FILE = 110;
		public const int DSO_GEN_LIST = 120;

		private const string P_SERVER = "serverName";
		private const string P_DATABASE = "databaseName";
		private const string P_LOGIN = "loginName";
		private const string P_PASSWORD = "password";
		private const string P_CONTIMEOUT = "connectionTimeout";
		private const string P_CMDTIMEOUT = "commandTimeout";
		private const string P_USEREADER = "useDataReader";
		private const string P_NOTES = "userNotes";
		private const string P_LICPATH = "licPath";

		protected ConfigHashtable m_conParams;
		protected PhysDB m_physDB;
		protected DbProviderFactory m_providerFactory;
		protected Hashtable preStoredSQL = new Hashtable();

		// Character map and number format used by formatFieldForSQL, read once from the
		// program configuration.
		protected CharMap m_charMap;
		protected bool m_configDataLoaded = false;
		protected bool m_removeNulls = false;
		protected bool m_remove255 = false;
		protected bool m_useCharMap = false;
		protected bool m_useInvariantNumFormat = false;
		protected NumberFormatInfo m_invariantNumFormat = CultureInfo.InvariantCulture.NumberFormat;

		private TableFactory m_tblFact;
		private DDDatabase m_emptyDataDic;
		private bool m_inUI = false;

		public ConnectorBase()
		{
			m_conParams = new ConfigHashtable();
			string[] keys = { P_SERVER, P_DATABASE, P_LOGIN, P_PASSWORD, P_CONTIMEOUT, P_CMDTIMEOUT, P_USEREADER, P_NOTES, P_LICPATH };
			for (int i = 0; i < keys.Length; i++)
				m_conParams.put(newBaseParam(keys[i]));
		}

		private static ConnectorParam newBaseParam(string key)
		{
			switch (key)
			{
				case P_SERVER: return new ConnectorParam(ConnectorParam.TYPE_STR, "", key, "Server", "Server or data source");
				case P_DATABASE: return new ConnectorParam(ConnectorParam.TYPE_DATABASE, "", key, "Database", "Database name");
				case P_LOGIN: return new ConnectorParam(ConnectorParam.TYPE_STR, "", key, "Login", "Login name");
				case P_PASSWORD: return new ConnectorParam(ConnectorParam.TYPE_CRYPTSTR, "", key, "Password", "Login password");
				case P_CONTIMEOUT: return new ConnectorParam(ConnectorParam.TYPE_INT, "15", key, "Connection timeout", "Seconds to wait when opening a connection");
				case P_CMDTIMEOUT: return new ConnectorParam(ConnectorParam.TYPE_INT, "30", key, "Command timeout", "Seconds to wait for a command");
				case P_USEREADER: return new ConnectorParam(ConnectorParam.TYPE_BOOL, ConnectorParam.FALSE, key, "Use data reader", "Read the source forward only");
				case P_NOTES: return new ConnectorParam(ConnectorParam.TYPE_STR, "", key, "User notes", "Notes entered by the user");
				default: return new ConnectorParam(ConnectorParam.TYPE_FILE, "", key, "Licence file", "Path of the licence file");
			}
		}

		/// <summary>
		/// A base parameter missing from a loaded connector is recreated with its default.
		/// </summary>
		private ConnectorParam getBaseParam(string key)
		{
			ConnectorParam cp = (ConnectorParam)m_conParams.get(key);
			if (cp == null)
			{
				cp = newBaseParam(key);
				m_conParams.put(cp);
			}
			return cp;
		}

		// ---------------- persistence ----------------

		/// <summary>
		/// The copy gets its own parameter objects, so changing it leaves this connector alone.
		/// </summary>
		public override object deepCopy()
		{
			ConnectorBase copy = (ConnectorBase)base.deepCopy();
			copy.m_conParams = (ConfigHashtable)m_conParams.deepCopy();
			return copy;
		}

		public override XmlElement save(XmlDocument doc, string objName)
		{
			XmlElement node = base.save(doc, objName);
			addNode(doc, node, "conParams", m_conParams);
			return node;
		}

		public override object load(XmlNode root)
		{
			return load(this, root);
		}

		/// <summary>
		/// Loaded parameters replace the ones of the same key; parameters the file lacks keep the
		/// defaults the constructor gave them.
		/// </summary>
		protected override ConfigBase load(ConfigBase cb, XmlNode root)
		{
			base.load(cb, root);
			ConnectorBase con = (ConnectorBase)cb;
			foreach (XmlNode child in root.ChildNodes)
			{
				if (child.Name.Equals("conParams"))
				{
					ConfigHashtable loaded = (ConfigHashtable)getNodeObj(child);
					if (loaded == null)
						continue;
					IDictionaryEnumerator en = loaded.GetEnumerator();
					while (en.MoveNext())
						con.m_conParams.put((ConfigBaseKeyed)en.Value);
				}
			}
			return cb;
		}

		// ---------------- identity ----------------

		/// <summary>The user's name for the connector; it is the key in the connector library.</summary>
		public string getName()
		{
			return getKey();
		}

		public string getTypeName()
		{
			return GetType().Name;
		}

		/// <summary>Distinct id of the kind of connector; the licence manager checks it.</summary>
		public virtual int getID()
		{
			throw new MVException(MVErrors.NOTIMPLEMENTED);
		}

		public virtual string getTypeDesc()
		{
			throw new MVException(MVErrors.NOTIMPLEMENTED);
		}

		public virtual string getTypeNotes()
		{
			return "";
		}

		public virtual int getDSType()
		{
			return DSO_SERVER;
		}

		public virtual IntToStr[] getDSList()
		{
			throw new MVException(MVErrors.NOTIMPLEMENTED);
		}

		public virtual string getDSDesc()
		{
			return "";
		}

		public virtual string getDefaultFileExt()
		{
			return "";
		}

		public virtual string getDefaultFileFilter()
		{
			return "All files (*.*)|*.*";
		}

		public virtual string getBaseServerHint()
		{
			return "";
		}

		public virtual string getBaseDatabaseHint()
		{
			return "";
		}

		public virtual string getBaseLoginHint()
		{
			return "";
		}

		public virtual string getBasePwdHint()
		{
			return "";
		}

		public virtual string getLicenseStr()
		{
			return getPhysDB().getLicenseStr();
		}

		/// <summary>
		/// Checks the licence key against the licence of the target product. Only connectors to
		/// products with their own licence number (GoldMine, ACT!) have something to compare.
		/// </summary>
		public virtual void validateLicEntry(string keyCode)
		{
		}

		// ---------------- base connection settings ----------------

		public string getBaseServerName() { return getBaseParam(P_SERVER).getValue(); }
		public void setBaseServerName(string val) { getBaseParam(P_SERVER).setValue(val); }
		public string getBaseDatabaseName() { return getBaseParam(P_DATABASE).getValue(); }
		public void setBaseDatabaseName(string val) { getBaseParam(P_DATABASE).setValue(val); }
		public string getBaseLoginName() { return getBaseParam(P_LOGIN).getValue(); }
		public void setBaseLoginName(string val) { getBaseParam(P_LOGIN).setValue(val); }
		public string getBasePassword() { return getBaseParam(P_PASSWORD).getValue(); }
		public void setBasePassword(string val) { getBaseParam(P_PASSWORD).setValue(val); }
		public int getConnectionTimeout() { return getBaseParam(P_CONTIMEOUT).getIntValue(); }
		public void setConnectionTimeout(int val) { getBaseParam(P_CONTIMEOUT).setValue(val); }
		public int getCommandTimeout() { return getBaseParam(P_CMDTIMEOUT).getIntValue(); }
		public void setCommandTimeout(int val) { getBaseParam(P_CMDTIMEOUT).setValue(val); }
		public bool getUseDataReader() { return getBaseParam(P_USEREADER).getBoolValue(); }
		public void setUseDataReader(bool val) { getBaseParam(P_USEREADER).setValue(val); }
		public string getUserNotes() { return getBaseParam(P_NOTES).getValue(); }
		public void setUserNotes(string val) { getBaseParam(P_NOTES).setValue(val); }
		public string getLicPath() { return getBaseParam(P_LICPATH).getValue(); }
		public void setLicPath(string val) { getBaseParam(P_LICPATH).setValue(val); }

		/// <summary>Whether the connector is used from a window (a run dialog) or unattended.</summary>
		public void setInUI(bool inUI)
		{
			m_inUI = inUI;
		}

		// ---------------- back end ----------------

		public virtual string getServerSchemaConStr()
		{
			throw new MVException(MVErrors.NOTIMPLEMENTED);
		}

		public virtual string getDatabaseSchemaConStr()
		{
			throw new MVException(MVErrors.NOTIMPLEMENTED);
		}

		public virtual string getDataConStr()
		{
			throw new MVException(MVErrors.NOTIMPLEMENTED);
		}

		public virtual string getDataConStrNET()
		{
			return getDataConStr();
		}

		/// <summary>ODBC unless the connector names its own provider.</summary>
		public virtual DbProviderFactory getProviderFactory()
		{
			if (m_providerFactory == null)
				m_providerFactory = System.Data.Odbc.OdbcFactory.Instance;
			return m_providerFactory;
		}

		/// <summary>One PhysDB per connector, built on first use.</summary>
		public virtual PhysDB getPhysDB()
		{
			if (m_physDB == null)
				m_physDB = new PhysDB(this);
			return m_physDB;
		}

		/// <summary>
		/// One factory per connector, so its per-node table caches are shared by all callers.
		/// </summary>
		public virtual TableFactory getTableFactory()
		{
			if (m_tblFact == null)
				m_tblFact = new TableFactory();
			return m_tblFact;
		}

		/// <summary>An empty dictionary; the PhysDB adds tables to it as it reads their schemas.</summary>
		public virtual DDDatabase getDatabaseDef()
		{
			if (m_emptyDataDic == null)
				m_emptyDataDic = new DDDatabase();
			return m_emptyDataDic;
		}

		public virtual bool readyToConnect()
		{
			return !string.IsNullOrEmpty(getBaseServerName());
		}

		public virtual bool testConnector()
		{
			return getPhysDB().testConnection();
		}

		public virtual bool testPhysConnector()
		{
			return getPhysDB().testPhysConnection();
		}

		/// <summary>
		/// Prepares the connector for a run: connections left from earlier use are closed and the
		/// formatting settings are read again from the configuration.
		/// </summary>
		public virtual void initConForRead()
		{
			close();
			m_configDataLoaded = false;
		}

		public virtual void close()
		{
			if (m_physDB != null)
			{
				m_physDB.close();
				m_physDB = null;
			}
		}

		/// <summary>
		/// Builds the logical table of every node of the profile tree, depth first.
		/// </summary>
		protected virtual void initTree(IPTableNode node)
		{
			getTableFactory().getLogicalTable(node, this);
			IEnumerator kids = node.getKids();
			while (kids.MoveNext())
				initTree((IPTableNode)kids.Current);
		}

		// ---------------- capabilities ----------------

		public virtual bool includeSystemTables() { return false; }
		public virtual bool isConSQLServerBased() { return false; }
		public virtual bool isOracleConnector() { return false; }
		public virtual bool isSQLIdenityType(string tableName, string fieldName) { return false; }
		public virtual bool getUseTableSchemaInName() { return false; }
		public virtual bool supportsGetUserInfo() { return false; }
		public virtual bool supportsMovePrevious() { return true; }
		public virtual bool supportsSQLInterface() { return true; }
		public virtual bool supportsSQLUnicode() { return false; }
		public virtual bool supportsTransactions() { return true; }
		public virtual bool supportsUseDataReader() { return false; }

		// ---------------- SQL formatting ----------------

		public virtual string checkSql(string sql)
		{
			return sql;
		}

		public virtual string formatTableName(string tableName)
		{
			return tableName;
		}

		public virtual string FormatFieldNameForSQL(string fldName)
		{
			return fldName;
		}

		/// <summary>
		/// Appends the field's value as an SQL literal: NULL for a null or NULL_VALUE, dates as
		/// 'yyyyMMdd HH:mm:ss', numbers bare (invariant format if so configured), text quoted and
		/// passed through the character map. Text longer than the field is cut when truncate is set,
		/// otherwise it is a row error (86040).
		/// </summary>
		public virtual StringBuilder formatFieldForSQL(StringBuilder sb, ITField fld2Format, bool truncate)
		{
			if (!m_configDataLoaded)
			{
				loadConfigData();
				m_configDataLoaded = true;
			}
			object o = fld2Format.getVal();
			if (o == null || o.ToString().Equals("NULL_VALUE"))
				return sb.Append("NULL");
			ITFieldSchema fs = fld2Format.getFieldSchema();
			DBEnums.DataType fldType = fs.getType();
			try
			{
				if (o is DateTime)
				{
					sb.Append("'");
					sb.Append(((DateTime)o).ToString("yyyyMMdd HH:mm:ss"));
					sb.Append("'");
				}
				else if (Utils.IsNum(o))
				{
					double d = Convert.ToDouble(o);
					if (m_useInvariantNumFormat)
						sb.Append(d.ToString(m_invariantNumFormat));
					else
						sb.Append(d.ToString("G"));
				}
				else
				{
					string val = o.ToString();
					int fieldLength = fs.getFldLength();
					if (fieldLength > 0 && val.Length > fieldLength)
					{
						if (truncate)
							val = val.Substring(0, fieldLength);
						else
							throw new DBRowException(MVErrors.DB_SRCFLDLONGERTHANTARGET, new string[] {
								fs.getProgFieldName(), val, fs.getProgFieldName(), Convert.ToString(fieldLength) });
					}
					sb.Append("'");
					doCharMap(sb, val);
					sb.Append("'");
				}
			}
			catch (MVException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DBRowException(MVErrors.FLDFORM_SQL_FORMAT_EX, new string[] {
					o.GetType().FullName, fs.getProgFieldName(), Convert.ToString(fldType), e.GetType().FullName, e.Message });
			}
			return sb;
		}

		/// <summary>
		/// Appends val for use inside a quoted SQL literal: quotes are doubled, NUL and char 255
		/// dropped when so configured, and the other characters mapped by the character map.
		/// </summary>
		protected void doCharMap(StringBuilder sb, string val)
		{
			foreach (char c in val)
			{
				if (c == '\0' && m_removeNulls)
					continue;
				if (c == (char)255 && m_remove255)
					continue;
				if (c == '\'')
					sb.Append("''");
				else if (m_useCharMap && m_charMap != null)
					sb.Append(m_charMap.mapChar(c));
				else
					sb.Append(c);
			}
		}

		/// <summary>
		/// Reads the character map and the number-format setting from the program configuration.
		/// </summary>
		private void loadConfigData()
		{
			IPConfigData config = IPConfigData.getIPConfigData();
			m_charMap = config.getTables().getCharMap();
			m_removeNulls = m_charMap.getRemoveNulls();
			m_remove255 = m_charMap.getRemove255();
			m_useCharMap = m_charMap.getUseCharMap();
			m_useInvariantNumFormat = config.getUIData().getSqlFmtInvariant();
		}
	}
}
