/*
 * Writes e-mail contact-support rows. On insert it skips records with no address and otherwise
 * sets CONTACT to "E-mail Address". The address is split across CONTSUPREF and ADDRESS1, merge
 * codes and contact are copied, and four boolean options are packed into ZIP as a string of '0'
 * and '1' characters.
 */
using System;
using System.Text;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.goldmine;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.connectors;
using log4net;

namespace com.peltatec.inaport.db.goldmine
{

	public class GMLogTableEmail : GMLogTableCSBase 
	{
		private static ILog dlog = LogManager.GetLogger("debug."+typeof(GMLogTableEmail).FullName);

		// Constructors
		public GMLogTableEmail(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
			m_rectype = "P";
		}

		public override ITRecordSchema getRecordSchema()
		{
			return base.getRecordSchema();
		}

		protected override void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey parentKey)
		{
			String adrs;
			ITField adrsFld = targRec.getField(EMAIL.ADRS);
			// Returning early leaves csRec with only the base defaults, but the base insertRec
			// still inserts it.
			if(adrsFld == null)
				return;

			adrs = adrsFld.getValAsStr();
			if(adrs == null || adrs.Equals(""))
				return;
			
			chkFld(csRec, CS.CONTACT, "E-mail Address");
			childUpdateRec(srcRec, targRec, csRec, null, parentKey);
		}

		protected override void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{

			String emailAddress;
			String address1;
			ITField emailAddressFld = targRec.getField(EMAIL.ADRS);
			if(emailAddressFld!=null)
			{
				emailAddress = emailAddressFld.getValAsStr();
				// Addresses longer than 35 characters are split: a 50-character address puts its
				// first 35 characters in CONTSUPREF and the last 15 in ADDRESS1.
				if(emailAddress != null && emailAddress.Length > 35)
				{
					address1 = emailAddress.Substring(35);
					emailAddress = emailAddress.Substring(0, 35);
					chkFld(csRec, CS.CONTSUPREF, emailAddress);
					chkFld(csRec, CS.ADDRESS1, address1);
				}
				else
				{
					chkFld(csRec, CS.CONTSUPREF, emailAddress);
				}
			}

			copyFld(targRec, EMAIL.MERGE, csRec, CS.MERGECODES);
			copyFld(targRec, EMAIL.CONT, csRec, CS.ADDRESS2);
			// Character positions in ZIP are HTML, primary, wrap lines and MIME, in that order, so
			// HTML plus primary gives "1100".
			StringBuilder sb = new StringBuilder("0000");
			sb[0] = GMUtils.chkTrue(targRec, EMAIL.HTML) ? '1' : '0';
			sb[1] = GMUtils.chkTrue(targRec, EMAIL.ISPRIM) ? '1' : '0';
			sb[2] = GMUtils.chkTrue(targRec, EMAIL.WRAP) ? '1' : '0';
			sb[3] = GMUtils.chkTrue(targRec, EMAIL.MIME) ? '1' : '0';
			chkFld(csRec, CS.ZIP, sb.ToString());

		}
	}
}
