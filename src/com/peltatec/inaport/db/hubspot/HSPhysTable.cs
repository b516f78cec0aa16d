using System;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.hubspot
{
	/// <summary>
	/// A HubSpot table (AllContacts or a contact list): rows are read through HSPhysDB's SQL
	/// reading and written through its Insert and Update; the primary key is the contact id vid.
	/// </summary>
	public class HSPhysTable : DBPhysTable
	{
		private HSPhysDB m_db;
		private string m_parentName;

		public HSPhysTable(IPTableNode tblNode, ConnectorBase conn) : base(tblNode, conn)
		{
			m_db = (HSPhysDB)myPhysDB;
			IPTableNode pNode = tblNode.getParent();
			m_parentName = pNode == null ? null : pNode.getTableName();
		}

		public override TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey)
		{
			m_db.Insert(myName, m_parentName, rec, myTblNode);
			if (indexManager == null)
				return null;
			// a new contact goes into the index under the id it was created with
			if (myName.Equals("AllContacts", StringComparison.InvariantCultureIgnoreCase))
				chkFld(rec, indexManager.getPKExpr().getSingleFldName(), m_db.LastInsertedID);
			return indexManager.add(rec);
		}

		/// <summary>
		/// The matched contact's id is set on the record as vid, which the update goes to.
		/// </summary>
		public override TablePrimaryKey updateRec(ITRecord rec, TablePrimaryKey pkRec, TablePrimaryKey parentKey)
		{
			chkFld(rec, indexManager.getPKExpr().getSingleFldName(), pkRec.getMatchVal());
			m_db.Update(myName, m_parentName, pkRec.getMatchVal(), rec, myTblNode);
			indexManager.update(rec, pkRec, parentKey);
			return pkRec;
		}
	}
}
