using System;
using System.Collections;

using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.Histories;

namespace com.peltatec.inaport.db.act_7_8
{
	/// <summary>
	/// How a history table gathers its records: through SQL on the database, through the CRM's
	/// own lists, or as the histories a contact has or owns.
	/// </summary>
	public enum AggregationType
	{
		SQL, CRM, HAS_AGGREGATE, OWNED_AGGREGATE
	}

	/// <summary>
	/// Histories of the given type numbers (SystemHistoryType), of contacts or of companies.
	/// </summary>
	public class ActManagerHistory : ActManagerBase
	{
		private HistoryManager m_mgr;
		/// <summary>null: every type</summary>
		private int[] m_types;
		private bool m_forContacts;

		/// <summary>Every history of contacts.</summary>
		public ActManagerHistory(ActFramework fw) : this(fw, null, true, true, AggregationType.HAS_AGGREGATE)
		{
		}

		/// <summary>
		/// forContacts chooses the histories linked to contacts (else to companies). includeSystem
		/// and aggregation tell how the framework gathers them; in memory all ways give the same.
		/// </summary>
		public ActManagerHistory(ActFramework fw, int[] types, bool includeSystem, bool forContacts, AggregationType aggregation)
			: base(fw)
		{
			m_mgr = fw.Histories;
			m_types = types;
			m_forContacts = forContacts;
		}

		public override object getActManager()
		{
			return m_mgr;
		}

		public override DBFieldDescriptor[] getFieldDescriptors()
		{
			return m_mgr.GetFieldDescriptors();
		}

		private bool isMine(History hist)
		{
			if (m_types != null && Array.IndexOf(m_types, hist.HistoryType.ClearType) == -1)
				return false;
			if (m_forContacts)
				return hist.ContactList != null && hist.ContactList.Count > 0;
			return hist.CompanyList != null && hist.CompanyList.Count > 0;
		}

		public override IEnumerator getEnum()
		{
			ArrayList list = new ArrayList();
			foreach (History hist in m_mgr.GetHistories())
			{
				if (isMine(hist))
					list.Add(hist);
			}
			return list.GetEnumerator();
		}

		/// <summary>A general history linked to nobody yet, by the current user.</summary>
		public override object newEntity()
		{
			return m_mgr.CreateHistory((ContactList)null, null, null, Guid.Empty,
				new HistoryType(SystemHistoryType.GeneralHistory), false, DateTime.Now, DateTime.Now, "", "",
				null, m_fw.CurrentUser.ID, m_fw.CurrentUser.ID);
		}

		public override object findEntity(string guid)
		{
			Guid id = new Guid(guid);
			foreach (History hist in m_mgr.GetHistories())
			{
				if (hist.ID == id && isMine(hist))
					return hist;
			}
			return null;
		}

		/// <summary>The history with this id linked to the parent contact or company; else null.</summary>
		public History findEntity(string guid, string parentId)
		{
			History hist = (History)findEntity(guid);
			if (hist == null)
				return null;
			Guid parent = new Guid(parentId);
			if (hist.ContactList != null)
			{
				foreach (Contact cont in hist.ContactList)
				{
					if (cont.ID == parent)
						return hist;
				}
			}
			if (hist.CompanyList != null)
			{
				foreach (Company comp in hist.CompanyList)
				{
					if (comp.ID == parent)
						return hist;
				}
			}
			return null;
		}

		public override void deleteEntity(object entity)
		{
			((History)entity).Delete();
		}
	}
}
