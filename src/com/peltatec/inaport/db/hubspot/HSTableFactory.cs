using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.hubspot
{
	/// <summary>
	/// Tables of a HubSpot connector: the generic logical table over HSPhysTable.
	/// </summary>
	public class HSTableFactory : TableFactory
	{
		protected override ITablePhysical childGetPhysicalTable(string tblName, IPTableNode tblNode, ConnectorBase con)
		{
			return new HSPhysTable(tblNode, con);
		}
	}
}
