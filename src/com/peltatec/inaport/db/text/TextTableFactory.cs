/*
 * Lets text connections build a TextLogTable and TextPhysTable for each table node; the table name
 * argument is not used.
 */
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.connectors;

namespace com.peltatec.inaport.db.text
{
	public class TextTableFactory : TableFactory
	{
		public TextTableFactory()
		{
		}

		protected override ITableLogical childGetLogicalTable(string tblName, IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
		{
			return new TextLogTable(tblNode, physTable, conn);
		}

		protected override ITablePhysical childGetPhysicalTable(string tblName, IPTableNode tblNode, ConnectorBase con)
		{
			return new TextPhysTable(tblNode, con);
		}
	}
}
