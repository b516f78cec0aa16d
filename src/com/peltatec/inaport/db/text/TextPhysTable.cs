/*
 * Writes each inserted record as one delimited line through the table's PhysDBText connection, in
 * insert-map order.
 */
using log4net;

using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.datadict;



namespace com.peltatec.inaport.db.text
{
	public class TextPhysTable : DBPhysTable
	{
		private static ILog dlog = LogManager.GetLogger( "debug." + typeof(TextPhysTable).FullName);

		public TextPhysTable(IPTableNode tblNode, ConnectorBase conn) : base(tblNode, conn)
		{ }

		public override TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey)
		{
			((PhysDBText)myPhysDB).makeTextFile(rec, myTblNode.getInsertMap());
			System.Collections.IEnumerator en = myTblNode.getInsertMap().enumMap();
			ITField fld;
			// The returned key has an empty match value.
			TablePrimaryKey newPK = new TablePrimaryKey(indexManager, "");
			bool first = true;
			while (en.MoveNext())
			{
				string fldName = ((IPMapPair)en.Current).getOutRecFldName();
				// Fields missing from the record are skipped entirely, so no empty column or extra
				// delimiter is written for them.
				fld = rec.getField(fldName);
				if (fld != null)
				{
					// A field delimiter goes between written fields, never before the first, and
					// the record delimiter follows the last.
					if (!first)
						((PhysDBText)myPhysDB).writeFieldDelim();
					first = false;
					((PhysDBText) myPhysDB).writeToCsv(fld.getValAsStr());
				}
			}
			((PhysDBText)myPhysDB).writeEndRecDelToCSV();
			return newPK;
		}

	}
}
