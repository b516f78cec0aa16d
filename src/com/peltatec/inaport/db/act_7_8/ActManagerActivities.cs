/*
 * Puts the framework's ActivityManager behind the generic entity manager. Field descriptors, the
 * activity list, creation, lookup and deletion all go straight to it.
 */
using System;
using System.Collections;

using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.ComponentModel;

namespace com.peltatec.inaport.db.act_7_8
{
	public class ActManagerActivities : ActManagerBase
	{
		private ActivityManager m_mgr;

		public ActManagerActivities(ActFramework fw) : base(fw)
		{
			m_mgr = fw.Activities;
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
			return m_mgr.GetActivities().GetEnumerator();
		}

		/// <summary>A new activity of the first activity type.</summary>
		public override object newEntity()
		{
			// The new activity takes the first type GetActivityTypes(true) returns.
			return m_mgr.CreateActivity(m_mgr.GetActivityTypes(true)[0]);
		}

		public override object findEntity(string guid)
		{
			// The lookup is by activity id, and the first instance found is returned; an empty
			// list gives null.
			ActivityList l = m_mgr.GetActivityInstancesByActivityId(new Guid[] { new Guid(guid) });
			return l.Count == 0 ? null : l[0];
		}

		public override void deleteEntity(object entity)
		{
			((Activity)entity).Delete();
		}
	}
}
