/*
 * Puts the framework's ContactManager behind the generic entity manager. An extra overload creates
 * a contact under a given company.
 */
using System;
using System.Collections;

using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;

namespace com.peltatec.inaport.db.act_7_8
{
	public class ActManagerContact : ActManagerBase
	{
		private ContactManager m_mgr;

		public ActManagerContact(ActFramework fw) : base(fw)
		{
			m_mgr = fw.Contacts;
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
			return m_mgr.GetContacts().GetEnumerator();
		}

		public override object newEntity()
		{
			return m_mgr.CreateContact();
		}

		/// <summary>A new contact of the company.</summary>
		public object newEntity(Company comp)
		{
			return m_mgr.CreateContact(comp);
		}

		/// <summary>A null or malformed id throws, as the Guid does.</summary>
		public override object findEntity(string guid)
		{
			Guid id = new Guid(guid);
			// The lookup is a linear scan over every contact comparing ids, so its cost grows with
			// the number of contacts; the first match is returned.
			foreach (Contact cont in m_mgr.GetContacts())
			{
				if (cont.ID == id)
					return cont;
			}
			return null;
		}

		/// <summary>
		/// The entity must be a Contact; any other object throws an invalid cast.
		/// </summary>
		public override void deleteEntity(object entity)
		{
			((Contact)entity).Delete();
		}
	}
}
