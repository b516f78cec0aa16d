/*
 * Physical table contract keyed by TablePrimaryKey: match finds keys for a source record under a
 * parent key and match type, readRec loads one record, and insert, update and delete each return a
 * key; index field values come back asynchronously.
 */
using System.Collections;
using System.Threading.Tasks;

using com.peltatec.utils;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db
{
	public interface ITablePhysical
	{
		ITRecordSchema getRecordSchema();
		Task<ArrayList> getIndexFieldVals(DDTable ddTable, ArrayList fieldNames, IPStrToInt mapNamesToIndex);
		TableIndexManager getTableIndexManager();
		void initIndexes(IUpdateCallback caller);
		TablePrimaryKey[] match(ITRecord srcRec, TablePrimaryKey parentKey, int matchType);
		ITRecord newRecord();
		ITRecord readRec(TablePrimaryKey recPK);
		TablePrimaryKey updateRec(ITRecord outRec, TablePrimaryKey recPK, TablePrimaryKey parentKey);
		TablePrimaryKey delRec(TablePrimaryKey recPK);
		TablePrimaryKey insertRec(ITRecord outRec, TablePrimaryKey parentKey);
		void close();
	}
}
