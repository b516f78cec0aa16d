using System.Text;

using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.db.goldmine
{
	/// <summary>
	/// The GoldMine library (GM5S32, GM6S32 or GM7S32) a run has loaded the BDE of, and the record
	/// calls the log tables make on its work areas.
	/// </summary>
	public class GM
	{
		/// <summary>
		/// Set by whoever loads the BDE; null while no GoldMine library is loaded.
		/// </summary>
		internal static IGMnS32 m_gmDll;

		/// <summary>
		/// Main calls this on every exit, so it touches the GoldMine DLL only if one was loaded.
		/// </summary>
		public static void UnloadBDE()
		{
			if (m_gmDll == null)
				return;
			m_gmDll.GMW_UnloadBDE();
			m_gmDll = null;
		}

		/// <summary>
		/// A new GoldMine record id, made by the DLL for the user.
		/// </summary>
		public static string NewRecID(string userName)
		{
			StringBuilder recId = new StringBuilder(20);
			m_gmDll.GMW_NewRecID(recId, new StringBuilder(userName));
			return recId.ToString();
		}

		/// <summary>
		/// Replaces the field of the current record of the work area.
		/// </summary>
		public static void Write(int workArea, string fieldName, string val)
		{
			m_gmDll.Write(workArea, fieldName, new StringBuilder(val == null ? "" : val), 0);
		}

		/// <summary>
		/// Releases the current record, which writes it.
		/// </summary>
		public static void Unlock(int workArea)
		{
			if (m_gmDll.GMW_DB_Unlock(workArea) == 0)
				throw new MVException(MVErrors.GM_UNLOCKFAIL, workArea.ToString());
		}

		/// <summary>
		/// Moves to the record whose key in the work area's order is seekVal; false when there is none.
		/// </summary>
		public static bool SeekExact(int workArea, string seekVal)
		{
			return m_gmDll.SeekExact(workArea, seekVal);
		}
	}
}
