using com.peltatec.inaport.db.datadict;

namespace com.peltatec.inaport.db.act_7_8
{
	/// <summary>
	/// Data-dictionary description of the ACT! tables of ActTableFactory: each table's key is the
	/// id field its physical table adds and fills when it creates a record.
	/// </summary>
	public class Act_7_8_DDDatabase : DDDatabase
	{
		public Act_7_8_DDDatabase()
			: base("ACT_7_8", "ACT! V7 and V8", "")
		{
			addKeyed("CONTACT", ActPhysTableContact.ACT_CONTACTID);
			addKeyed("COMPANY", ActPhysTableCompany.ACT_COMPANYID);
			addKeyed("GROUPS", ActPhysTableGroups.ACT_GroupID);
			addKeyed("ACTIVITIES", "ActivityId");
			foreach (string tbl in Act_7_8_PhysDB.TABLES)
			{
				if (getTable(tbl) == null)
					addKeyed(tbl, ActPhysTableHistory.ACT_HISTORYID);
			}

			// contacts are linked to their company
			DDKey key = new DDKey("FK_Company", "COMPANY", "Foreign key COMPANY table", "#[" + ActPhysTableContact.ACT_COMPANYID + "]");
			key.setIsForeignKey(true);
			key.setRelatedTblName("COMPANY");
			getTable("CONTACT").addForeignKey(key);
		}

		private void addKeyed(string tblName, string keyField)
		{
			DDTable tbl = addTable(tblName, tblName, "");
			DDKey key = new DDKey(keyField.ToUpper(), "Primary Key", keyField, "#[" + keyField + "]");
			key.setKeyNotes("Do NOT map to " + keyField + " when creating records. Inaport fills it from the new ACT! record");
			tbl.setPrimKey(key);
		}
	}
}
