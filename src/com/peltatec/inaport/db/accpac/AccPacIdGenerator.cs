/*
 * Hands out IDs for one table one at a time, fetching them from the AccPac physical database in
 * batches of 50 and keeping the unused ones in a list between calls.
 */
using System.Collections;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db;

using log4net;

namespace com.peltatec.inaport.db.accpac
{
    public class ACCPACIdGenerator
    {
        private AccPacPhysDB m_physDB;
        private ArrayList idList;
        private string myTableName;
        private string m_tblPrefix;
        private int m_tblId;
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(ACCPACIdGenerator).FullName);


        public ACCPACIdGenerator(ConnectorBase conn, string tableName, string tablePrefix, int tblId)
        {
            // The connector's physical database must be an AccPacPhysDB, or this cast throws.
            m_physDB = (AccPacPhysDB) conn.getPhysDB();
            myTableName = tableName;
            m_tblPrefix = tablePrefix;
            m_tblId = tblId;
        }
        
        
        public string getID()
        {
            if (idList == null)
            {
                    idList = new ArrayList();
            }


            // The database is asked for more only after every cached ID has been handed out, so
            // most calls are served from the list alone.
            if (idList.Count == 0)
            {
                /* get a new batch of id's */
                m_physDB.buildIdList(idList, myTableName, m_tblPrefix, m_tblId, 50);

                if (dlog.IsDebugEnabled)
                {
                    dlog.Debug("getID: table: " + myTableName + "   new range: " + idList[0] + "  -  " + idList[idList.Count - 1]);
                }
            }

            // IDs come back in the order buildIdList added them, and each is removed so it is
            // handed out only once.
            string retVal = (string)idList[0];
            idList.RemoveAt(0);

            return retVal;
        }
    }
}
