using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.exceptions;
using log4net;

namespace com.peltatec.inaport.db
{
	/// <summary>
	/// Summary description for TableFactory.
	/// </summary>
	public class TableFactory
	{
		/// <summary>
		/// Debug tracing uses a logger named with a "debug." prefix, so it can be switched on apart
		/// from normal logging.
		/// </summary>
		static private log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(TableFactory).FullName);
        protected System.Collections.Hashtable m_logicalTableCache; // Map table nodes to tables
        protected System.Collections.Hashtable m_physicalTableCache; // Map table nodes to tables

		public TableFactory()
		{
		}

		/// <summary>
		/// Returns one logical table per table node, building it on first request; the node is also
		/// given its data-dictionary table as a side effect.
		/// </summary>
		public virtual ITableLogical getLogicalTable (IPTableNode tblNode, ConnectorBase conn) 
		{
			if(dlog.IsDebugEnabled)
			{
				dlog.Debug("getLogicalTable: " + tblNode.getTableName());
			}

			if(m_logicalTableCache == null )
			{
				m_logicalTableCache = new System.Collections.Hashtable();
			}

			string tblName = tblNode.getTableName();
			// The cache is keyed by the node object, not by its name, so two nodes for the same
			// table get separate tables.
			ITableLogical table = (ITableLogical)m_logicalTableCache[tblNode];
			if(table != null)
			{
				return table;
			}
			DDTable tblDef = conn.getDatabaseDef().getTable(tblNode.getTableName());
			// The node must carry its data-dictionary table before the physical and logical tables
			// are built from it.
			tblNode.setDDTable(tblDef);

			ITablePhysical physTable = getPhysicalTable(tblNode, conn);
			// Add the logical information,  ie DD to the table
			table = childGetLogicalTable(tblName, tblNode, physTable, conn);
			// the node keeps its table: the nodes that the vendor tables make for themselves (ADDRESS,
			// ADDRESS_LINK, PhoneLink, ...) are not set up by the run, and their indexes read the table through the node
			tblNode.setLogTable(table);

			// Only a newly built table reaches this point; a cache hit has already returned.
			m_logicalTableCache[tblNode] = table;	
			return table;
		}
		
		// Child classes should override
		protected virtual ITableLogical childGetLogicalTable(string tblName,
			IPTableNode tblNode , ITablePhysical physTable,	ConnectorBase conn) 
		{
			ITableLogical tbl = new DBLogTable(tblNode, physTable, conn);
			return tbl;
		}

		/// <summary>
		/// Gets the physical table, cached per table node
		/// </summary>
		private  ITablePhysical getPhysicalTable(IPTableNode tblNode,  ConnectorBase conn)
		{
			// Caches are created lazily, so a factory that is never asked for a table allocates
			// nothing.
			if(m_physicalTableCache == null )
			{
				m_physicalTableCache = new System.Collections.Hashtable();
			}
			string tblName = tblNode.getTableName();
			
			ITablePhysical physTable = (ITablePhysical) m_physicalTableCache[tblNode];
			if(physTable != null)
			{
				return physTable;
			}

			// A child returning null is not cached, so the next call tries again rather than
			// returning a stale null.
			physTable = childGetPhysicalTable(tblName, tblNode, conn);
			if(physTable != null)
			{
				m_physicalTableCache[tblNode] = physTable;
				return physTable;
			}
	
			// No physical table could be built; the table name is passed as the message argument.
			throw new com.peltatec.inaport.exceptions.MVException(MVErrors.DB_NO_PHYSTABLE, new string[]{tblName});

		}

        protected virtual ITablePhysical childGetPhysicalTable(string tblName, IPTableNode tblNode , ConnectorBase con)
		{
			return  new DBPhysTable(tblNode, con);
		}
	}
}
