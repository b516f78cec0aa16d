/*
 * Builds the SalesLogix data dictionary in its constructor. Each table is added through
 * addSLXTable, which gives it one id field and a primary key on that field. addSLXForeignKey then
 * links the table to its parents by name, one key per parent. The keys are held as "#[FIELD]"
 * expressions, which tables such as SLXLogTableAccount read back when they build index setups.
 */
using com.peltatec.inaport.db.datadict;

namespace com.peltatec.inaport.db.saleslogix
{
	/// <summary>
	/// Data dictionary for the SalesLogix schema: the tables the SLX logical tables link, each with
	/// its id field, primary key and the foreign keys to its parents. SalesLogix allocates the ids,
	/// so they are not mapped when records are created.
	/// </summary>
	public class SLXDDDatabase : DDDatabase
	{
		public SLXDDDatabase()
			: base("SLX", "SalesLogix", "")
		{
			DDTable table;

			addSLXTable("ACCOUNT", "Account", "ACCOUNTID");
			table = addSLXTable("CONTACT", "Contact", "CONTACTID");
			// Both the primary and the foreign key keys use "#[" + field + "]"; for CONTACT this
			// key is FK_ACCOUNT over "#[ACCOUNTID]".
			addSLXForeignKey(table, "ACCOUNT", "ACCOUNTID");
			// An address belongs to an account or a contact through ENTITYID.
			table = addSLXTable("ADDRESS", "Address", "ADDRESSID");
			// Both ADDRESS foreign keys match the same ENTITYID value. Only their names,
			// FK_ACCOUNT and FK_CONTACT, and their related tables tell them apart.
			addSLXForeignKey(table, "ACCOUNT", "ENTITYID");
			addSLXForeignKey(table, "CONTACT", "ENTITYID");
			addSLXTable("LEADSOURCE", "Lead Source", "LEADSOURCEID");
			// The primary key of this link table is also its FK_CONTACT field, so both keys are
			// "#[CONTACTID]". OPPORTUNITY_COMPETITOR, OPPORTUNITY_CONTACT and USER_ACTIVITY follow
			// the same pattern with their own first field.
			table = addSLXTable("CONTACT_LEADSOURCE", "Contact Lead Source", "CONTACTID");
			addSLXForeignKey(table, "CONTACT", "CONTACTID");
			addSLXForeignKey(table, "LEADSOURCE", "LEADSOURCEID");
			table = addSLXTable("OPPORTUNITY", "Opportunity", "OPPORTUNITYID");
			addSLXForeignKey(table, "ACCOUNT", "ACCOUNTID");
			addSLXTable("COMPETITOR", "Competitor", "COMPETITORID");
			addSLXTable("PRODUCT", "Product", "PRODUCTID");
			table = addSLXTable("OPPORTUNITY_COMPETITOR", "Opportunity Competitor", "OPPORTUNITYID");
			addSLXForeignKey(table, "OPPORTUNITY", "OPPORTUNITYID");
			addSLXForeignKey(table, "COMPETITOR", "COMPETITORID");
			table = addSLXTable("OPPORTUNITY_CONTACT", "Opportunity Contact", "OPPORTUNITYID");
			addSLXForeignKey(table, "OPPORTUNITY", "OPPORTUNITYID");
			addSLXForeignKey(table, "CONTACT", "CONTACTID");
			// Unlike the other opportunity link tables, OPPORTUNITY_PRODUCT has an id of its own,
			// OPPPRODUCTID.
			table = addSLXTable("OPPORTUNITY_PRODUCT", "Opportunity Product", "OPPPRODUCTID");
			addSLXForeignKey(table, "OPPORTUNITY", "OPPORTUNITYID");
			addSLXForeignKey(table, "PRODUCT", "PRODUCTID");
			table = addSLXTable("ACTIVITY", "Activity", "ACTIVITYID");
			addSLXForeignKey(table, "ACCOUNT", "ACCOUNTID");
			addSLXForeignKey(table, "CONTACT", "CONTACTID");
			addSLXForeignKey(table, "OPPORTUNITY", "OPPORTUNITYID");
			table = addSLXTable("USER_ACTIVITY", "User Activity", "ACTIVITYID");
			addSLXForeignKey(table, "ACTIVITY", "ACTIVITYID");
			table = addSLXTable("HISTORY", "History", "HISTORYID");
			addSLXForeignKey(table, "ACCOUNT", "ACCOUNTID");
			addSLXForeignKey(table, "CONTACT", "CONTACTID");
			table = addSLXTable("ATTACHMENT", "Attachment", "ATTACHID");
			addSLXForeignKey(table, "HISTORY", "HISTORYID");
			table = addSLXTable("TICKET", "Ticket", "TICKETID");
			addSLXForeignKey(table, "ACCOUNT", "ACCOUNTID");
			addSLXForeignKey(table, "CONTACT", "CONTACTID");
		}

		/// <summary>
		/// Adds a table holding only its id field and sets its primary key, named after the field.
		/// For idFld ACCOUNTID the key expression is "#[ACCOUNTID]", and the key notes warn against
		/// mapping that field.
		/// </summary>
		private DDTable addSLXTable(string tblName, string label, string idFld)
		{
			DDTable table = addTable(tblName, label, "");
			table.addField(idFld, idFld, "");
			DDKey primKey = new DDKey(idFld, "Primary Key", idFld, "#[" + idFld + "]");
			primKey.setKeyNotes("Do NOT map to " + idFld + " when creating records. These are automatically created.");
			table.setPrimKey(primKey);
			return table;
		}

		/// <summary>
		/// For parentTbl ACCOUNT and fld ENTITYID this gives key FK_ACCOUNT with expression
		/// "#[ENTITYID]". Its related table name is how the ADDRESS helper of SLXLogTableAccount
		/// finds it through getForeignKeyFor("ACCOUNT").
		/// </summary>
		private void addSLXForeignKey(DDTable table, string parentTbl, string fld)
		{
			DDKey fk = new DDKey("FK_" + parentTbl, parentTbl, "Foreign key " + parentTbl + " table - " + fld, "#[" + fld + "]");
			fk.setIsForeignKey(true);
			fk.setRelatedTblName(parentTbl);
			table.addForeignKey(fk);
		}
	}
}
