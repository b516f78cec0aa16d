/*
 * Declares the progress receiver for a profile run: init takes the record schema, and
 * updateCallback takes a record number, the running read, write, skip, filter, data error and
 * match counts, a reason and the source record.
 */
using com.peltatec.inaport.db;
using System;

namespace com.peltatec.inaport.profile
{
    public interface IUpdateCallback
    {
        void init(ITRecordSchema recSchema);

        bool updateCallback(int recNo, int readCnt, int writeCnt, int skippedCnt,
            int filteredCnt, int dataErrCnt, int noMatchCnt, int multMatchCnt, 
            string reason, ITRecord srcRec);

        bool updateStatus(String status);

        int getReadCnt();

        int getFilCnt();

        int getWriteCnt();
    }
}
