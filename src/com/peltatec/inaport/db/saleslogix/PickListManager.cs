using System;
using System.Collections;
using System.Data.Common;

namespace com.peltatec.inaport.db.saleslogix
{
	/// <summary>
	/// The SalesLogix pick lists of a physical store, as ISLXPhysDB.getPickListManager hands them
	/// out. A list is read once from PICKLIST (its items carry the ITEMID of the list's own row,
	/// which stands under PICKLISTID 'PICKLISTLIST') and kept; text and id compare without case.
	/// </summary>
	public class PickListManager
	{
		private PhysDB m_physDB;
		private Hashtable m_lists = new Hashtable();

		public PickListManager(PhysDB physDB)
		{
			m_physDB = physDB;
		}

		/// <summary>The ITEMID of the item with this text, null for none.</summary>
		public string getPickId(string listName, string text)
		{
			return find(listName, text, 1, 0);
		}

		/// <summary>The TEXT of the item with this id, null for none.</summary>
		public string getPickText(string listName, string id)
		{
			return find(listName, id, 0, 1);
		}

		private string find(string listName, string val, int inCol, int outCol)
		{
			ArrayList items = (ArrayList)m_lists[listName];
			if (items == null)
			{
				DbCommand cmd = m_physDB.getDataCon().CreateCommand();
				cmd.CommandText = "SELECT ITEMID, TEXT FROM PICKLIST WHERE PICKLISTID = "
					+ "(SELECT ITEMID FROM PICKLIST WHERE PICKLISTID = 'PICKLISTLIST' AND TEXT = ?)";
				DbParameter p = cmd.CreateParameter();
				p.Value = listName;
				cmd.Parameters.Add(p);
				items = m_physDB.queryALCmd(cmd);
				m_lists[listName] = items;
			}
			foreach (string[] item in items)
			{
				if (String.Equals(item[inCol], val, StringComparison.OrdinalIgnoreCase))
				{
					return item[outCol];
				}
			}
			return null;
		}
	}
}
