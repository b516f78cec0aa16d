/*
 * Pairs each GoldMine table name with the logical table class that handles it, and gives every
 * table the same GoldMine physical table. The logical classes therefore share GMPhysTable's
 * writes, which fetch a RECID from GoldMine and find rows by key.
 */
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.goldmine
{
	/// <summary>
	/// Table factory for the GoldMine connectors: the logical tables of GMDDDatabase over
	/// GMPhysTable. _Contact2 and any other table are plain DBLogTables.
	/// </summary>
	public class GMTableFactory : TableFactory
	{
		public GMTableFactory()
		{
		}

		protected override ITableLogical childGetLogicalTable(string tblName, IPTableNode tblNode, ITablePhysical physTable,
									ConnectorBase conn)
		{
			// Names are upper-cased before matching, so "_email" and "_Email" both reach
			// GMLogTableEmail; a name without the leading underscore, such as "CONTACT1", falls to
			// the default.
			switch (tblName.ToUpperInvariant())
			{
				case "_CONTACT1": return new GMLogTableCont1(tblNode, physTable, conn);
				case "_EMAIL": return new GMLogTableEmail(tblNode, physTable, conn);
				case "_WEB": return new GMLogTableWeb(tblNode, physTable, conn);
				case "_DETAILS": return new GMLogTableDetail(tblNode, physTable, conn);
				case "_LINKEDDOCS": return new GMLogTableLinkedDoc(tblNode, physTable, conn);
				case "_ADDITIONALCONTACTS": return new GMLogTableAdConts(tblNode, physTable, conn);
				case "_CALENDAR": return new GMLogTableCalendar(tblNode, physTable, conn);
				case "_SALESFORECAST": return new GMLogTableSalesForecast(tblNode, physTable, conn);
				case "_SALE": return new GMLogTableSale(tblNode, physTable, conn);
				case "_HISTORY": return new GMLogTableHistory(tblNode, physTable, conn);
				case "_MAILBOX": return new GMLogTableMailBox(tblNode, physTable, conn);
				case "_OPPORTUNITY": return new GMLogTableOpp(tblNode, physTable, conn);
				default: return new DBLogTable(tblNode, physTable, conn);
			}
		}

		/// <summary>
		/// The name is not used here, so every table, whatever logical class it gets, sits on a
		/// GMPhysTable.
		/// </summary>
		protected override ITablePhysical childGetPhysicalTable(string tblName, IPTableNode tblNode, ConnectorBase con)
		{
			return new GMPhysTable(tblNode, con);
		}
	}
}
