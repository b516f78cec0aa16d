/*
 * Supplies the Salesforce table classes for TableFactory: an SfdcLogTable wrapping an existing
 * physical table, and an SfdcPhysTable built from a table node and connector.
 */
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.sfdc
{
	/// <summary>
	/// Summary description for SfdcTableFactory.
	/// </summary>
	public class SfdcTableFactory : TableFactory
	{
		public SfdcTableFactory()
		{
		}

		protected override ITableLogical childGetLogicalTable(string tblName, IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn){
			return new SfdcLogTable(tblNode, physTable, conn);
		}


		protected override ITablePhysical childGetPhysicalTable(string tblName, IPTableNode tblNode, ConnectorBase con){
			return new SfdcPhysTable(tblNode, con);
		}


	}
}
