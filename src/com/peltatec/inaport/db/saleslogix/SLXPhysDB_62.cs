using com.peltatec.inaport.db.connectors;

namespace com.peltatec.inaport.db.saleslogix
{
	/// <summary>
	/// SalesLogix 6.2 database (SLXOLEDB provider); the connector's connection strings carry
	/// what differs from 6.0.
	/// </summary>
	public class SLXPhysDB_62 : SLXPhysDB
	{
		public SLXPhysDB_62(ConnectorBase conBase)
			: base(conBase)
		{
		}
	}
}
