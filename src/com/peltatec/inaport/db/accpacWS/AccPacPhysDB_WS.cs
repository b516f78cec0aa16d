namespace com.peltatec.inaport.db.accpacWS
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Net;
	using log4net;
	using SageCRM71Service;
	using com.peltatec.utils;
	using com.peltatec.inaport.exceptions;
	using com.peltatec.inaport.profile;
	using com.peltatec.inaport.db.accpac;
	using com.peltatec.inaport.db.connectors;

	/// <summary>
	/// The Sage CRM database reached through its web service (the connector's URL): one session,
	/// opened by logon with the connector's login on first use and closed by logoff. Rows are read
	/// with queryrecord and written with addrecord / updaterecord; documents are sent with
	/// addresource.
	/// </summary>
	public class AccPacPhysDB_WS : SageCRMPhysDB_Base
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(AccPacPhysDB_WS).FullName);

		private ConnectorAccPacWS m_con;
		private WebService m_service;

		public AccPacPhysDB_WS(ConnectorBase connector) : base(connector)
		{
			m_con = (ConnectorAccPacWS)connector;
		}

		/// <summary>The logged-on service; logs on at the first call.</summary>
		private WebService getService()
		{
			if (m_service != null)
				return m_service;
			WebService ws = new WebService();
			ws.Url = m_con.getURL();
			if (m_con.getUseProxy())
			{
				WebProxy proxy = new WebProxy(m_con.getProxyURL(), m_con.getProxyPort());
				if (m_con.getUseDefaultCredentials())
					proxy.Credentials = CredentialCache.DefaultCredentials;
				else
					proxy.Credentials = new NetworkCredential(m_con.getProxyLogin(), m_con.getProxyPwd());
				ws.Proxy = proxy;
			}
			try
			{
				logonresult res = ws.logon(m_con.getBaseLoginName(), m_con.getBasePassword());
				ws.SessionHeaderValue = new SessionHeader();
				ws.SessionHeaderValue.sessionId = res.sessionid;
			}
			catch (Exception e)
			{
				throw new MVException(MVErrors.ACCPAC_WSLOGINFAIL, new string[] { e.Message, ws.Url, m_con.getBaseLoginName() });
			}
			m_con.setSessionId(ws.SessionHeaderValue.sessionId);
			m_con.setURL_LoggedIn(ws.Url);
			if (dlog.IsDebugEnabled)
				dlog.Debug("getService: logged on to " + ws.Url);
			m_service = ws;
			return m_service;
		}

		public override void close()
		{
			if (m_service != null)
			{
				try
				{
					m_service.logoff(m_service.SessionHeaderValue.sessionId);
				}
				catch (Exception e)
				{
					dlog.Error("close: logoff failed: " + e.Message);
				}
				m_service = null;
				m_con.setSessionId("");
				m_con.setURL_LoggedIn("");
			}
		}

		public override bool testConnection()
		{
			return getService() != null;
		}

		/// <summary>The entity's fields, from getmetadata.</summary>
		public override ITRecordSchema getRecordSchema(string tableName)
		{
			recordfield[] flds = getService().getmetadata(tableName).records;
			ITRecordSchema schema = new ITRecordSchema();
			for (int i = 0; flds != null && i < flds.Length; i++)
			{
				DBEnums.DataType type;
				switch (flds[i].type)
				{
					case crmrecordtype.datetime: type = DBEnums.DataType.DATETIME; break;
					case crmrecordtype.integer: type = DBEnums.DataType.INTEGER; break;
					case crmrecordtype.@decimal: type = DBEnums.DataType.DECIMAL; break;
					default: type = DBEnums.DataType.VARCHAR; break;
				}
				int len = 0;
				Int32.TryParse(flds[i].value, out len);
				schema.addFieldSchema(new ITFieldSchema(i + 1, len, i + 1, flds[i].name, flds[i].name, type, 1));
			}
			return schema;
		}

		/// <summary>
		/// The given fields of the rows of table that meet where (a condition as in a SQL WHERE,
		/// empty for all rows); a field the row lacks is "NULL_VALUE".
		/// </summary>
		public string[][] query(string[] fields, string table, string where)
		{
			crmrecord[] recs;
			try
			{
				recs = getService().queryrecord(String.Join(",", fields), where, table, "").records;
			}
			catch (MVException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new MVException(ErrDefs.M_QUERY_DISALLOWED, new string[] { table + ": " + where, e.Message });
			}
			if (recs == null)
				return new string[0][];
			string[][] rows = new string[recs.Length][];
			for (int r = 0; r < recs.Length; r++)
			{
				rows[r] = new string[fields.Length];
				for (int f = 0; f < fields.Length; f++)
				{
					string val = fieldVal(recs[r], fields[f]);
					rows[r][f] = val ?? "NULL_VALUE";
				}
			}
			return rows;
		}

		/// <summary>
		/// A "SELECT fields FROM table [WHERE condition]" answered through the service by
		/// query(fields, table, where); there is no SQL connection to the web-service database.
		/// </summary>
		public override string[][] query(string sql, bool releaseRst)
		{
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(sql,
				@"^\s*SELECT\s+(.+?)\s+FROM\s+(\S+)(?:\s+WHERE\s+(.+?))?\s*$",
				System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
			if (!m.Success)
				throw new MVException(ErrDefs.M_QUERY_DISALLOWED, new string[] { sql, "not a SELECT ... FROM ... [WHERE ...]" });
			string[] fields = m.Groups[1].Value.Split(',');
			for (int i = 0; i < fields.Length; i++)
				fields[i] = fields[i].Trim();
			return query(fields, m.Groups[2].Value, m.Groups[3].Value);
		}

		/// <summary>The value of the named field of the row (names ignore case), null when absent.</summary>
		internal static string fieldVal(crmrecord rec, string name)
		{
			for (int i = 0; rec.records != null && i < rec.records.Length; i++)
			{
				if (rec.records[i].name.Equals(name, StringComparison.OrdinalIgnoreCase))
					return rec.records[i].value;
			}
			return null;
		}

		/// <summary>Adds the row and returns it as the CRM stored it, with its new id.</summary>
		public crmrecord addRecord(string table, crmrecord rec)
		{
			addrecordresult res;
			try
			{
				res = getService().addrecord(table, new crmrecord[] { rec });
			}
			catch (MVException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new MVException(MVErrors.ACCPAC_INSERTFAIL, new string[] { table, e.Message });
			}
			if (res.records == null || res.records.Length == 0)
				throw new MVException(MVErrors.ACCPAC_INSERTFAIL, new string[] { table, "no record returned" });
			return res.records[0];
		}

		/// <summary>Updates the row that the record's id field names.</summary>
		public void updateRecord(string table, crmrecord rec)
		{
			bool ok;
			try
			{
				ok = getService().updaterecord(table, new crmrecord[] { rec }).updatesuccess;
			}
			catch (MVException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new MVException(MVErrors.ACCPAC_UPDATE_FAIL, new string[] { table, e.Message });
			}
			if (!ok)
				throw new MVException(MVErrors.ACCPAC_UPDATE_FAIL, new string[] { table, "update refused" });
		}

		/// <summary>The CRM users (ids are User_UserId), as AccPacUserInfo.</summary>
		public override ArrayList getUserInfo()
		{
			return AccPacPhysDB.toUserInfo(query(new string[] { "User_UserId", "User_Logon", "User_FirstName", "User_LastName" }, "Users", ""));
		}

		// ---------------- documents ----------------

		public override string getCompanyLibDir(string compName, string lastName, string firstName)
		{
			return AccPacPhysDB.companyLibDir(compName, lastName, firstName);
		}

		public override string[] getDocumentPath(string sourcePath, string sourceName,
			string compName, string lastName, string firstName)
		{
			return AccPacPhysDB.documentPath(sourcePath, sourceName, compName, lastName, firstName);
		}

		public override string[] getLibAttachPaths(string sourcePath, string userId)
		{
			return AccPacPhysDB.attachPaths(sourcePath, getUserName(userId) + "\\", MVErrors.ACCPAC_FAIL_LIBATTACHPATH);
		}

		public override string[] getCommAttachPaths(string sourcePath, string userId, string commId)
		{
			return AccPacPhysDB.attachPaths(sourcePath, getUserName(userId) + "\\" + commId + "\\", MVErrors.ACCPAC_FAIL_COMATTACHPATH);
		}

		/// <summary>
		/// Sends the file to the CRM as the document of the Library row libId, stored under
		/// targetDir\targetFileName in the CRM Library.
		/// </summary>
		public override void copyFileToServer(string sourcePath, string targetDir, string targetFileName,
			string userId, string libId, string commid)
		{
			bool ok;
			try
			{
				ok = getService().addresource(targetFileName, targetDir, libId, File.ReadAllBytes(sourcePath)).success;
			}
			catch (MVException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new MVException(MVErrors.ACCPAC_FAIL_CRMDIRWRITE, new string[] { sourcePath, targetDir, e.Message });
			}
			if (!ok)
				throw new MVException(MVErrors.ACCPAC_FAIL_CRMDIRWRITE, new string[] { sourcePath, targetDir, "refused" });
		}
	}
}
