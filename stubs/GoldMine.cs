// Stand-in for GoldMine itself, a Windows host program that isn't rebuilt here: its API DLL
// (GM5S32/GM6S32/GM7S32.dll, declared in db/goldmine/GoldmineDLLs.cs) as the project reaches it
// through IGMnS32. It keeps the records it is given in memory (GMnS32.Tables: table name ->
// records, field name -> text, names without regard to case) and answers DS_Query for
// "SELECT f1, f2 FROM table [WHERE f = 'v' [AND f = 'v' ...]] [ORDER BY ...]".
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace com.peltatec.inaport.db.goldmine
{
	public class GMnS32 : IGMnS32
	{
		public static Dictionary<string, List<Dictionary<string, string>>> Tables =
			new Dictionary<string, List<Dictionary<string, string>>>(StringComparer.OrdinalIgnoreCase);

		private class Area
		{
			public string table;
			public string order = "RECID";
			public Dictionary<string, string> current;
			public Queue<string> rows;
		}

		private static Dictionary<int, Area> s_areas = new Dictionary<int, Area>();
		private static int s_nextArea = 1;
		private static int s_nextId = 1;

		public int Version;

		public GMnS32(int version)
		{
			Version = version;
		}

		public static List<Dictionary<string, string>> getTable(string name)
		{
			List<Dictionary<string, string>> tbl;
			if (!Tables.TryGetValue(name, out tbl))
			{
				tbl = new List<Dictionary<string, string>>();
				Tables[name] = tbl;
			}
			return tbl;
		}

		public static Dictionary<string, string> newRecord()
		{
			return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}

		private static string newId()
		{
			return "SI" + (s_nextId++).ToString("D13");
		}

		private static int newArea(Area a)
		{
			s_areas[s_nextArea] = a;
			return s_nextArea++;
		}

		/// <summary>
		/// These four calls do nothing or just return 1: no BDE is loaded, no user or password is
		/// checked and licInfo is left unfilled.
		/// </summary>
		public void GMW_LoadBDE(string sysDir, string goldDir, string commonDir, string userName, string userPassWord) { }
		public void GMW_UnloadBDE() { }
		public int GMW_SetSQLUserPass(string userName, string userPassWord) { return 1; }
		public int GMW_GetLicenseInfo(byte[] licInfo) { return 1; }

		/// <summary>
		/// index, minVal and maxVal are ignored, so every record of the table comes back, not only
		/// those within the index range; filter is handed on to GMW_DS_Query, which also ignores
		/// it.
		/// </summary>
		public int GMW_DS_Range(string table, string index, string minVal, string maxVal, string fields, string filter, string fieldDelim, string recordDelim)
		{
			return GMW_DS_Query("SELECT " + fields.Replace(';', ',') + " FROM " + table, filter, fieldDelim, recordDelim);
		}

		public int GMW_DS_Query(string sql, string filter, string fieldDelim, string recordDelim)
		{
			Match m = Regex.Match(sql, @"^\s*SELECT\s+(.+?)\s+FROM\s+(\w+)(?:\s+WHERE\s+(.+?))?(?:\s+ORDER\s+BY\s+.*)?\s*$",
				RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!m.Success)
				return 0;
			List<string[]> conds = new List<string[]>();
			if (m.Groups[3].Success)
			{
				foreach (string c in Regex.Split(m.Groups[3].Value, @"\s+AND\s+", RegexOptions.IgnoreCase))
				{
					Match cm = Regex.Match(c.Trim(), @"^(\w+)\s*=\s*'((?:[^']|'')*)'$");
					if (!cm.Success)
						return 0;
					conds.Add(new string[] { cm.Groups[1].Value, cm.Groups[2].Value.Replace("''", "'") });
				}
			}
			string[] fields = m.Groups[1].Value.Split(',');
			Area a = new Area();
			a.rows = new Queue<string>();
			foreach (Dictionary<string, string> rec in getTable(m.Groups[2].Value))
			{
				bool ok = true;
				foreach (string[] c in conds)
					ok = ok && val(rec, c[0]).Equals(c[1]);
				if (!ok)
					continue;
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < fields.Length; i++)
					sb.Append(i == 0 ? "" : fieldDelim).Append(val(rec, fields[i].Trim()));
				a.rows.Enqueue(sb.Append(recordDelim).ToString());
			}
			return newArea(a);
		}

		private static string val(Dictionary<string, string> rec, string fld)
		{
			string v;
			return rec.TryGetValue(fld, out v) ? v : "";
		}

		/// <summary>
		/// bufSize is ignored: whole rows are appended to pBuffer however long they get.
		/// </summary>
		public int GMW_DS_Fetch(int workArea, StringBuilder pBuffer, int bufSize, int nGetRecs)
		{
			Area a = s_areas[workArea];
			int n = 0;
			while (n < nGetRecs && a.rows.Count > 0)
			{
				pBuffer.Append(a.rows.Dequeue());
				n++;
			}
			return n;
		}

		public int GMW_DS_Close(int workArea) { return s_areas.Remove(workArea) ? 1 : 0; }

		public int GMW_DB_Open(string tblName)
		{
			Area a = new Area();
			a.table = tblName;
			getTable(tblName);
			return newArea(a);
		}

		public int GMW_DB_Close(int workArea) { return s_areas.Remove(workArea) ? 1 : 0; }
		/// <summary>
		/// Every table reports as not SQL (0).
		/// </summary>
		public int GMW_DB_IsSQL(int workArea) { return 0; }
		/// <summary>
		/// No range is set, so Top, Skip and Bottom walk the whole table.
		/// </summary>
		public int GMW_DB_Range(int workArea, string minVal, string maxVal, string index) { return 1; }

		/// <summary>
		/// The tag is kept only as the field that SeekExact compares. Top, Skip and Bottom still
		/// follow insertion order rather than the order of the index.
		/// </summary>
		public int GMW_DB_SetOrder(int workArea, string index)
		{
			s_areas[workArea].order = index;
			return 1;
		}

		public int GMW_DB_RecNo(int workArea)
		{
			Area a = s_areas[workArea];
			return getTable(a.table).IndexOf(a.current) + 1;
		}

		public int GMW_DB_Top(int workArea) { return move(workArea, 0); }
		public int GMW_DB_Bottom(int workArea) { return move(workArea, getTable(s_areas[workArea].table).Count - 1); }
		public int GMW_DB_Skip(int workArea, short nSkip) { return move(workArea, GMW_DB_RecNo(workArea) - 1 + nSkip); }

		private int move(int workArea, int idx)
		{
			List<Dictionary<string, string>> tbl = getTable(s_areas[workArea].table);
			if (idx < 0 || idx >= tbl.Count)
				return 0;
			s_areas[workArea].current = tbl[idx];
			return 1;
		}

		public int Seek(int workArea, string seekVal) { return SeekExact(workArea, seekVal) ? 1 : 0; }

		public bool SeekExact(int workArea, string seekVal)
		{
			Area a = s_areas[workArea];
			foreach (Dictionary<string, string> rec in getTable(a.table))
			{
				if (val(rec, a.order).Equals(seekVal))
				{
					a.current = rec;
					return true;
				}
			}
			return false;
		}

		public void Read(int workArea, string fieldName, StringBuilder fieldBuffer, int bufferSize)
		{
			fieldBuffer.Append(val(s_areas[workArea].current, fieldName));
		}

		public void Write(int workArea, string fieldName, StringBuilder fieldBuffer, int addTo)
		{
			Dictionary<string, string> rec = s_areas[workArea].current;
			rec[fieldName] = (addTo != 0 ? val(rec, fieldName) : "") + fieldBuffer.ToString();
		}

		public void Append(int workArea, StringBuilder recID)
		{
			Area a = s_areas[workArea];
			a.current = newRecord();
			a.current["RECID"] = newId();
			getTable(a.table).Add(a.current);
			recID.Append(a.current["RECID"]);
		}

		public void Delete(int workArea)
		{
			Area a = s_areas[workArea];
			getTable(a.table).Remove(a.current);
			a.current = null;
		}

		public int GMW_DB_Unlock(int workArea) { return 1; }

		public int GMW_NewRecID(StringBuilder recid, StringBuilder userName)
		{
			recid.Append(newId());
			return 1;
		}
	}
}

// Stand-in for GoldMine's GMXMLAPI COM object: the DB_ calls, LoadAPI and UnloadAPI act on the
// same in-memory records as GMnS32; any other call answers code 0 (failed).
namespace GMXMLAPI
{
	public interface IGoldMineData
	{
		string ExecuteCommand(string xml);
	}

	public class GoldMineDataClass : IGoldMineData
	{
		private com.peltatec.inaport.db.goldmine.GMnS32 m_gm = new com.peltatec.inaport.db.goldmine.GMnS32(7);

		public string ExecuteCommand(string xml)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.LoadXml(xml);
			System.Func<string, string> d = name =>
			{
				System.Xml.XmlNode n = doc.DocumentElement.SelectSingleNode("data[@name='" + name + "']");
				return n == null ? "" : n.InnerText;
			};
			int area = d("Area").Length > 0 ? int.Parse(d("Area")) : 0;
			int code = 1;
			string result = "";
			StringBuilder sb = new StringBuilder();
			switch (doc.DocumentElement.GetAttribute("call"))
			{
				case "LoadAPI": case "UnloadAPI": case "DB_Close": case "DB_Unlock": break;
				case "DB_Open": result = m_gm.GMW_DB_Open(d("Table")).ToString(); break;
				case "DB_SetOrder": code = m_gm.GMW_DB_SetOrder(area, d("Tag")); break;
				case "DB_Seek": code = m_gm.Seek(area, d("Expression")); break;
				case "DB_Top": code = m_gm.GMW_DB_Top(area); break;
				case "DB_Skip": code = m_gm.GMW_DB_Skip(area, short.Parse(d("Skip"))); break;
				case "DB_Read": m_gm.Read(area, d("Field"), sb, 0); result = sb.ToString(); break;
				case "DB_Replace": m_gm.Write(area, d("Field"), new StringBuilder(d("NewValue")), int.Parse(d("Append"))); break;
				case "DB_Append": m_gm.Append(area, sb); result = sb.ToString(); break;
				case "DB_Delete": m_gm.Delete(area); break;
				default: code = 0; break;
			}
			return "<GMAPI SessionID=\"stand-in\"><status code=\"" + code + "\">" + System.Security.SecurityElement.Escape(result) + "</status></GMAPI>";
		}
	}
}
