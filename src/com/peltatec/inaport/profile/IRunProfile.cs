/*
 * Declares a profile runner that is given profile data and a file name, and runs asynchronously to
 * a string result.
 */
using com.peltatec.inaport.db;
using com.peltatec.inaport;


namespace com.peltatec.inaport.profile
{
    public interface IRunProfile
    {
        System.Threading.Tasks.Task<string> doIt(IUpdateCallback caller);
        void setProfileData(IPProfileData profileData, string fileName);
    }
}
