/*
 * Inserts ticket rows with generated keys. It asks the physical table for a new id and stores it
 * as TICKETID. It fills ALTERNATEKEYPREFIX from the site's KEYPREFIX with "-00" appended, and
 * ALTERNATEKEYSUFFIX from the id's last six characters. It then calls the base insert and
 * refreshes the row cache with the target record.
 */
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.saleslogix
{
    public class SLXLogTableTicket : DBLogTable
    {
        private string m_keyprefix = null;

        public SLXLogTableTicket(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
            : base(tblNode, physTable, conn)
        {
        }

        override public TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey parentKey)
        {
            
            string sTargPk = ((SLXPhysTable)getPhysTable()).getNewSLXID();
            chkFld(targRec, "TICKETID", sTargPk);

            // The prefix is queried once per instance and then reused. The query must return at
            // least one row, since result[0][0] is read directly.
            if (m_keyprefix == null)
            {
                string[][] result;

                result = conBase.getPhysDB().query("SELECT KEYPREFIX " +
                    " FROM SITEOPTIONS WHERE SITECODE IN (SELECT SITECODE FROM SYSTEMINFO)");

                m_keyprefix = result[0][0];
                m_keyprefix = m_keyprefix + "-00";
            }

            // Only the last six characters of the new id are converted, with radix 36, and the
            // value is written zero-padded to six digits.
            uint nbr7Digit = (uint)com.peltatec.utils.Utils.ConvertToBase10(sTargPk.Substring(sTargPk.Length - 6), 36);
            
            chkFld(targRec, "ALTERNATEKEYPREFIX", m_keyprefix);
            chkFld(targRec, "ALTERNATEKEYSUFFIX", ((int)nbr7Digit).ToString("000000"));
            
            TablePrimaryKey pkTarg = base.insertRec(srcRec, targRec, parentKey);
            updateRowCache(targRec);

            return pkTarg;
        }
    }
}
