/*
 * Handles GoldMine detail rows, which are rectype 'P' contact-support rows tagged with a detail
 * header. At construction it loads the headers into a case-insensitive-by-lowercasing map, built
 * first from lookup entries and then from contsupp 'H' rows. Each write resolves the record's
 * DetailName to a header, puts the header's profile name in CONTACT and its account number
 * (without a leading "H") in PHONE, and copies the notes, reference, status and twelve numbered
 * fields into fixed columns. When the notes change, the second status character is set to "1".
 */
using System;
using System.Collections;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.goldmine;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.connectors;
using log4net;

namespace com.peltatec.inaport.db.goldmine
{

	public class GMLogTableDetail : GMLogTableCSBase 
	{
		private static ILog dlog = LogManager.GetLogger("debug."+typeof(GMLogTableDetail).FullName);

		/// <summary>
		/// m_dtlHdrs is keyed by lowercased header name. m_defHdr is the entry first in sorted key
		/// order, and it stays null when no headers exist.
		/// </summary>
		private System.Collections.SortedList m_dtlHdrs;
		private GMDetailHdr m_defHdr;

		// Constructors
		public GMLogTableDetail(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn) : base(tblNode, physTable, conn)
		{
			m_rectype = "P";

			// Headers are read once here, so this instance does not see headers added later.
			m_dtlHdrs = getDetailHeaders();
			if(m_dtlHdrs.Count > 0)
				m_defHdr = (GMDetailHdr)m_dtlHdrs.GetByIndex(0);
		}

		public override ITRecordSchema getRecordSchema()
		{
			return base.getRecordSchema();
		}

		protected override void childInsertRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey parentKey)
		{
			// A missing DetailName field, or a name with no matching header, falls back to
			// m_defHdr. The SortedList indexer returns null for an unknown key, which is what
			// triggers the fallback.
			ITField detailNameFld = targRec.getField(DETAIL.DETAILNAME);
			GMDetailHdr hdr;
			if(detailNameFld == null)
				hdr = m_defHdr;
			else
			{
				String detailName = detailNameFld.getValAsStr();
				hdr = (GMDetailHdr)m_dtlHdrs[detailName.ToLower()];
				if(hdr == null)
				{
					hdr = m_defHdr;
					if (dlog.IsDebugEnabled) dlog.Debug("childInsertRec: did not find header " + detailName + "  using default");
				}
				else if (dlog.IsDebugEnabled) dlog.Debug("childInsertRec: found header for " + detailName);
			}

			if(hdr != null)
			{
				chkFld(csRec, CS.CONTACT, hdr.profileName);
				String acntNo = hdr.acntNo;
				// A leading "H" is removed before the number goes into PHONE, so "H123" is stored
				// as "123".
				if(acntNo.StartsWith("H"))
					acntNo = acntNo.Substring(1);
				chkFld(csRec, CS.PHONE, acntNo);
			}
			// STATUS is set to "00" on the target record before childUpdateRec runs its notes and
			// status logic.
			chkFld(targRec, DETAIL.STATUS, "00");

			childUpdateRec(srcRec, targRec, csRec, null, parentKey);
		}
		
		protected override void childUpdateRec(ITRecord srcRec, ITRecord targRec, ITRecord csRec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{
			String status;
			String detailName;
			String acntNo;
			string[][] parentResult;

			// Unlike insert, update sets CONTACT and PHONE only when the name matches a header; an
			// unknown name leaves both columns untouched.
			ITField detailNameFld = targRec.getField(DETAIL.DETAILNAME);
			if(detailNameFld!=null)
			{
				detailName = detailNameFld.getValAsStr();
				GMDetailHdr hdr = (GMDetailHdr)m_dtlHdrs[detailName.ToLower()];
				if(hdr != null)
				{
					chkFld(csRec, CS.CONTACT, hdr.profileName);
					acntNo = hdr.acntNo;
					if(acntNo.StartsWith("H"))
						acntNo = acntNo.Substring(1);
					chkFld(csRec, CS.PHONE, acntNo);
				}
			}

			ITField notesFld = targRec.getField(DETAIL.NOTES);
			if(notesFld != null && notesFld.isDirty()) 
			{
				status = null;
				detailNameFld = targRec.getField(DETAIL.STATUS);
				if(detailNameFld != null && detailNameFld.isDirty())
				{
					status = detailNameFld.getValAsStr();
				}
				else
				{
					// The current status comes from the contsupp row whose recid equals the record
					// key, with single quotes doubled so the value stays inside the SQL literal.
					parentResult = m_gmPhysDB.query("SELECT status FROM contsupp WHERE " +
				                                     "recid = '" + (recPK.getMatchVal() + "").Replace("'", "''") + "'");
					if(parentResult != null && parentResult.Length > 0)
					{
						status = parentResult[0][0];
					}
				}
				
				// A missing or empty status becomes "01"; otherwise the first character is kept
				// and a "1" is appended, so "A0" becomes "A1".
				if(status == null || status.Equals(""))
				{
					status = "01";
				}
				else
				{
					// Change the second character to a 1
					status = status[0] + "1";
				}
				chkFld(targRec, DETAIL.STATUS, status);
			}

			// Columns are copied after STATUS is set above, so the CS.STATUS column receives the
			// adjusted value.
			copyFld(targRec, DETAIL.NOTES, csRec, CS.NOTES);
			copyFld(targRec, DETAIL.CONTSUPREF, csRec, CS.CONTSUPREF);
			copyFld(targRec, DETAIL.STATUS, csRec, CS.STATUS);

			copyFld(targRec, DETAIL.FIELD1, csRec, CS.TITLE);
			copyFld(targRec, DETAIL.FIELD2, csRec, CS.LINKACCT);
			copyFld(targRec, DETAIL.FIELD3, csRec, CS.COUNTRY);
			copyFld(targRec, DETAIL.FIELD4, csRec, CS.ZIP);
			copyFld(targRec, DETAIL.FIELD5, csRec, CS.EXT);
			copyFld(targRec, DETAIL.FIELD6, csRec, CS.STATE);
			copyFld(targRec, DETAIL.FIELD7, csRec, CS.ADDRESS1);
			copyFld(targRec, DETAIL.FIELD8, csRec, CS.ADDRESS2);
			copyFld(targRec, DETAIL.FIELD9, csRec, CS.ADDRESS3);
			copyFld(targRec, DETAIL.FIELD10, csRec, CS.DEAR);
			copyFld(targRec, DETAIL.FIELD11, csRec, CS.FAX);
			copyFld(targRec, DETAIL.FIELD12, csRec, CS.MERGECODES);
		}


		/// <summary>
		/// Returns the lowercased header keys in sorted order, in an array sized to the header
		/// count.
		/// </summary>
		public String[] getDetailNames()
		{
			System.Collections.IEnumerator myEnumerator;
			System.String[] names = new String[m_dtlHdrs.Count];

			myEnumerator = m_dtlHdrs.Keys.GetEnumerator();
			int i = 0;
			while(myEnumerator.MoveNext())
			{
				names[i] = (String)myEnumerator.Current;
				i++;
			}
			return names;
		}
		public System.Collections.SortedList getDetailHeaders()
		{
			string[][] result;

			GMDetailHdr hdr;
			string acntNo;
			string profileName;
			string contsupnotes;
			int idx;

			SortedList dtlHdrs = new SortedList();
			// Lookup entries are loaded first. Each row gives the profile name and the account
			// number taken from lookupsupp.
			result = m_gmPhysDB.query(
				"SELECT entry, lookupsupp FROM lookup " +
				"WHERE fieldName = 'MPROFHEAD V'");
			for(int i=0; i < result.Length; i++)

			{
				profileName = result[i][0];
				acntNo =  result[i][1];

				dtlHdrs[profileName.ToLower()] = new GMDetailHdr(acntNo, profileName);

				if (dlog.IsDebugEnabled) dlog.Debug("getDetailHeaders: lookup hdr: " + profileName);
			}


			// contsupp 'H' rows are loaded second. A name that matches a lookup entry, after
			// lowercasing, replaces it and also carries the notes.
			result = m_gmPhysDB.query(
				"SELECT accountno, contsupref, notes FROM contsupp " +
				"WHERE rectype = 'H'");
			for(int i=0; i < result.Length; i++)
			{
				acntNo = result[i][0];
				profileName = result[i][1];
				// The next step cuts profileName at the first run of four spaces, so "Sales    x"
				// becomes "Sales". With no such run, a name longer than 20 characters keeps only
				// its first 19.
				contsupnotes = result[i][2];

				// sometimes contsupref appears to have trailing crap
				if((idx = profileName.IndexOf("    ")) != -1)
					profileName = profileName.Substring(0, idx);
				else if(profileName.Length > 20)
					profileName = profileName.Substring(0, 19);

				hdr = new GMDetailHdr(acntNo, profileName, contsupnotes);
				dtlHdrs[profileName.ToLower()] = hdr;
				if (dlog.IsDebugEnabled) dlog.Debug("getDetailHeaders: cs hdr: " + profileName + "  acntNo = " + acntNo);
			}

			return dtlHdrs;
		}
	}
}
