/*
 * Logical table contract: it offers operation and error-option choices as int-to-string pairs plus
 * an operation-to-error table, maps source onto target records through a map vector, and runs
 * operations returning primary keys; getPhysTable exposes the underlying physical table.
 */
using System.Collections;
using System.Threading.Tasks;

using com.peltatec.utils;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db
{
	public interface ITableLogical
	{
		IntToStr[] getTableOps();
		IntToStr[] getErrOpts();
		int[][] getTableOpErrorDef();
		void init(IUpdateCallback caller);
		DDTable getDDTable();
		ITRecordSchema getRecordSchema();
		ITRecord doMap(ITRecord srcRec, ITRecord targRec, IPMapVec map);
		ITRecord newRecord();
		TablePrimaryKey[] doOp(ITRecord srcRec, TablePrimaryKey parentKey, TablePrimaryKey currentKey);
		void close();
		ITablePhysical getPhysTable();
		Task<ArrayList> getIndexFieldVals(DDTable ddTable, ArrayList fieldNames, IPStrToInt mapNamesToIndex);
		TablePrimaryKey insertRec(ITRecord srcRec, ITRecord targRec, TablePrimaryKey parentKey);
	}
}
