/*
 * Reads and writes one table of the CRM web service through the AccPacPhysDB_WS held by the
 * physical database. Reads use its query, which takes a field list, a table name and a where
 * clause. Inserts and updates send a crmrecord built by toCrmRecord. After an insert, the id the
 * service returns is copied into the record's key field before the index manager adds the record.
 * An update that changed nothing sends no request. Fields whose names start with vf_ are left out
 * of single-record reads and out of every write.
 */
namespace com.peltatec.inaport.db.accpacWS
{
	using System;
	using System.Collections;
	using System.Threading.Tasks;
	using SageCRM71Service;
	using com.peltatec.utils;
	using com.peltatec.inaport.profile;
	using com.peltatec.inaport.db.connectors;
	using com.peltatec.inaport.db.datadict;
	using com.peltatec.inaport.db.indexes;

	/// <summary>
	/// Physical table of the Sage CRM web service: rows are read, added and updated through
	/// AccPacPhysDB_WS instead of SQL. The CRM gives new rows their id and fills their audit fields.
	/// </summary>
	public class AccpacWSPhysTable : DBPhysTable
	{
		private AccPacPhysDB_WS m_ws;

		public AccpacWSPhysTable(IPTableNode tblNode, ConnectorBase conn) : base(tblNode, conn)
		{
			// The base's physical database is cast here, so a connector whose PhysDB is not an
			// AccPacPhysDB_WS fails at construction with an invalid cast.
			m_ws = (AccPacPhysDB_WS)myPhysDB;
		}

		public override Task<ArrayList> getIndexFieldVals(DDTable ddTable, ArrayList fieldNames, IPStrToInt mapNamesToIndex)
		{
			string[] names = new string[fieldNames.Count];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = (string)fieldNames[i];
				// Each name is registered with its column position, so names {A, B} map A to 0 and
				// B to 1, and callers find a field's value in a returned row by that index.
				mapNamesToIndex.add(names[i], i);
			}
			// The data-dictionary table's physical name is preferred over this table's own name,
			// and the query gets an empty where clause.
			string[][] rows = m_ws.query(names, ddTable != null ? ddTable.getPhysTblName() : myName, "");
			// The work runs synchronously, so the returned task is already complete.
			return Task.FromResult(new ArrayList(rows));
		}

		public override ITRecord readRec(TablePrimaryKey recPK)
		{
			ArrayList names = new ArrayList();
			// names keeps schema order, so column i of the returned row belongs to names[i].
			foreach (ITFieldSchema fs in getRecordSchema())
			{
				if (!fs.getProgFieldName().StartsWith("vf_"))
					names.Add(fs.getProgFieldName());
			}
			string[][] rows = m_ws.query((string[])names.ToArray(typeof(string)), myName, recPK.buildWhere());
			// Only the first returned row is used, and no row gives null.
			if (rows.Length == 0)
				return null;
			ITRecord rec = new ITRecord(getRecordSchema());
			for (int i = 0; i < names.Count; i++)
			{
				// A column holding NULL_VALUE is left out of the record rather than added with
				// that text.
				if (!"NULL_VALUE".Equals(rows[0][i]))
					rec.addField((string)names[i], rows[0][i], false);
			}
			return rec;
		}

		public override TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey)
		{
			checkPKFields(rec, parentKey);
			// No id field is passed, so every dirty, non-virtual field goes out and the service
			// assigns the id.
			crmrecord added = m_ws.addRecord(myName, toCrmRecord(rec, null, null));
			// Only a single-field primary key is filled from the added record. Without an index
			// manager nothing is filled and null is returned.
			string pkFld = indexManager == null ? null : indexManager.getPKExpr().getSingleFldName();
			if (pkFld != null)
			{
				ITField fld = rec.getField(pkFld);
				string id = AccPacPhysDB_WS.fieldVal(added, pkFld);
				if (fld == null)
					rec.addField(pkFld, id, false);
				else
					fld.setValAsStr(id);
			}
			return indexManager == null ? null : indexManager.add(rec);
		}

		public override TablePrimaryKey updateRec(ITRecord rec, TablePrimaryKey recPK, TablePrimaryKey parentKey)
		{
			string pkFld = indexManager.getPKExpr().getSingleFldName();
			crmrecord upd = toCrmRecord(rec, pkFld, recPK.getMatchVal());
			// If the list holds only the id (or nothing when there is no single key field), no
			// field changed, so the key is returned without a request. For example, the key plus
			// two dirty fields gives length 3, and the update is sent.
			if (upd.records.Length == (pkFld == null ? 0 : 1))
				return recPK;
			m_ws.updateRecord(myName, upd);
			return indexManager.update(rec, recPK, parentKey);
		}

		/// <summary>
		/// The record's dirty, non-virtual fields (dates as yyyy-MM-ddTHH:mm:ss), headed by the id
		/// field when one is given.
		/// </summary>
		private crmrecord toCrmRecord(ITRecord rec, string idFld, string id)
		{
			ArrayList flds = new ArrayList();
			if (idFld != null)
				flds.Add(new recordfield { name = idFld, value = id, type = crmrecordtype.integer });
			foreach (ITField fld in rec)
			{
				string name = fld.getFieldSchema().getProgFieldName();
				// The id field is skipped here because it already heads the list.
				if (!fld.isDirty() || name.StartsWith("vf_") || name.Equals(idFld))
					continue;
				object val = fld.getVal();
				recordfield rf = new recordfield { name = name, type = crmrecordtype.@string };
				if (val is DateTime)
				{
					// The "s" pattern gives the sortable yyyy-MM-ddTHH:mm:ss form.
					rf.value = ((DateTime)val).ToString("s");
					rf.type = crmrecordtype.datetime;
				}
				else if (val != null && !"NULL_VALUE".Equals(val))
					rf.value = fld.getValAsStr();
				flds.Add(rf);
			}
			return new crmrecord { entityname = myName, records = (recordfield[])flds.ToArray(typeof(recordfield)) };
		}
	}
}
