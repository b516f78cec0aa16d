namespace com.peltatec.inaport.db.accpac
{
	using System;
	using System.Collections;
	using System.Data.Common;
	using System.IO;
	using log4net;
	using com.peltatec.inaport.config;
	using com.peltatec.inaport.exceptions;
	using com.peltatec.inaport.db.connectors;

	/// <summary>
	/// Physical database of the Sage CRM SQL connectors (SQL Server and Oracle): table prefixes and
	/// ids from Custom_Tables, batches of new ids from SQL_Identity, the users, and the documents
	/// kept under the CRM Library directory (the connector's CRMDir).
	/// </summary>
	public class AccPacPhysDB : SageCRMPhysDB_Base
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(AccPacPhysDB).FullName);

		/// <summary>Lower-case table name to { prefix, table id }, read once.</summary>
		private Hashtable m_tblInfo = null;

		public AccPacPhysDB(ConnectorBase connector) : base(connector)
		{
		}

		private string[] getTableInfo(string tblName)
		{
			if (m_tblInfo == null)
			{
				Hashtable info = new Hashtable();
				try
				{
					string[][] rows = query("SELECT Bord_Name, Bord_Prefix, Bord_TableId FROM Custom_Tables");
					foreach (string[] row in rows)
						info[row[0].Trim().ToLower()] = new string[] { row[1].Trim(), row[2] };
				}
				catch (Exception e)
				{
					throw new MVException(MVErrors.ACCPAC_READPREFIXFAIL, new string[] { e.Message, m_conBase.getBaseServerName(), m_conBase.getBaseLoginName() });
				}
				m_tblInfo = info;
			}
			return (string[])m_tblInfo[tblName.ToLower()];
		}

		/// <summary>The column prefix of a table ("Comp" for Company), null for an unknown table.</summary>
		public string getPrefixFor(string tblName)
		{
			string[] info = getTableInfo(tblName);
			return info == null ? null : info[0];
		}

		public int getIdFor(string tblName)
		{
			string[] info = getTableInfo(tblName);
			return info == null ? -1 : Convert.ToInt32(info[1]);
		}

		/// <summary>
		/// Reserves the next count ids of the table in SQL_Identity and adds them to ids, lowest
		/// first.
		/// </summary>
		public void buildIdList(ArrayList ids, string tblName, string prefix, int tblId, int count)
		{
			string p = m_conBase.isOracleConnector() ? ":" : "@";
			ArrayList rows;
			try
			{
				DbCommand cmd = newCommand("UPDATE SQL_Identity SET Id_NextId = Id_NextId + " + p + "cnt WHERE Id_TableId = " + p + "tid",
					p, count, tblId);
				cmd.ExecuteNonQuery();
				rows = queryALCmd(newCommand("SELECT Id_NextId FROM SQL_Identity WHERE Id_TableId = " + p + "tid", p, -1, tblId));
			}
			catch (Exception e)
			{
				throw new MVException(MVErrors.ACCPAC_RANGE_FAIL, new string[] { tblName, e.Message });
			}
			if (rows.Count == 0)
				throw new MVException(MVErrors.ACCPAC_RANGE_FAIL, new string[] { tblName, "no SQL_Identity row for table id " + tblId });

			int next = Convert.ToInt32(Convert.ToDecimal(((string[])rows[0])[0], System.Globalization.CultureInfo.InvariantCulture));
			for (int id = next - count; id < next; id++)
				ids.Add(id.ToString());
			if (dlog.IsDebugEnabled)
				dlog.Debug("buildIdList: " + tblName + " (" + prefix + ") ids " + (next - count) + " - " + (next - 1));
		}

		private DbCommand newCommand(string sql, string p, int count, int tblId)
		{
			DbCommand cmd = m_conBase.getProviderFactory().CreateCommand();
			cmd.Connection = getDataCon();
			cmd.Transaction = m_transaction;
			cmd.CommandTimeout = m_conBase.getCommandTimeout();
			cmd.CommandText = sql;
			if (count >= 0)
				addParam(cmd, p + "cnt", count);
			addParam(cmd, p + "tid", tblId);
			return cmd;
		}

		private static void addParam(DbCommand cmd, string name, int val)
		{
			DbParameter param = cmd.CreateParameter();
			param.ParameterName = name;
			param.Value = val;
			cmd.Parameters.Add(param);
		}

		/// <summary>The CRM users (ids are User_UserId), as AccPacUserInfo.</summary>
		public override ArrayList getUserInfo()
		{
			return toUserInfo(query("SELECT User_UserId, User_Logon, User_FirstName, User_LastName FROM Users WHERE User_Deleted IS NULL"));
		}

		/// <summary>Rows of User_UserId, User_Logon, User_FirstName, User_LastName as AccPacUserInfo.</summary>
		internal static ArrayList toUserInfo(string[][] rows)
		{
			ArrayList users = new ArrayList();
			foreach (string[] row in rows)
			{
				AccPacUserInfo user = new AccPacUserInfo();
				user.setId(row[0]);
				user.setLogin(row[1]);
				user.setFullName((noNull(row[2]) + " " + noNull(row[3])).Trim());
				users.Add(user);
			}
			return users;
		}

		private static string noNull(string s)
		{
			return s == null || s.Equals("NULL_VALUE") ? "" : s;
		}

		// ---------------- documents ----------------

		public override string getCompanyLibDir(string compName, string lastName, string firstName)
		{
			return companyLibDir(compName, lastName, firstName);
		}

		public override string[] getDocumentPath(string sourcePath, string sourceName,
			string compName, string lastName, string firstName)
		{
			return documentPath(sourcePath, sourceName, compName, lastName, firstName);
		}

		public override string[] getLibAttachPaths(string sourcePath, string userId)
		{
			return attachPaths(sourcePath, getUserName(userId) + "\\", MVErrors.ACCPAC_FAIL_LIBATTACHPATH);
		}

		public override string[] getCommAttachPaths(string sourcePath, string userId, string commId)
		{
			return attachPaths(sourcePath, getUserName(userId) + "\\" + commId + "\\", MVErrors.ACCPAC_FAIL_COMATTACHPATH);
		}

		/// <summary>
		/// The Library sub-directory of a company ("Acme Ltd\"), or, without a company, of a person
		/// ("Smith, Ann\").
		/// </summary>
		internal static string companyLibDir(string compName, string lastName, string firstName)
		{
			string dir;
			if (!String.IsNullOrEmpty(compName))
				dir = compName;
			else if (!String.IsNullOrEmpty(lastName))
				dir = String.IsNullOrEmpty(firstName) ? lastName : lastName + ", " + firstName;
			else
				throw new MVException(MVErrors.ACCPAC_NO_COMP_NAME_DOCPATH);
			foreach (char c in Path.GetInvalidFileNameChars())
				dir = dir.Replace(c, '_');
			return dir + "\\";
		}

		/// <summary>
		/// { directory relative to the Library, file name }; the name is sourceName, or else the
		/// name of the source file.
		/// </summary>
		internal static string[] documentPath(string sourcePath, string sourceName,
			string compName, string lastName, string firstName)
		{
			if (String.IsNullOrEmpty(sourcePath))
				throw new MVException(MVErrors.ACCPAC_NOSOURCEPATH);
			string name = String.IsNullOrEmpty(sourceName) ? Path.GetFileName(sourcePath) : sourceName;
			return new string[] { companyLibDir(compName, lastName, firstName), name };
		}

		/// <summary>
		/// Attachments of a user go under the user's logon (and, for a communication, its id).
		/// </summary>
		internal static string[] attachPaths(string sourcePath, string dir, int errNo)
		{
			if (String.IsNullOrEmpty(sourcePath))
				throw new MVException(errNo, new string[] { sourcePath });
			return new string[] { dir, Path.GetFileName(sourcePath) };
		}

		/// <summary>
		/// Copies the file into the CRM Library directory (CRMDir\targetDir\targetFileName),
		/// creating the directory; an existing file is overwritten.
		/// </summary>
		public override void copyFileToServer(string sourcePath, string targetDir, string targetFileName,
			string userId, string libId, string commid)
		{
			string crmDir = ((ConnectorAccPacSQL)m_conBase).getCRMDir();
			if (String.IsNullOrEmpty(crmDir))
				throw new MVException(MVErrors.ACCPAC_NOCRMDIR);
			string dir = Path.Combine(crmDir, targetDir.Replace('\\', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar));
			try
			{
				Directory.CreateDirectory(dir);
			}
			catch (Exception e)
			{
				throw new MVException(MVErrors.ACCPAC_CRMDIRCREATEERROR, new string[] { dir, e.Message });
			}
			try
			{
				File.Copy(sourcePath, Path.Combine(dir, targetFileName), true);
			}
			catch (Exception e)
			{
				throw new MVException(MVErrors.ACCPAC_FAIL_CRMDIRWRITE, new string[] { sourcePath, dir, e.Message });
			}
		}
	}
}
