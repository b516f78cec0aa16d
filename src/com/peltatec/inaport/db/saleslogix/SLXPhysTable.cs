using System.Collections;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.saleslogix
{
	/// <summary>
	/// Physical SalesLogix table: the SQL table of DBPhysTable, plus the record ids SalesLogix
	/// allocates for the table, taken a batch at a time from the SLX physical database.
	/// </summary>
	public class SLXPhysTable : DBPhysTable
	{
		private const int IDBATCHSIZE = 50;

		private ArrayList m_idList = new ArrayList();

		public SLXPhysTable(IPTableNode tblNode, ConnectorBase conn)
			: base(tblNode, conn)
		{
		}

		/// <summary>
		/// The next unused id of this table, in the order the database allocated them; a new batch
		/// is requested once the last one is used up.
		/// </summary>
		public string getNewSLXID()
		{
			if (m_idList.Count == 0)
			{
				((ISLXPhysDB)myPhysDB).buildIdList(m_idList, myName, IDBATCHSIZE);
			}
			string id = (string)m_idList[0];
			m_idList.RemoveAt(0);
			return id;
		}
	}
}
