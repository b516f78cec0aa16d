/*
 * Chooses the logical and physical table classes for a SalesLogix connector. The choice depends
 * first on whether the connector is Connector_SData and then on the table name. The two methods
 * must agree: the SLX logical tables, such as SLXLogTableAccount, cast their physical table to
 * SLXPhysTable. That is why an SData connection gets plain DBLogTables over SDataPhysTable.
 */
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.sdata;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.saleslogix
{
	/// <summary>
	/// Table factory for the SalesLogix connectors.
	/// </summary>
	public class SLXTableFactory : TableFactory
	{
		public SLXTableFactory()
		{
		}

		/// <summary>
		/// The SalesLogix logical table for the table name (matched without regard to case), else
		/// DBLogTable. Over SData the service allocates keys and links records itself, so every
		/// table there is a DBLogTable.
		/// </summary>
		protected override ITableLogical childGetLogicalTable(string tblName, IPTableNode tblNode, ITablePhysical physTable,
									ConnectorBase conn)
		{
			// This check comes before the switch, so over SData even ACCOUNT gets a DBLogTable.
			// Its physical table is then an SDataPhysTable, which the SLX logical classes could
			// not cast.
			if (conn is Connector_SData)
				return new DBLogTable(tblNode, physTable, conn);

			// ToUpperInvariant makes "account" and "Account" both reach SLXLogTableAccount; any
			// name not listed falls to DBLogTable.
			switch (tblName.ToUpperInvariant())
			{
				// SLXLogTableAccount builds its ADDRESS helper through the factory, which comes
				// back here and takes the ADDRESS case.
				case "ACCOUNT": return new SLXLogTableAccount(tblNode, physTable, conn);
				case "ACTIVITY": return new SLXLogTableActivity(tblNode, physTable, conn);
				case "ADDRESS": return new SLXLogTableAddress(tblNode, physTable, conn);
				case "ATTACHMENT": return new SLXLogTableAttachment(tblNode, physTable, conn);
				case "COMPETITOR": return new SLXLogTableCompetitor(tblNode, physTable, conn);
				case "CONTACT": return new SLXLogTableContact(tblNode, physTable, conn);
				case "CONTACT_LEADSOURCE": return new SLXLogTableContact_LeadSource(tblNode, physTable, conn);
				case "LEADSOURCE": return new SLXLogTableLeadSource(tblNode, physTable, conn);
				case "OPPORTUNITY": return new SLXLogTableOpportunity(tblNode, physTable, conn);
				case "OPPORTUNITY_COMPETITOR": return new SLXLogTableOpportunity_Competitor(tblNode, physTable, conn);
				case "OPPORTUNITY_CONTACT": return new SLXLogTableOpportunity_Contact(tblNode, physTable, conn);
				case "OPPORTUNITY_PRODUCT": return new SLXLogTableOpportunity_Product(tblNode, physTable, conn);
				case "OPPORTUNITY_SALESSTAGE": return new SLXLogTableOpportunity_SalesStage(tblNode, physTable, conn);
				case "OPPORTUNITY_SALESSTEP": return new SLXLogTableOpportunity_SalesStep(tblNode, physTable, conn);
				case "OPPORTUNITY_USER": return new SLXLogTableOpportunity_User(tblNode, physTable, conn);
				case "PRODUCT": return new SLXLogTableProduct(tblNode, physTable, conn);
				case "TICKET": return new SLXLogTableTicket(tblNode, physTable, conn);
				case "USER_ACTIVITY": return new SLXLogTableUserActivity(tblNode, physTable, conn);
				default: return new DBLogTable(tblNode, physTable, conn);
			}
		}

		/// <summary>
		/// This must follow the same SData test as childGetLogicalTable. Otherwise SLXPhysTable,
		/// which hands out ids a batch of 50 at a time, would sit under a DBLogTable, or an
		/// SDataPhysTable under an SLX logical table.
		/// </summary>
		protected override ITablePhysical childGetPhysicalTable(string tblName, IPTableNode tblNode, ConnectorBase con)
		{
			if (con is Connector_SData)
				return new SDataPhysTable(tblNode, con);
			return new SLXPhysTable(tblNode, con);
		}
	}
}
