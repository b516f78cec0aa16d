/*
 * Index contract: buildIndex loads field values located through a name-to-position map, match
 * returns an ArrayList for an input record, optionally scoped by a parent key, and the row methods
 * take changes by primary key.
 */
using System.Collections;

using com.peltatec.utils;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db.indexes
{
	public interface ITableIndex
	{
		IndexExpr getIndexExpr();
		void buildIndex(ArrayList fldVals, IPStrToInt mapNamesToIndex, IUpdateCallback caller);
		ArrayList match(ITRecord inputRec);
		ArrayList match(TablePrimaryKey parentKey, ITRecord inputRec);
		void addRow(ITRecord targRec, TablePrimaryKey newRowPK);
		void updateRow(ITRecord rec, TablePrimaryKey oldRowPK, TablePrimaryKey newRowPK, TablePrimaryKey parentKey);
		void delRow(TablePrimaryKey delRowPK);
	}
}
