using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Threading.Tasks;

using log4net;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.orgchart;

namespace com.peltatec.inaport.db.goldmine
{
	/// <summary>
	/// A GoldMine system reached through its API DLL: rows are read with DS_Query (the field
	/// names come from the SELECT list, as the DLL returns values only) and written record by
	/// record on work areas, so GoldMine keeps its own bookkeeping. The DLL's BDE is loaded on
	/// first use and stays loaded for the process (GM.UnloadBDE).
	/// </summary>
	public class GMPhysDB : PhysDB
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(GMPhysDB).FullName);

		private const string FLD_DELIM = "\u0001";
		private const string REC_DELIM = "\u0002";
		private const int BUF_SIZE = 65536;

		private ConnectorGM m_gmCon;
		private int m_csArea = -1;

		/// <summary>
		/// Schemas of the physical tables, read once: several logical tables share CONTSUPP, CAL
		/// and CONTHIST.
		/// </summary>
		internal Hashtable m_tblSchemas = new Hashtable();

		public GMPhysDB(ConnectorGM con) : base(con)
		{
			m_gmCon = con;
		}

		/// <summary>
		/// 7 for GoldMine 7 and later, 6 for 5.x and 6.x.
		/// </summary>
		public int getGMVersion()
		{
			return m_gmCon is ConnectorGM7 ? 7 : 6;
		}

		/// <summary>
		/// The GoldMine DLL, its BDE loaded with the connector's directories and user on first use.
		/// </summary>
		internal IGMnS32 getGM()
		{
			if (GM.m_gmDll == null)
			{
				IGMnS32 gm = new GMnS32(getGMVersion());
				gm.GMW_LoadBDE(m_gmCon.getGMSysDir(), m_gmCon.getBDEGMBase(), m_gmCon.getBDEContSet(),
					m_gmCon.getBDELoginName(), m_gmCon.getBDEPassword());
				if (m_gmCon.getIsContactSetSQL() && gm.GMW_SetSQLUserPass(m_gmCon.getBaseLoginName(), m_gmCon.getBasePassword()) == 0)
				{
					gm.GMW_UnloadBDE();
					throw new MVException(MVErrors.GM_BADSQLLOGON);
				}
				GM.m_gmDll = gm;
			}
			return GM.m_gmDll;
		}

		private GMLicenseInfo getLicInfo()
		{
			byte[] lic = new byte[512];
			int ret = getGM().GMW_GetLicenseInfo(lic);
			if (ret == 0)
				throw new MVException(MVErrors.GM_READLICINFO, ret.ToString());
			return new GMLicenseInfo(lic, getGMVersion());
		}

		public override string getLicenseStr()
		{
			return getLicInfo().getLicNo();
		}

		public string getGMSiteName()
		{
			return getLicInfo().getSiteName();
		}

		/// <summary>
		/// Opens a work area on the table, ordered by its key (ACCOUNTNO for CONTACT1, else RECID).
		/// </summary>
		public int openTable(string tblName)
		{
			int area = getGM().GMW_DB_Open(tblName);
			if (area <= 0)
				throw new MVException(MVErrors.GM_OPENTABLEFAIL, tblName);
			string order = tblName.Equals("CONTACT1", StringComparison.OrdinalIgnoreCase) ? "ACCOUNTNO" : "RECID";
			if (getGM().GMW_DB_SetOrder(area, order) == 0)
				throw new MVException(MVErrors.GM_SETORDERFAIL, order, tblName);
			return area;
		}

		/// <summary>
		/// Appends a blank record to the work area; it is the current record until unlocked.
		/// Returns the RECID GoldMine gave it.
		/// </summary>
		public string newGMRecord(int area)
		{
			StringBuilder recId = new StringBuilder(20);
			getGM().Append(area, recId);
			if (recId.Length == 0)
				throw new MVException(MVErrors.GM_APPENDFAIL, area.ToString());
			return recId.ToString();
		}

		// ---------------- reading ----------------

		/// <summary>
		/// The rows of a SELECT, run by GoldMine; values come back as text.
		/// </summary>
		public override ArrayList queryAL(string sql)
		{
			if (dlog.IsDebugEnabled)
				dlog.Debug("queryAL: sql = " + sql);
			IGMnS32 gm = getGM();
			ArrayList rows = new ArrayList();
			int area = gm.GMW_DS_Query(sql, "", FLD_DELIM, REC_DELIM);
			if (area <= 0)
				throw new MVException(MVErrors.GM_DSQUERY_FAIL, sql);
			try
			{
				StringBuilder buf = new StringBuilder(BUF_SIZE);
				while (gm.GMW_DS_Fetch(area, buf, BUF_SIZE, 1) > 0)
				{
					string rec = buf.ToString();
					int end = rec.IndexOf(REC_DELIM);
					if (end == -1)
						throw new MVException(MVErrors.GM_NORECDELIMINFLD);
					rows.Add(rec.Substring(0, end).Split(FLD_DELIM[0]));
					buf.Length = 0;
				}
			}
			finally
			{
				gm.GMW_DS_Close(area);
			}
			return rows;
		}

		public override Task<DataTable> queryDT(string sql)
		{
			return Task.FromResult(queryTable(sql));
		}

		/// <summary>
		/// The source of a run: the query's rows, read through a reader over them.
		/// </summary>
		public override DbDataReader srcReader(string sql)
		{
			return queryTable(m_conBase.checkSql(sql)).CreateDataReader();
		}

		private DataTable queryTable(string sql)
		{
			DataTable dt = new DataTable();
			foreach (string name in getSelectFieldNames(sql))
				dt.Columns.Add(name, typeof(string));
			foreach (string[] row in queryAL(sql))
			{
				if (row.Length != dt.Columns.Count)
					throw new MVException(MVErrors.EXP_SQLPARSE);
				dt.Rows.Add(row);
			}
			return dt;
		}

		/// <summary>
		/// The field names of "SELECT f1, t.f2, f3 AS n FROM ...": plain names only ('*', '+' and
		/// functions can't be named, EXP_SQLPARSE).
		/// </summary>
		internal static string[] getSelectFieldNames(string sql)
		{
			string upper = sql.ToUpper();
			int start = upper.IndexOf("SELECT ");
			int end = upper.IndexOf(" FROM ");
			if (start == -1 || end < start)
				throw new MVException(MVErrors.EXP_SQLPARSE);
			string list = sql.Substring(start + 7, end - start - 7).Trim();
			if (list.ToUpper().StartsWith("DISTINCT "))
				list = list.Substring(9);
			if (list.IndexOfAny(new char[] { '*', '+', '(' }) != -1)
				throw new MVException(MVErrors.EXP_SQLPARSE);
			string[] names = list.Split(',');
			for (int i = 0; i < names.Length; i++)
			{
				string name = names[i].Trim();
				int asPos = name.ToUpper().LastIndexOf(" AS ");
				if (asPos != -1)
					name = name.Substring(asPos + 4).Trim();
				else if (name.IndexOf(' ') != -1)
					name = name.Substring(name.LastIndexOf(' ') + 1);
				if (name.IndexOf('.') != -1)
					name = name.Substring(name.LastIndexOf('.') + 1);
				if (name.Length == 0)
					throw new MVException(MVErrors.EXP_SQLBADFIELD, names[i]);
				names[i] = name;
			}
			return names;
		}

		public override ITRecordSchema getRecordSchema(string tableName)
		{
			ITRecordSchema schema = (ITRecordSchema)m_tblSchemas[tableName];
			if (schema == null)
			{
				schema = base.getRecordSchema(tableName);
				m_tblSchemas[tableName] = schema;
			}
			return schema;
		}

		/// <summary>
		/// The source reader is made here, not by a command, so it is closed here too.
		/// </summary>
		public override void close()
		{
			if (m_srcReaderCmd == null && m_srcDataRdr != null)
			{
				m_srcDataRdr.Close();
				m_srcDataRdr = null;
			}
			base.close();
		}

		// ---------------- org chart ----------------
		// An org chart is kept in CONTSUPP rows of RECTYPE 'O' under the ACCOUNTNO of the contact
		// holding it: CONTACT is the node's name, CONTSUPREF the RECID of its parent node (blank
		// at the top) and LINKACCT, for a contact, that contact's ACCOUNTNO.

		/// <summary>
		/// Reads the org charts already in GoldMine into the chart.
		/// </summary>
		public void buildPTree(OrgChart orgChart, IUpdateOrgChartRun caller)
		{
			string[][] rows = query("SELECT recid, accountno, contact, linkacct, contsupref FROM contsupp WHERE rectype = 'O'");
			Hashtable byRecId = new Hashtable();
			foreach (string[] row in rows)
			{
				OrgChart.Node node = new OrgChart.Node(row[2].Trim(), row[1], row[3].Trim());
				node.recId = row[0];
				byRecId[row[0]] = node;
			}
			foreach (string[] row in rows)
				orgChart.addNode((OrgChart.Node)byRecId[row[4].Trim()], (OrgChart.Node)byRecId[row[0]]);
			caller.updateStatus("Read " + rows.Length + " org chart entries");
		}

		/// <summary>
		/// Deletes every org chart in GoldMine and empties the chart.
		/// </summary>
		public void clearTree(OrgChart orgChart, IUpdateOrgChartRun caller)
		{
			string[][] rows = query("SELECT recid FROM contsupp WHERE rectype = 'O'");
			int area = getCSArea();
			foreach (string[] row in rows)
			{
				if (GM.SeekExact(area, row[0]))
					getGM().Delete(area);
			}
			orgChart.initPTree();
			caller.updateStatus("Deleted " + rows.Length + " org chart entries");
		}

		/// <summary>
		/// Writes the chart's new nodes, each parent before its children. With updateCaller the
		/// caller sees the count after each row and can stop the writing.
		/// </summary>
		public void writeOrgChart(OrgChart orgChart, bool updateCaller, IUpdateOrgChartRun caller, int readCnt, int writeCnt, int filCnt)
		{
			foreach (OrgChart.Node root in orgChart.getRoots())
			{
				if (writeNode(root, root.acntNo, updateCaller, caller, readCnt, ref writeCnt, filCnt))
					return;
			}
		}

		// true when the caller stopped the run
		private bool writeNode(OrgChart.Node node, string acntNo, bool updateCaller, IUpdateOrgChartRun caller, int readCnt, ref int writeCnt, int filCnt)
		{
			if (node.recId == null)
			{
				int area = getCSArea();
				node.recId = newGMRecord(area);
				GM.Write(area, "ACCOUNTNO", acntNo);
				GM.Write(area, "RECTYPE", "O");
				GM.Write(area, "CONTACT", node.name);
				GM.Write(area, "LINKACCT", node.linkAcct);
				GM.Write(area, "CONTSUPREF", node.parent == null ? "" : node.parent.recId);
				GM.Unlock(area);
				writeCnt++;
				if (updateCaller && caller.updateCallback(readCnt, writeCnt, filCnt))
					return true;
			}
			foreach (OrgChart.Node child in node.children)
			{
				if (writeNode(child, acntNo, updateCaller, caller, readCnt, ref writeCnt, filCnt))
					return true;
			}
			return false;
		}

		private int getCSArea()
		{
			if (m_csArea == -1)
				m_csArea = openTable("CONTSUPP");
			return m_csArea;
		}
	}
}
