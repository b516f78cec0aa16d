/*
 * Puts the ACT! framework's CompanyManager behind the generic manager interface, so that companies
 * can be listed, created, found by id and deleted. Lookup by id walks every company, and
 * getCompanyList builds on that lookup to return the one company as a list.
 */
using System;
using System.Collections;

using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.ComponentModel;

namespace com.peltatec.inaport.db.act_7_8
{
	public class ActManagerCompany : ActManagerBase
	{
		private CompanyManager m_mgr;

		public ActManagerCompany(ActFramework fw) : base(fw)
		{
			m_mgr = fw.Companies;
		}

		public override object getActManager()
		{
			return m_mgr;
		}

		public override DBFieldDescriptor[] getFieldDescriptors()
		{
			return m_mgr.GetFieldDescriptors();
		}

		public override IEnumerator getEnum()
		{
			return m_mgr.GetCompanies().GetEnumerator();
		}

		public override object newEntity()
		{
			return m_mgr.CreateCompany();
		}

		/// <summary>A null or malformed id throws, as the Guid does.</summary>
		public override object findEntity(string guid)
		{
			Guid id = new Guid(guid);
			// Returns the first company whose ID matches, so a lookup takes longer as the number
			// of companies grows.
			foreach (Company comp in m_mgr.GetCompanies())
			{
				if (comp.ID == id)
					return comp;
			}
			return null;
		}

		/// <summary>The company with this id as a one-company list; null when there is none.</summary>
		public CompanyList getCompanyList(string compId)
		{
			Company comp = (Company)findEntity(compId);
			return comp == null ? null : m_mgr.GetCompanyAsCompanyList(comp);
		}

		public override void deleteEntity(object entity)
		{
			((Company)entity).Delete();
		}
	}
}
