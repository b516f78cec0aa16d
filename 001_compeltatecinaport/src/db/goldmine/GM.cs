namespace com.peltatec.inaport.db.goldmine
{
	/// <summary>
	/// The GoldMine library (GM5S32, GM6S32 or GM7S32) a run has loaded the BDE of.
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
	}
}
