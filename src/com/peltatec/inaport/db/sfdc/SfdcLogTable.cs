/*
 * Adapts a logical table to the Sfdc connector and fills record fields without overwriting ones
 * already set. The constructor casts the connector's table factory, physical table and physical
 * database to their Sfdc types, so it needs an Sfdc connector. chkFld adds a missing field, or
 * fills an existing field only when that field is empty.
 */
using System;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.sfdc;
using log4net;

namespace com.peltatec.inaport.db.sfdc
{
	/// <summary>
	/// Summary description for SfdcLogTable.
	/// </summary>
    public class SfdcLogTable : DBLogTable
    {
        protected SfdcTableFactory m_tableFac;
        protected SfdcPhysTable m_physTable;
        public SfdcPhysDb m_db;


        public SfdcLogTable(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
            : base(tblNode, physTable, conn)
		{
            // These casts throw InvalidCastException if the connector does not return the Sfdc
            // implementations.
            m_tableFac = ((SfdcTableFactory)(conn.getTableFactory()));
            m_physTable = (SfdcPhysTable)physTable;     // only valid if table node is lefttable or targettable
            m_db = (SfdcPhysDb)conn.getPhysDB();
		}

        public override ITField chkFld(ITRecord rec, String fldName, Object fldVal)
        {
        // A null record or a null value leaves the record untouched and returns null.
        if(rec == null || fldVal ==  null)
        {
            return null;
        }

        ITField fld = rec.getField(fldName);

        if(fld == null)
        {
            fld = rec.addField(fldName, fldVal, true);
        }
        else
        {
            // Field already exist.... assume someone responsible.
            if(String.IsNullOrEmpty(fld.getValAsStr()))
            {
                // A non-empty value wins: if "Status" holds "Open" and fldVal is "Closed", the
                // field keeps "Open".
                fld.setVal(fldVal);
            }
        }

        return  fld;
        }



    }
}
