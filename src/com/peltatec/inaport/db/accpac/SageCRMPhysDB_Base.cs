/*
 * Abstract physical database base for the Sage CRM connectors. Subclasses supply the file,
 * document and attachment path work. This class resolves user ids to user names and territory
 * names to territory ids. Territory lookups load the whole territories table on first use and keep
 * it in this instance for later calls.
 */
namespace com.peltatec.inaport.db.accpac
{
    using System.Collections;
	using log4net;
    using com.peltatec.inaport.config;
	using com.peltatec.inaport.exceptions;
	using com.peltatec.inaport.db;
	using com.peltatec.inaport.db.connectors;
	using com.peltatec.inaport.db.indexes;
    using com.peltatec.inaport.profile;

	public abstract class SageCRMPhysDB_Base : PhysDB
	{
		private static ILog dlog = LogManager.GetLogger("debug."+typeof(SageCRMPhysDB_Base).FullName);

		/// <summary>
		/// Maps each territory caption, in lower case, to its territory id. It stays null until
		/// getTerritoryId first loads it successfully.
		/// </summary>
		protected SortedList m_terrInfoList = null;

		public SageCRMPhysDB_Base (ConnectorBase connector) : base (connector)
		{
		}

		public abstract string getCompanyLibDir (string compName, string lastName,
												string firstName);

		public string getUserName (string userId)
		{
			ArrayList userInfo = getUserInfo ();
			// A non-numeric userId makes Convert.ToInt32 throw a FormatException. A user that is
			// not found gives null instead, which leads to the error below.
			string userName = AccPacUserInfo.findUserName (System.Convert.ToInt32 (userId), userInfo);
			if (userName == null)
			{
				string[] insert = new string[1];
				insert[0] = userId;

				// The user id is passed as the only insert for the error message.
				throw new MVException (MVErrors.ACCPAC_NOUSERNAME, insert);
			}

			return userName;
		}

		public abstract string[] getDocumentPath (string sourcePath, string sourceName, 
													string compName, string lastName,
													string firstName);

		public abstract string[] getLibAttachPaths (string sourcePath, string userId);
		public abstract string[] getCommAttachPaths (string sourcePath, string userId, 
														string commId);
		public abstract void copyFileToServer (string sourcePath,
				string targetDir,
				string targetFileName,
				string userId,
				string libId,
				string commid);

		public string getTerritoryId (string territoryName)
		{
			if (dlog.IsDebugEnabled)
				dlog.Debug ("getTerritoryId: name = " + territoryName);
			if (m_terrInfoList == null)
			{
				SortedList terrInfoList = new SortedList ();
				string[][] rowData = query ("SELECT terr_caption, terr_territoryid FROM territories");
				if (rowData != null && rowData.Length > 0)
				{
					for (int i = 0; i < rowData.Length; i++)
					{
						if (dlog.IsDebugEnabled)
							dlog.Debug ("getTerritoryId: adding row: " + rowData[i][0] + "  :  " + rowData[i][1]);
						// Keys are lowered so lookups ignore case. SortedList.Add throws if two
						// captions repeat or differ only by case.
						terrInfoList.Add (rowData[i][0].ToLower(), rowData[i][1]);
					}
					// Kept only once loaded, so a failed load is an error again for the next record.
					m_terrInfoList = terrInfoList;
				}
				else
				{
					// A null or empty result means no territories could be read. This is reported
					// as an error rather than as an unknown name.
					throw new MVException (MVErrors.ACCPAC_READTERRFAIL);
				}
			}

			if (m_terrInfoList != null) 
			{
				// Lowering the name matches the stored keys, so "North" finds the key "north". A
				// name with no match returns null rather than throwing.
				territoryName=territoryName.ToLower();
				string territoryId = (string)m_terrInfoList[territoryName];
				if (dlog.IsDebugEnabled)
					dlog.Debug ("getTerritoryId: returning = " + territoryId);
				return territoryId;
			}

			if (dlog.IsDebugEnabled)
				dlog.Debug ("getTerritoryId: returning = NULL");
			return null;
		}
	}
}
