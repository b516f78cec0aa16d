using System;
using System.Threading.Tasks;

using Act.Framework;
using Act.Shared.Licensing;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.exceptions;
using com.peltatec.utils;

namespace com.peltatec.inaport.db.act_7_8
{
	/// <summary>
	/// An ACT! database opened from the connector's .PAD file (server name) with its login name
	/// and password. The tables read and write through the framework's managers, not through SQL.
	/// </summary>
	public class Act_7_8_PhysDB : PhysDB
	{
		static private log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(Act_7_8_PhysDB).FullName);

		/// <summary>The names ActTableFactory makes tables for.</summary>
		public static readonly string[] TABLES = { "CONTACT", "COMPANY", "GROUPS", "HISTORY",
			"CONTACT_HISTORY", "CONTACT_HISTORY_ALL", "CONTACT_ATTACHMENTS", "CONTACT_EMAIL",
			"COMPANY_HISTORY", "COMPANY_HISTORY_ALL", "COMPANY_ATTACHMENTS", "COMPANY_EMAIL",
			"COMPANY_DOCUMENTS", "ACTIVITIES" };

		private ActFramework m_fw;

		public Act_7_8_PhysDB(ConnectorBase conBase) : base(conBase)
		{
		}

		public override Task init()
		{
			getFramework();
			return Task.FromResult(0);
		}

		/// <summary>The framework logged on to the database, logging on at the first call.</summary>
		public ActFramework getFramework()
		{
			if (m_fw == null)
				m_fw = logOn();
			return m_fw;
		}

		/// <summary>A failed log on gives ACT_OPENFAIL with the .PAD file and the framework's message.</summary>
		private ActFramework logOn()
		{
			string pad = m_conBase.getBaseServerName();
			if (dlog.IsDebugEnabled)
				dlog.Debug("logOn: " + pad + "  user: " + m_conBase.getBaseLoginName());
			ActFramework fw = new ActFramework();
			try
			{
				fw.LogOn(pad, m_conBase.getBaseLoginName(), m_conBase.getBasePassword());
			}
			catch (Exception e)
			{
				throw new MVException(MVErrors.ACT_OPENFAIL, new object[] { pad, e.Message });
			}
			return fw;
		}

		/// <summary>The licence manager of the installed ACT!, which the licence check asks for its serial numbers.</summary>
		public LicenseManager getACTLicenseManager()
		{
			return new LicenseManager();
		}

		public override bool testConnection()
		{
			logOn().LogOff();
			return true;
		}

		public override void close()
		{
			if (m_fw != null)
			{
				m_fw.LogOff();
				m_fw = null;
			}
		}

		/// <summary>A table is read through its manager, so there is nothing to open.</summary>
		public override Task<int> openSource(string tableName)
		{
			return Task.FromResult(0);
		}

		public override IntToStr[] getTableSet(IPhysDB.RequiredSet requiredSet = IPhysDB.RequiredSet.Source)
		{
			IntToStr[] set = new IntToStr[TABLES.Length];
			for (int i = 0; i < TABLES.Length; i++)
				set[i] = new IntToStr(i, TABLES[i]);
			return set;
		}
	}
}
