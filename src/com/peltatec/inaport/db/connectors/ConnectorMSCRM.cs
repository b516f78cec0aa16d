using System;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// Connector to Microsoft Dynamics CRM through its web services. The base server name holds
	/// the organisation's service URL, the base login and password the CRM user.
	/// </summary>
	public class ConnectorMSCRM : ConnectorBase
	{
		private DDDatabase myDataDic;

		public ConnectorMSCRM()
		{
			setKey("MSCRM");
			myDataDic = new DDDatabase();
		}

		public override int getID()
		{
			return 1420;
		}

		public override String getTypeDesc()
		{
			return "Microsoft Dynamics CRM via Web Services";
		}

		public override String getDSDesc()
		{
			return "Enter the URL of the CRM organisation service";
		}

		/// <summary>
		/// The physical database for the CRM web services is not part of this source.
		/// </summary>
		public override PhysDB getPhysDB()
		{
			throw new MVException(MVErrors.NOTIMPLEMENTED, "ConnectorMSCRM.getPhysDB");
		}

		public override DDDatabase getDatabaseDef()
		{
			return myDataDic;
		}

		public override bool supportsGetUserInfo()
		{
			return true;
		}

		public override bool supportsTransactions()
		{
			return false;
		}
	}
}
