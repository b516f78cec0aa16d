using System;

using log4net;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.indexes;

namespace com.peltatec.inaport.db.goldmine
{
	/// <summary>
	/// A GoldMine table written record by record through the GoldMine DLL: a new record gets its
	/// RECID from GoldMine (and, in CONTACT1, a new ACCOUNTNO), changed fields are replaced and
	/// the record unlocked. Rows are found by their key (ACCOUNTNO in CONTACT1, else RECID).
	/// The NoIndex forms leave the table's index alone.
	/// </summary>
	public class GMPhysTable : DBPhysTable
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(GMPhysTable).FullName);

		private GMPhysDB m_gmPhysDB;
		private int m_area = -1;

		public GMPhysTable(IPTableNode tblNode, ConnectorBase conn) : base(tblNode, conn)
		{
			m_gmPhysDB = (GMPhysDB)myPhysDB;
		}

		private int getArea()
		{
			if (m_area == -1)
				m_area = m_gmPhysDB.openTable(myName);
			return m_area;
		}

		private string getKeyFld()
		{
			return myName.Equals("CONTACT1", StringComparison.OrdinalIgnoreCase) ? "ACCOUNTNO" : "RECID";
		}

		public bool isSQL()
		{
			return m_gmPhysDB.getGM().GMW_DB_IsSQL(getArea()) != 0;
		}

		public override TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey)
		{
			insertRecNoIndex(rec, parentKey);
			if (indexManager == null)
				return new TablePrimaryKey(null, rec.getFieldValAsStr(getKeyFld()));
			return indexManager.add(rec);
		}

		public void insertRecNoIndex(ITRecord rec, TablePrimaryKey parentKey)
		{
			checkPKFields(rec, parentKey);
			int area = getArea();
			string recId = m_gmPhysDB.newGMRecord(area);
			chkFld(rec, "RECID", recId);
			ITField acntFld = rec.getField("ACCOUNTNO");
			if (getKeyFld().Equals("ACCOUNTNO") && (acntFld == null || acntFld.getValAsStr().Trim().Length == 0))
				chkFld(rec, "ACCOUNTNO", recId);
			writeFields(area, rec);
		}

		public override TablePrimaryKey updateRec(ITRecord rec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{
			updateRecNoIndex(rec, recPK, parentKey);
			return indexManager == null ? recPK : indexManager.update(rec, recPK, parentKey);
		}

		public void updateRecNoIndex(ITRecord rec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{
			int area = seek(recPK);
			writeFields(area, rec);
		}

		public override TablePrimaryKey delRec(TablePrimaryKey recPK)
		{
			delRecNoIndex(recPK);
			if (indexManager != null)
				indexManager.del(recPK);
			return recPK;
		}

		public void delRecNoIndex(TablePrimaryKey recPK)
		{
			int area = seek(recPK);
			m_gmPhysDB.getGM().Delete(area);
		}

		private int seek(TablePrimaryKey recPK)
		{
			int area = getArea();
			if (!GM.SeekExact(area, recPK.getMatchVal()))
				throw new MVException(MVErrors.GM_SEEKFAIL, getKeyFld(), recPK.getMatchVal());
			return area;
		}

		// Replaces the dirty fields ("vf_" fields are virtual) and unlocks the record.
		private void writeFields(int area, ITRecord rec)
		{
			foreach (ITField fld in rec)
			{
				string fldName = fld.getFieldSchema().getProgFieldName();
				if (!fld.isDirty() || fldName.StartsWith("vf_") || fldName.Equals("RECID"))
					continue;
				GM.Write(area, fldName, fld.isNull() ? "" : fld.getValAsStr());
			}
			GM.Unlock(area);
			if (dlog.IsDebugEnabled)
				dlog.Debug("writeFields: " + myName + " " + rec.getFieldValAsStr(getKeyFld()));
		}
	}
}
