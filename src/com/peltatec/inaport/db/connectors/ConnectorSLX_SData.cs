using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.saleslogix;

namespace com.peltatec.inaport.db.connectors
{
    /// <summary>
    /// SalesLogix reached through its SData web service: the SData connector with the SalesLogix
    /// physical database, data dictionary and table factory.
    /// </summary>
    public class ConnectorSLX_SData : Connector_SData
    {
        private DDDatabase myDataDic = new SLX_SDataDataDic();
        private TableFactory m_tableFac = null;

        public ConnectorSLX_SData()
            : base()
        {
            setKey("SLXSDATA");
        }

        public override PhysDB getPhysDB()
        {
            if (m_physDB == null)
            {
                m_physDB = new SLXPhysDB_SData(this);
            }
            return m_physDB;
        }

        public override TableFactory getTableFactory()
        {
            if (m_tableFac == null)
            {
                m_tableFac = new SLXTableFactory();
            }
            return m_tableFac;
        }

        /// <summary>
        /// One dictionary per connector; PhysDB_SData fills it as it reads the service schema.
        /// </summary>
        public override DDDatabase getDatabaseDef()
        {
            return myDataDic;
        }

        /// <summary>
        /// A SalesLogix target for the licence (the SLX ids are 200-230).
        /// </summary>
        public override int getID()
        {
            return 230;
        }

        public override string getTypeDesc()
        {
            return "SLX SData";
        }

        public override string getTypeNotes()
        {
            return "SalesLogix through its SData web service";
        }
    }
}
