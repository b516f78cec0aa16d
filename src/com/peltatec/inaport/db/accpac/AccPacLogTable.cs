/*
 * Defines WHERE-clause filters that limit each AccPac table to rows not marked deleted, plus a
 * log-table class that passes its table node, physical table and connector straight to DBLogTable.
 */
using System.Data.OracleClient;

using log4net;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;


namespace com.peltatec.inaport.db.accpac
{
    /// <summary>
    /// Adds no behaviour beyond DBLogTable; it only forwards construction and groups the filter
    /// constants with it.
    /// </summary>
    public class AccPacLogTable : DBLogTable
    {


        //*********************************************************
        // IMPORTANT CONSTANTS:
        //*********************************************************
        public const string INDEX_FIL_ACCOUNT = " where Acc_Deleted is null";
        /// <summary>
        /// Each filter starts with a space so it can be appended directly after a table name, and
        /// keeps only rows whose Deleted column is null; the column prefix differs per table, for
        /// example Addr for addresses and Comp for companies.
        /// </summary>
        public const string INDEX_FIL_ADDRESS = " where Addr_Deleted is null";
        public const string INDEX_FIL_ADDRESS_LINK = " where AdLi_Deleted is null";
        public const string INDEX_FIL_PHONE = " where Phon_Deleted is null";
        public const string INDEX_FIL_PERSON = " where Pers_Deleted is null";
        public const string INDEX_FIL_COMMUNICATION = " where Comm_Deleted is null";
        public const string INDEX_FIL_COMMUNICATION_LINK = " where CmLi_Deleted is null";
        public const string INDEX_FIL_COMPANY = " where Comp_Deleted is null";
        public const string INDEX_FIL_EMAIL = " where Emai_Deleted is null";
        public const string INDEX_FIL_PERSON_LINK = " where PeLi_Deleted is null";
        public const string INDEX_FIL_USERCONACTS = " where UCnt_Deleted is null";
        public const string INDEX_FIL_LEAD = " where Lead_Deleted is null";
        public const string INDEX_FIL_LIBRARY = " where Libr_Deleted is null";
        public const string INDEX_FIL_OPPORTUNITY = " where Oppo_Deleted is null";
        public const string INDEX_FIL_EMAILLINK = " where ELink_Deleted is null";
        public const string INDEX_FIL_PHONELINK = " where PLink_Deleted is null";



        public AccPacLogTable(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
            : base(tblNode, physTable, conn)
        {
			// don't call this.setIndexFilter here, call it in another place, between 
			// the constructor and init_internal because subclasses may need to do some
			// initialization of their own before they get the filter.
        }

    }
}
