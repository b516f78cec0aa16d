/*
 * Defines a data dictionary database registered under the name SLX SData, adding no members of its
 * own.
 */
using com.peltatec.inaport.db.datadict;
using log4net;

namespace com.peltatec.inaport.db.saleslogix
{
    public class SLX_SDataDataDic : DDDatabase
    {
        public SLX_SDataDataDic()
            : base("SLX SData", "SLX SData", "")
        {
        }
    }
}
