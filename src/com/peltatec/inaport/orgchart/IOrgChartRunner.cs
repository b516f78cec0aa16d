/*
 * Pairs an org chart runner, which takes profile data and a file name and runs asynchronously to a
 * string result, with a caller interface that receives read, write and filter counts plus status
 * text.
 */
using System;

namespace com.peltatec.inaport.orgchart
{
    public interface IOrgChartRunner
    {
        System.Threading.Tasks.Task<string> doIt(IUpdateOrgChartRun caller);
        void setProfileData(OrgChartProfile profileData, string fileName);
    }

    public interface IUpdateOrgChartRun
    {
        bool updateCallback(int readCnt, int writeCnt, int filCnt);

        bool updateStatus(String status);

        int getReadCnt();

        int getFilCnt();

        int getWriteCnt();
    }
}
