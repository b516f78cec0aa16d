/*
 * Puts the framework's GroupManager behind the generic entity manager. Groups are created, listed
 * and deleted through it and found by scanning.
 */
using System;
using System.Collections;

using Act.Framework;
using Act.Framework.ComponentModel;
using Act.Framework.Groups;

namespace com.peltatec.inaport.db.act_7_8
{
	public class ActManagerGroups : ActManagerBase
	{
		private GroupManager m_mgr;

		public ActManagerGroups(ActFramework fw) : base(fw)
		{
			m_mgr = fw.Groups;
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
			return m_mgr.GetGroups().GetEnumerator();
		}

		public override object newEntity()
		{
			return m_mgr.CreateGroup();
		}

		public override object findEntity(string guid)
		{
			// A null or malformed id throws from the Guid constructor before any group is read.
			Guid id = new Guid(guid);
			// The scan runs linearly over all groups and returns null when none has the id.
			foreach (Group group in m_mgr.GetGroups())
			{
				if (group.ID == id)
					return group;
			}
			return null;
		}

		public override void deleteEntity(object entity)
		{
			((Group)entity).Delete();
		}
	}
}
