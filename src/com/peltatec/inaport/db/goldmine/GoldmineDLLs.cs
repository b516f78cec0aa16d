/*
 * Declares P/Invoke entry points into three native libraries, GM5S32.dll, GM6S32.dll and
 * GM7S32.dll, with one class of static extern methods per library and nearly the same signatures
 * in each. A caller binds to a library by choosing the class. The classes hold no state, every
 * method returns a plain int, and nothing here checks those results or enforces an order of calls.
 * Strings go in as ANSI copies, and StringBuilder and byte[] arguments are the only channels
 * through which native code hands data back.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace com.peltatec.inaport.db.goldmine
{
  /// <summary>
  /// Binds to GM5S32.dll, which is loaded from the normal DLL search path on the first call. If the
  /// file is missing, that call throws DllNotFoundException, and an absent export throws
  /// EntryPointNotFoundException.
  /// </summary>
  public class GM5S32
  {
    /// <summary>
    /// With no CharSet given, each string is marshaled as an ANSI char* copied in one direction, so
    /// the native side cannot hand a value back through these parameters. A null string reaches it
    /// as a null pointer.
    /// </summary>
    [DllImport("GM5S32.dll")]
    public static extern int GMW_LoadBDE(string sysDir,
                            string goldDir,
                            string commonDir,
                            string userName,
                            string userPassWord);

    /// <summary>
    /// SetLastError is not set on any import here, so Marshal.GetLastWin32Error does not report
    /// failures from these calls; the returned int is the only result.
    /// </summary>
    [DllImport("GM5S32.dll")]
    public static extern int GMW_UnloadBDE();

    [DllImport("GM5S32.dll")]
    public static extern int GMW_SetSQLUserPass(string userName,
                                                string userPassWord);

    /// <summary>
    /// [In][Out] copies the array to native code and back, so bytes written natively are visible
    /// afterwards. No length is passed, so the array must already be as large as whatever the
    /// native side writes.
    /// </summary>
    [DllImport("GM5S32.dll")]
    public static extern int GMW_GetLicenseInfo([In] [Out] byte[] licInfo);

    [DllImport("GM5S32.dll")]
    public static extern int GMW_DS_Range(string table, string index,
                                            string minVal, string maxVal,
                                            string fields, string filter,
                                            string fieldDelim,
                                            string recordDelim);
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DS_Query(string sql, string filter,
                                            string fieldDelim,
                                            string recordDelim);
    /// <summary>
    /// The StringBuilder is passed as a writable buffer sized from its Capacity and read back up to
    /// the first null. Set Capacity to at least bufSize before the call, for example new
    /// StringBuilder(4096) with bufSize 4096.
    /// </summary>
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DS_Fetch(int workArea,
                                            StringBuilder pBuffer,
                                            int bufSize, int nGetRecs);
    /// <summary>
    /// Takes the same int workArea type that GMW_DS_Fetch takes, but nothing in this class connects
    /// that value to the results of GMW_DS_Range or GMW_DS_Query.
    /// </summary>
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DS_Close(int workArea);

    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Open(string tblName);
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Close(int workArea);

    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_IsSQL(int workArea);

    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Range(int workArea,
                                            string minVal, string maxVal,
                                            string index);

    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_SetOrder(int workArea, string index);

    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_RecNo(int workArea);
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Top(int workArea);
    /// <summary>
    /// nSkip is 16 bits wide, so a count must fit in -32768..32767. Casting an int 40000 to short
    /// yields -25536 and reverses the direction of the value passed.
    /// </summary>
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Skip(int workArea, short nSkip);
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Bottom(int workArea);

    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Seek(int workArea, string seekVal);

    /// <summary>
    /// The same buffer rule as GMW_DS_Fetch applies here: fieldBuffer needs a Capacity of at least
    /// bufferSize, or the text read back is cut at the builder's size.
    /// </summary>
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Read(int workArea, string fieldName,
                                            StringBuilder fieldBuffer,
                                            int bufferSize);
    /// <summary>
    /// fieldBuffer is passed in and copied back like any StringBuilder. The text to write must be
    /// in it before the call, and it can come back changed.
    /// </summary>
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Replace(int workArea, string fieldName,
                                            StringBuilder fieldBuffer,
                                            int addTo);

    /// <summary>
    /// recID is marshaled as an output buffer, so it needs enough Capacity before the call for
    /// whatever identifier the native side writes.
    /// </summary>
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Append(int workArea, StringBuilder recID);
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Delete(int workArea);
    [DllImport("GM5S32.dll")]
    public static extern int GMW_DB_Unlock(int workArea);

    /// <summary>
    /// Both arguments are StringBuilder, so each is passed as a writable buffer. Give each one
    /// Capacity and any input text before the call.
    /// </summary>
    [DllImport("GM5S32.dll")]
    public static extern int GMW_NewRecID(StringBuilder recid,
                                            StringBuilder userName);

    /// <summary>
    /// iOption crosses as a 32-bit int and the result is returned unchanged. This class gives no
    /// meaning to either value.
    /// </summary>
    [DllImport("GM5S32.dll")]
    public static extern int GMW_UserAccess(int iOption);
  }
  
  /***********************************************************************/
  /***********************************************************************/
  /***********************************************************************/
  public class GM6S32
  {
    /// <summary>
    /// Marked internal, unlike the other two classes, so only code in the same assembly can call
    /// into GM6S32.dll. The signatures repeat GM5S32's and add GMW_SyncStamp.
    /// </summary>
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_LoadBDE(string sysDir,
                            string goldDir,
                            string commonDir,
                            string userName,
                            string userPassWord);

    [DllImport("GM6S32.dll")]
    internal static extern int GMW_UnloadBDE();

    [DllImport("GM6S32.dll")]
    internal static extern int GMW_SetSQLUserPass(string userName,
                                                string userPassWord);

    /// <summary>
    /// Same contract as in GM5S32: the array length is not passed and must cover everything written
    /// natively.
    /// </summary>
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_GetLicenseInfo([In] [Out] byte[] licInfo);

    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DS_Range(string table, string index,
                                            string minVal, string maxVal,
                                            string fields, string filter,
                                            string fieldDelim,
                                            string recordDelim);
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DS_Query(string sql, string filter,
                                            string fieldDelim,
                                            string recordDelim);
    /// <summary>
    /// bufSize must not exceed pBuffer.Capacity. The builder is the only storage the native side
    /// can write into.
    /// </summary>
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DS_Fetch(int workArea,
                                            StringBuilder pBuffer,
                                            int bufSize, int nGetRecs);
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DS_Close(int workArea);

    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Open(string tblName);
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Close(int workArea);

    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_IsSQL(int workArea);

    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Range(int workArea,
                                            string minVal, string maxVal,
                                            string index);

    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_SetOrder(int workArea, string index);

    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_RecNo(int workArea);
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Top(int workArea);
    /// <summary>
    /// short again: skip counts outside -32768..32767 wrap when cast down.
    /// </summary>
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Skip(int workArea, short nSkip);
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Bottom(int workArea);

    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Seek(int workArea, string seekVal);

    /// <summary>
    /// fieldBuffer receives the field text. Size its Capacity to bufferSize before calling.
    /// </summary>
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Read(int workArea, string fieldName,
                                            StringBuilder fieldBuffer,
                                            int bufferSize);
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Replace(int workArea, string fieldName,
                                            StringBuilder fieldBuffer,
                                            int addTo);

    /// <summary>
    /// recID is an output buffer that needs Capacity set in advance.
    /// </summary>
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Append(int workArea, StringBuilder recID);
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Delete(int workArea);
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_DB_Unlock(int workArea);

    [DllImport("GM6S32.dll")]
    internal static extern int GMW_NewRecID(StringBuilder recid, StringBuilder userName);

    [DllImport("GM6S32.dll")]
    internal static extern int GMW_UserAccess(int iOption);

    /// <summary>
    /// strToConvert is an ANSI input copy, and strOut receives the converted text. strOut needs
    /// enough Capacity, because no size argument is passed.
    /// </summary>
    [DllImport("GM6S32.dll")]
    internal static extern int GMW_SyncStamp(String strToConvert,StringBuilder strOut);
  }

  /***********************************************************************/
  /***********************************************************************/
  /***********************************************************************/
  public class GM7S32
  {
    /// <summary>
    /// Binds to GM7S32.dll. It loads through GMW_LoadAPI and GMW_UnloadAPI, with differently named
    /// parameters, instead of the GMW_LoadBDE pair. The remaining methods match GM6S32 but are
    /// public.
    /// </summary>
    [DllImport("GM7S32.dll")]
    public static extern int GMW_LoadAPI(string sysDir,
                                         string baseDB,
                                         string contactDB,
                                         string userNameUC,
                                         string userPassWordUC);

    [DllImport("GM7S32.dll")]
    public static extern int GMW_UnloadAPI();

    [DllImport("GM7S32.dll")]
    public static extern int GMW_SetSQLUserPass(string userName,
                                                string userPassWord);

    /// <summary>
    /// The buffer must be preallocated to the full size the native side writes, since only the
    /// array reference crosses.
    /// </summary>
    [DllImport("GM7S32.dll")]
    public static extern int GMW_GetLicenseInfo([In] [Out] byte[] licInfo);

    [DllImport("GM7S32.dll")]
    public static extern int GMW_DS_Range(string table, string index,
                                            string minVal, string maxVal,
                                            string fields, string filter,
                                            string fieldDelim,
                                            string recordDelim);
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DS_Query(string sql, string filter,
                                            string fieldDelim,
                                            string recordDelim);
    /// <summary>
    /// As in the other classes, keep bufSize within the StringBuilder's Capacity.
    /// </summary>
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DS_Fetch(int workArea,
                                            StringBuilder pBuffer,
                                            int bufSize, int nGetRecs);
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DS_Close(int workArea);

    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Open(string tblName);
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Close(int workArea);

    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_IsSQL(int workArea);

    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Range(int workArea,
                                            string minVal, string maxVal,
                                            string index);

    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_SetOrder(int workArea, string index);

    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_RecNo(int workArea);
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Top(int workArea);
    /// <summary>
    /// 16-bit skip count. Larger int values must be split into several calls or they wrap when
    /// cast.
    /// </summary>
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Skip(int workArea, short nSkip);
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Bottom(int workArea);

    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Seek(int workArea, string seekVal);

    /// <summary>
    /// Reads back into fieldBuffer up to its Capacity, which should be at least bufferSize.
    /// </summary>
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Read(int workArea, string fieldName,
                                            StringBuilder fieldBuffer,
                                            int bufferSize);
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Replace(int workArea, string fieldName,
                                            StringBuilder fieldBuffer,
                                            int addTo);

    /// <summary>
    /// recID is filled natively and needs Capacity before the call.
    /// </summary>
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Append(int workArea, StringBuilder recID);
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Delete(int workArea);
    [DllImport("GM7S32.dll")]
    public static extern int GMW_DB_Unlock(int workArea);

    /// <summary>
    /// Both builders are writable buffers, so set Capacity on each one before calling.
    /// </summary>
    [DllImport("GM7S32.dll")]
    public static extern int GMW_NewRecID(StringBuilder recid, StringBuilder userName);

    [DllImport("GM7S32.dll")]
    public static extern int GMW_UserAccess(int iOption);

    /// <summary>
    /// Same shape as in GM6S32: an input string and an output builder that must be presized,
    /// because no size argument is passed.
    /// </summary>
    [DllImport("GM7S32.dll")]
    public static extern int GMW_SyncStamp(String strToConvert,StringBuilder strOut);
  }
}
