/*
 * Adapts the SData database to the CRM database interface: the constructor keeps a typed reference
 * to the CRM SData connector and its base server name, and querying, inserting and updating are
 * inherited from PhysDB_SData.
 */
using System.Collections;
using log4net;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.exceptions;
using com.peltatec.utils;
using com.peltatec.inaport.db.sdata;

namespace com.peltatec.inaport.db.saleslogix
{

    /// <summary>
    /// SData variant of the CRM database. The ID-list and pick-list members required by ISLXPhysDB
    /// are not supported here and throw MVException 40.
    /// </summary>
    public class SLXPhysDB_SData : PhysDB_SData, ISLXPhysDB
    {
        private static ILog dlog = LogManager.GetLogger("debug." + typeof(SLXPhysDB_SData).FullName);

        private ConnectorSLX_SData m_con = null;
        private string m_baseURL = null;


        public SLXPhysDB_SData(ConnectorBase conBase)
            : base(conBase)
        {
            // The base constructor has already run and set m_conBase, so this cast works on it; a
            // connector of any other type throws InvalidCastException here.
            m_con = (ConnectorSLX_SData)m_conBase;
            m_baseURL = m_con.getBaseServerName();

            // Unlike other debug calls, this one is not guarded by IsDebugEnabled, so the message
            // string is built even when debug logging is off.
            dlog.Debug("SLXPhysDB_SData.ctor:  URL: " + m_con.Url + "  connector is: " + m_con.GetType().FullName);
        }

        public void buildIdList(ArrayList idList, string tableName, int count)
        {
            string[] s = { "SLXPhysDB_SData.buildIdList" };
            throw new MVException(MVErrors.NOTIMPLEMENTED, s);
        }

        public PickListManager getPickListManager()
        {
            string[] s = { "SLXPhysDB_SData.getPickListManager" };
            throw new MVException(MVErrors.NOTIMPLEMENTED, s);
        }
    }
}
