using System.Collections;

using Act.Framework;
using Act.Framework.ComponentModel;

namespace com.peltatec.inaport.db.act_7_8
{
	/// <summary>
	/// One kind of ACT! entity (contacts, companies, ...) behind the tool's generic manager
	/// interface: its field descriptors, its entities, and creating, finding and deleting one.
	/// </summary>
	public abstract class ActManagerBase
	{
		protected ActFramework m_fw;

		public ActManagerBase(ActFramework fw)
		{
			m_fw = fw;
		}

		/// <summary>The framework's own manager this one wraps.</summary>
		public abstract object getActManager();

		public abstract DBFieldDescriptor[] getFieldDescriptors();

		/// <summary>An enumerator over the entities, from the first.</summary>
		public abstract IEnumerator getEnum();

		/// <summary>A new entity, saved by its Update().</summary>
		public abstract object newEntity();

		/// <summary>The entity with this id (a Guid in text), or null.</summary>
		public abstract object findEntity(string guid);

		public abstract void deleteEntity(object entity);
	}
}
