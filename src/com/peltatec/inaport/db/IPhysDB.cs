using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;

using com.peltatec.utils;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db
{
	/// <summary>
	/// Contract of a database back end. As a source it is opened with openSource and read record by
	/// record into an ITRecord; as a target it is queried, written and asked for its schema.
	/// </summary>
	public abstract class IPhysDB
	{
		/// <summary>
		/// Which side of a profile a table list is wanted for.
		/// </summary>
		public enum RequiredSet { Source, Target }

		public abstract Task init();
		public abstract void close();
		public abstract string getLicenseStr();
		protected abstract DbConnection openConnection(string conStr);
		public abstract ConnectorBase getConnector();

		public abstract IntToStr[] getDatabaseSet();
		public abstract IntToStr[] getTableSet(RequiredSet requiredSet = RequiredSet.Source);
		public abstract ITRecordSchema getRecordSchema(string tableName);

		public abstract void setGlobalId(string id);
		public abstract string getGlobalId();

		public abstract string[][] query(string sql);
		public abstract string[][] query(string sql, bool releaseRst);
		public abstract ArrayList queryAL(string sql);
		public abstract Task<DataTable> queryDT(string tableName, ArrayList requestedFields, string fkFieldName, ArrayList fkVals);
		public abstract Task<DataTable> queryDT(string sql);
		public abstract void execsp(string spName, List<DBEnums.DBParams> plist);
		public abstract int execspWithRet(string spName, List<DBEnums.DBParams> plist);
		public abstract void insert(string sql);
		public abstract void update(string sql);

		public abstract Task<int> openSource();
		public abstract Task<int> openSource(string sql);
		public abstract Task<ITRecordSchema> getSourceRecSchema();
		public abstract Task<int> getFirstRec(ITRecord rec);
		public abstract Task<int> getNextRec(ITRecord rec);
		public abstract Task<int> getPrevRec(ITRecord rec);
		public abstract Task<int> getRecord(int recNo, ITRecord rec);
	}
}
