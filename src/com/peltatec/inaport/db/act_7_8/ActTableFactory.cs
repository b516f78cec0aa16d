/*
 * Turns a table name into the ACT! physical table that serves it. Each table is built over the
 * framework that the connector's Act_7_8_PhysDB is logged on with. Names match regardless of case,
 * and a name with no case raises an error instead of returning null.
 */
using System;

using Act.Framework;

using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.act_7_8
{
	/// <summary>
	/// The ACT! physical table for each table name (Act_7_8_PhysDB.TABLES); the logical table is
	/// the plain DBLogTable.
	/// </summary>
	public class ActTableFactory : TableFactory
	{
		public ActTableFactory()
		{
		}

		/// <summary>An unknown name gives ACT_UNKNOWNTABLE.</summary>
		protected override ITablePhysical childGetPhysicalTable(String tblName, IPTableNode tblNode, ConnectorBase con)
		{
			// The connector's PhysDB must be an Act_7_8_PhysDB. getFramework logs on at its first
			// call, so building the first table can raise ACT_OPENFAIL.
			ActFramework fw = ((Act_7_8_PhysDB)con.getPhysDB()).getFramework();
			// Upper-casing, done in the current culture, lets "contact" and "Contact" pick the
			// same case.
			switch (tblName.ToUpper())
			{
				case "CONTACT": return new ActPhysTableContact(fw, tblNode, con);
				case "COMPANY": return new ActPhysTableCompany(fw, tblNode, con);
				case "GROUPS": return new ActPhysTableGroups(fw, tblNode, con);
				case "HISTORY": return new ActPhysTableHistory(fw, tblNode, con);
				// The case names are the same fourteen names as Act_7_8_PhysDB.TABLES, so a table
				// added to one list needs a match in the other.
				case "CONTACT_HISTORY": return new ActPhysTableContactHistory(fw, tblNode, con);
				case "CONTACT_HISTORY_ALL": return new ActPhysTableContactHistoryAll(fw, tblNode, con);
				case "CONTACT_ATTACHMENTS": return new ActPhysTableContactHistoryAttachments(fw, tblNode, con);
				case "CONTACT_EMAIL": return new ActPhysTableContactHistoryEmail(fw, tblNode, con);
				case "COMPANY_HISTORY": return new ActPhysTableCompanyHistory(fw, tblNode, con);
				case "COMPANY_HISTORY_ALL": return new ActPhysTableCompanyHistoryAll(fw, tblNode, con);
				case "COMPANY_ATTACHMENTS": return new ActPhysTableCompanyHistoryAttachments(fw, tblNode, con);
				case "COMPANY_EMAIL": return new ActPhysTableCompanyHistoryEmail(fw, tblNode, con);
				case "COMPANY_DOCUMENTS": return new ActPhysTableCompanyDocuments(fw, tblNode, con);
				case "ACTIVITIES": return new ActPhysTableActivities(fw, tblNode, con);
			}
			// Reached only when no case matches; the name goes into the message as given, not
			// upper-cased.
			throw new MVException(MVErrors.ACT_UNKNOWNTABLE, new string[] { tblName });
		}
	}
}
