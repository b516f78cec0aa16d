/*
 * Record-source contract: open it, read into caller-supplied records by first, next, previous or
 * record number, query schema and seekability, then close.
 */
using com.peltatec.inaport.profile;

namespace com.peltatec.inaport.db
{
	public interface ISource
	{
		int open();
		int getFirstRec(ITRecord rec);
		int getNextRec(ITRecord rec);
		int getPrevRec(ITRecord rec);
		int getRecord(int recNo, ITRecord rec);
		bool isSeekable();
		ITRecordSchema getRecSchema();
		void close();
	}
}
