/*
 * Wrapper contract over GoldMine calls that load and unload a session, run range or SQL data sets
 * fetched in batches, and open tables addressed afterwards by an int work area for ordering,
 * seeking, moving, reading, writing, appending and deleting. Text results come back through
 * caller-supplied StringBuilder or byte array buffers.
 */
using System.Text;

namespace com.peltatec.inaport.db.goldmine
{
	public interface IGMnS32
	{
		void GMW_LoadBDE(string sysDir, string goldDir, string commonDir, string userName, string userPassWord);
		void GMW_UnloadBDE();
		int GMW_SetSQLUserPass(string userName, string userPassWord);
		int GMW_GetLicenseInfo(byte[] licInfo);
		int GMW_DS_Range(string table, string index, string minVal, string maxVal, string fields, string filter, string fieldDelim, string recordDelim);
		int GMW_DS_Query(string sql, string filter, string fieldDelim, string recordDelim);
		/// <summary>
		/// pBuffer must hold at least bufSize characters for the call.
		/// </summary>
		int GMW_DS_Fetch(int workArea, StringBuilder pBuffer, int bufSize, int nGetRecs);
		int GMW_DS_Close(int workArea);
		int GMW_DB_Open(string tblName);
		int GMW_DB_Close(int workArea);
		int GMW_DB_IsSQL(int workArea);
		int GMW_DB_Range(int workArea, string minVal, string maxVal, string index);
		int GMW_DB_SetOrder(int workArea, string index);
		int GMW_DB_RecNo(int workArea);
		int GMW_DB_Top(int workArea);
		int GMW_DB_Skip(int workArea, short nSkip);
		int GMW_DB_Bottom(int workArea);
		int Seek(int workArea, string seekVal);
		bool SeekExact(int workArea, string seekVal);
		/// <summary>
		/// Read is given the buffer size to fill, while Write takes an int addTo flag alongside the
		/// field text.
		/// </summary>
		void Read(int workArea, string fieldName, StringBuilder fieldBuffer, int bufferSize);
		void Write(int workArea, string fieldName, StringBuilder fieldBuffer, int addTo);
		void Append(int workArea, StringBuilder recID);
		void Delete(int workArea);
		int GMW_DB_Unlock(int workArea);
		int GMW_NewRecID(StringBuilder recid, StringBuilder userName);
	}
}
