using System;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.hubspot;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// Connector to HubSpot through its REST API. The base server name holds the API address;
	/// the portal id, the API key and the OAuth code and tokens are kept as connector parameters,
	/// so a token refreshed during a run is saved with the connector.
	/// </summary>
	public class ConnectorHubspot : ConnectorBase
	{
		public const string URL_API = "https://api.hubapi.com";

		private ConnectorParam[] initParams =
			{
				new ConnectorParam(ConnectorParam.TYPE_STR, "", "portalId", "Portal Id",
									"Id of the HubSpot portal (account)"),
				new ConnectorParam(ConnectorParam.TYPE_CRYPTSTR, "", "apiKey", "API Key",
									"API key of the portal"),
				new ConnectorParam(ConnectorParam.TYPE_CRYPTSTR, "", "oauthCode", "OAuth Code",
									"Authorization code given when the app was allowed"),
				new ConnectorParam(ConnectorParam.TYPE_CRYPTSTR, "", "oauthToken", "OAuth Token",
									"OAuth access token"),
				new ConnectorParam(ConnectorParam.TYPE_CRYPTSTR, "", "oauthRefresh", "OAuth Refresh Token",
									"OAuth refresh token"),
				new ConnectorParam(ConnectorParam.TYPE_STR, "", "oauthExpires", "OAuth Token Expires",
									"When the OAuth access token expires")
			};

		private DDDatabase myDataDic;
		private TableFactory m_tableFac;

		public ConnectorHubspot()
		{
			setKey("Hubspot");
			for (int i = 0; i < initParams.Length; i++)
			{
				m_conParams.put(initParams[i]);
			}
			myDataDic = new DDDatabase();
		}

		private ConnectorParam getParam(string key)
		{
			return (ConnectorParam)m_conParams.get(key);
		}

		// ---------------- settings ----------------

		public string PortalId
		{
			get { return getParam("portalId").getValue(); }
			set { getParam("portalId").setValue(value); }
		}

		public string APIKey
		{
			get { return getParam("apiKey").getValue(); }
			set { getParam("apiKey").setValue(value); }
		}

		public string OAuthCode
		{
			get { return getParam("oauthCode").getValue(); }
			set { getParam("oauthCode").setValue(value); }
		}

		public string OAuthToken
		{
			get { return getParam("oauthToken").getValue(); }
			set { getParam("oauthToken").setValue(value); }
		}

		public string OAuthRefresh
		{
			get { return getParam("oauthRefresh").getValue(); }
			set { getParam("oauthRefresh").setValue(value); }
		}

		public DateTime OAuthExpires
		{
			get { return getParam("oauthExpires").getDateTimeValue(); }
			set { getParam("oauthExpires").setValue(value); }
		}

		/// <summary>
		/// The API address: the base server name when one is set, else HubSpot's.
		/// </summary>
		public string getURL()
		{
			string url = getBaseServerName();
			if (!String.IsNullOrEmpty(url))
				return url;
			return URL_API;
		}

		// ---------------- ConnectorBase ----------------

		public override int getID()
		{
			return 1470;
		}

		public override String getTypeDesc()
		{
			return "HubSpot via REST API";
		}

		public override String getDSDesc()
		{
			return "Enter the HubSpot API address, or leave it empty for " + URL_API;
		}

		public override String getBaseServerHint()
		{
			return URL_API;
		}

		/// <summary>
		/// The physical database, made once per connector: HSPhysDB talks to HubSpot through
		/// Hubspot_Adapter.
		/// </summary>
		public override PhysDB getPhysDB()
		{
			if (m_physDB == null)
				m_physDB = new HSPhysDB(this);
			return m_physDB;
		}

		public override TableFactory getTableFactory()
		{
			if (m_tableFac == null)
				m_tableFac = new HSTableFactory();
			return m_tableFac;
		}

		public override DDDatabase getDatabaseDef()
		{
			return myDataDic;
		}

		/// <summary>
		/// HSPhysDB refuses to open without an OAuth code (HS_HAS_NO_CODE).
		/// </summary>
		public override bool readyToConnect()
		{
			return !String.IsNullOrEmpty(OAuthCode);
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
