using System;
using System.Collections;
using System.Data.Common;

using log4net;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.db.saleslogix
{
	/// <summary>
	/// SalesLogix database reached through the SalesLogix OLE DB provider. The provider allocates
	/// record ids (slx_DBIDs) and gives the native connection, whose password is the read/write
	/// password the data connection string carries.
	/// </summary>
	public class SLXPhysDB : PhysDB, ISLXPhysDB
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(SLXPhysDB).FullName);

		private PickListManager m_pickListMgr = null;

		public SLXPhysDB(ConnectorBase conBase)
			: base(conBase)
		{
		}

		/// <summary>
		/// The read/write password, read from the provider's native connection information over
		/// a connection made without it (error 85004 on failure).
		/// </summary>
		public string getRWPassword()
		{
			try
			{
				DbConnection con = openConnection(((ConnectorSLX6SQL)m_conBase).getRWPasswordConStr());
				try
				{
					DbCommand cmd = con.CreateCommand();
					cmd.CommandText = "slx_GetNativeConnInfo()";
					DbConnectionStringBuilder info = new DbConnectionStringBuilder();
					info.ConnectionString = Convert.ToString(cmd.ExecuteScalar());
					object pwd;
					return info.TryGetValue("Password", out pwd) ? Convert.ToString(pwd) : "";
				}
				finally
				{
					con.Close();
				}
			}
			catch (Exception e)
			{
				if (dlog.IsDebugEnabled)
					dlog.Debug("getRWPassword: " + e.Message);
				throw new MVException(MVErrors.SLX_FAIL_RWPASSWORD, e.Message);
			}
		}

		/// <summary>
		/// Appends count new ids of the table, as the provider allocates them (error 85003 on
		/// failure).
		/// </summary>
		public void buildIdList(ArrayList idList, string tableName, int count)
		{
			try
			{
				DbCommand cmd = getDataCon().CreateCommand();
				cmd.CommandText = "slx_DBIDs(?, ?)";
				DbParameter p = cmd.CreateParameter();
				p.Value = tableName;
				cmd.Parameters.Add(p);
				p = cmd.CreateParameter();
				p.Value = count;
				cmd.Parameters.Add(p);
				foreach (string[] row in queryALCmd(cmd))
				{
					idList.Add(row[0]);
				}
			}
			catch (Exception e)
			{
				throw new MVException(MVErrors.SLX_GENIDSERROR, tableName, e.Message);
			}
		}

		public PickListManager getPickListManager()
		{
			if (m_pickListMgr == null)
				m_pickListMgr = new PickListManager(this);
			return m_pickListMgr;
		}
	}
}
