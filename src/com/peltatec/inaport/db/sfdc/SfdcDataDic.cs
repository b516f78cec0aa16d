using com.peltatec.inaport.db.datadict;

namespace com.peltatec.inaport.db.sfdc
{
	/// <summary>
	/// Summary description for SFDCDataDic.
	/// </summary>
	public class SfdcDataDic : DDDatabase
	{
		/// <summary>
		/// Registers this data dictionary under the SFDC name.
		/// </summary>
		public SfdcDataDic() : base("SFDC", "Salesforce.com", "")
		{
		}

	}
}
