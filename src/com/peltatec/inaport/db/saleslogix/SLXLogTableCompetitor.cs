namespace com.peltatec.inaport.db.saleslogix
{
	using com.peltatec.inaport.db.indexes;
	using com.peltatec.inaport.profile;
	using connectors;


	public class SLXLogTableCompetitor : DBLogTable
	{
		/// <summary>
		/// Registered in the row cache so child tables can read the posted competitor ID.
		/// </summary>
		public const string F_COMPETITORID = "COMPETITORID";

		public SLXLogTableCompetitor(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
			: base(tblNode, physTable, conn)
		{
			m_currentRowCache.Add(F_COMPETITORID, new DBLogTable.RowCacheEntry(null));
		}

		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord competitorRec, TablePrimaryKey parentKey)
		{

			// The base call runs first so its field defaults are applied before the row cache is
			// published.
			base.insertRec(srcRec, competitorRec, parentKey);

			// Let everything else know what we have 'posted'.  This record won't be there, but our parent assumes
			// it will be there with the primary key that we have posted.
			updateRowCache(competitorRec);

			// The competitors aren't stored with the account, but, rather with the opportunities of the account.
			return physTable.insertRec(competitorRec, parentKey);


		}

	}
}
