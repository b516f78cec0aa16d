/*
 * Maps a root table name and a connector to the logical and physical table objects that the base
 * factory asks for through its two overrides. A logical table is chosen by a case-insensitive name
 * match. For PHONE and EMAIL the choice also depends on the connector type. A physical table
 * depends only on whether the connector is the web-service one.
 */
namespace com.peltatec.inaport.db.accpac
{
	using com.peltatec.inaport.db;
	using com.peltatec.inaport.db.connectors;
	using com.peltatec.inaport.db.accpacWS;
	using com.peltatec.inaport.profile;
	/// <summary>
	/// Table factory for the Accpac / Sage CRM connectors.
	/// </summary>
	///
	public class AccPacTableFactory : TableFactory
	{
		public AccPacTableFactory()
		{
		}

		/// <summary>
		/// Get the appropriate logical (mapping) table for the root table to be mapped.
		/// </summary>
		/// <param name="tblName"></param>
		/// <param name="tblNode"></param>
		/// <param name="physTable"></param>
		/// <param name="conn"></param>
		/// <returns></returns>
		protected override ITableLogical childGetLogicalTable (string tblName, IPTableNode tblNode, ITablePhysical physTable,
									ConnectorBase conn)
		{
			ITableLogical log;

			// Names are compared ordinally and ignoring case, so "person" and "Person" both pick
			// the person table. Any name not listed here falls through to the generic DBLogTable
			// at the end.
			if (tblName.Equals ("PERSON", System.StringComparison.OrdinalIgnoreCase))
				log = new AccPacLogTablePerson(tblNode, physTable, conn);
			else if (tblName.Equals ("COMPANY", System.StringComparison.OrdinalIgnoreCase))
				log = new AccPacLogTableCompany(tblNode, physTable, conn);
			else if (tblName.Equals ("ACCOUNT", System.StringComparison.OrdinalIgnoreCase))
				log = new AccPacLogTableAccount(tblNode, physTable, conn);
			else if (tblName.Equals ("ADDRESS", System.StringComparison.OrdinalIgnoreCase))
				log = new AccPacLogTableAddress(tblNode, physTable, conn);
			else if (tblName.Equals ("PHONE", System.StringComparison.OrdinalIgnoreCase))
			{
				// The Sage CRM 7.1 and 7.2 SQL connectors get their own phone table. Every other
				// connector, including the web-service one, uses the Accpac phone table.
				if (conn is ConnectorSCRM_71_SQL || conn is ConnectorSCRM_72_SQL)
					log = new SCRMLogTablePhone_71(tblNode, physTable, conn);
				else
					log = new AccPacLogTablePhone(tblNode, physTable, conn);
			}
			else if (tblName.Equals ("EMAIL", System.StringComparison.OrdinalIgnoreCase))
			{
				// Email uses the same connector split as PHONE above.
				if (conn is ConnectorSCRM_71_SQL || conn is ConnectorSCRM_72_SQL)
					log = new SCRMLogTableEmail_71(tblNode, physTable, conn);
				else
					log = new AccPacLogTableEmail(tblNode, physTable, conn);
			}
			else if (tblName.Equals ("COMMUNICATION", System.StringComparison.OrdinalIgnoreCase))
				log = new AccPacLogTableCommunication(tblNode, physTable, conn);
			else if (tblName.Equals ("LIBRARY", System.StringComparison.OrdinalIgnoreCase))
				log = new AccPacLogTableLibrary(tblNode, physTable, conn);
			else if (tblName.Equals ("LEAD", System.StringComparison.OrdinalIgnoreCase))
				log = new AccPacLogTableLead(tblNode, physTable, conn);
			else if (tblName.Equals ("OPPORTUNITY", System.StringComparison.OrdinalIgnoreCase))
				log = new AccPacLogTableOpportunity(tblNode, physTable, conn);
			else
				log = new DBLogTable (tblNode, physTable, conn);
			return log;
		}

		protected override ITablePhysical childGetPhysicalTable (string tblName, 
					IPTableNode tblNode, ConnectorBase con)
		{
			// The web-service connector needs its own physical table type, and every other
			// connector gets AccPacPhysTable.
			if (con is ConnectorAccPacWS)
				return new AccpacWSPhysTable(tblNode, con);
			else
				return new AccPacPhysTable (tblNode, con);
		}
	}
}
