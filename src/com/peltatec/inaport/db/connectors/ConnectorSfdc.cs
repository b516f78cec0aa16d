using System;
using Newtonsoft.Json;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.sfdc;
using com.peltatec.IP_Sfdc.Models;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// How the Salesforce connector logs in: with user name, password and security token, or
	/// with an OAuth token obtained earlier.
	/// </summary>
	public enum OAth_Auth_Type
	{
		AuthUserPW = 0,
		AuthToken = 1
	}

	/// <summary>
	/// Connector to Salesforce through its REST API. The base server name holds the login URL,
	/// the base login and password the Salesforce user; the connected-app keys, the security
	/// token and the OAuth token are kept as connector parameters, so they are saved with it.
	/// </summary>
	public class ConnectorSfdc : ConnectorBase
	{
		public const string URL_LOGIN = "https://login.salesforce.com";
		public const string URL_SANDBOX = "https://test.salesforce.com";

		private ConnectorParam[] initParams =
			{
				new ConnectorParam(ConnectorParam.TYPE_STR, "", "consumerKey", "Consumer Key",
									"Consumer key of the connected app"),
				new ConnectorParam(ConnectorParam.TYPE_CRYPTSTR, "", "consumerSecret", "Consumer Secret",
									"Consumer secret of the connected app"),
				new ConnectorParam(ConnectorParam.TYPE_CRYPTSTR, "", "securityToken", "Security Token",
									"Security token of the user, sent with the password"),
				new ConnectorParam(ConnectorParam.TYPE_BOOL, ConnectorParam.FALSE, "useSandbox", "Use Sandbox",
									"Log in to a sandbox organisation"),
				new ConnectorParam(ConnectorParam.TYPE_INT, "0", "authType", "Authentication Type",
									"0: user name and password, 1: OAuth token"),
				new ConnectorParam(ConnectorParam.TYPE_CRYPTSTR, "", "authToken", "OAuth Token",
									"OAuth token of the last login")
			};

		private DDDatabase myDataDic;
		private TableFactory m_tableFac;

		public ConnectorSfdc()
		{
			setKey("Salesforce");
			for (int i = 0; i < initParams.Length; i++)
			{
				m_conParams.put(initParams[i]);
			}
			myDataDic = new SfdcDataDic();
		}

		private ConnectorParam getParam(string key)
		{
			return (ConnectorParam)m_conParams.get(key);
		}

		// ---------------- settings ----------------

		public string ConsumerKey
		{
			get { return getParam("consumerKey").getValue(); }
			set { getParam("consumerKey").setValue(value); }
		}

		public string ConsumerSecret
		{
			get { return getParam("consumerSecret").getValue(); }
			set { getParam("consumerSecret").setValue(value); }
		}

		public string SecurityToken
		{
			get { return getParam("securityToken").getValue(); }
			set { getParam("securityToken").setValue(value); }
		}

		public bool UseSandbox
		{
			get { return getParam("useSandbox").getBoolValue(); }
			set { getParam("useSandbox").setValue(value); }
		}

		public OAth_Auth_Type AuthType
		{
			get { return (OAth_Auth_Type)getParam("authType").getIntValue(); }
			set { getParam("authType").setValue((int)value); }
		}

		/// <summary>
		/// The OAuth token, kept as its JSON text; null while none is stored.
		/// </summary>
		public AuthToken AuthToken
		{
			get
			{
				string json = getParam("authToken").getValue();
				if (String.IsNullOrEmpty(json))
					return null;
				return JsonConvert.DeserializeObject<AuthToken>(json);
			}
			set { getParam("authToken").setValue(value == null ? "" : JsonConvert.SerializeObject(value)); }
		}

		/// <summary>
		/// The access token of the stored OAuth token; empty when there is none.
		/// </summary>
		public string Tok_Access
		{
			get
			{
				AuthToken tok = AuthToken;
				return tok == null ? "" : tok.AccessToken;
			}
		}

		/// <summary>
		/// The login URL: the base server name when one is set, else the Salesforce login
		/// (or sandbox login) address.
		/// </summary>
		public string getURL()
		{
			string url = getBaseServerName();
			if (!String.IsNullOrEmpty(url))
				return url;
			return UseSandbox ? URL_SANDBOX : URL_LOGIN;
		}

		// ---------------- ConnectorBase ----------------

		public override int getID()
		{
			return 1435;
		}

		public override String getTypeDesc()
		{
			return "Salesforce via REST API";
		}

		public override String getDSDesc()
		{
			return "Enter the Salesforce login URL, or leave it empty for " + URL_LOGIN;
		}

		public override String getBaseServerHint()
		{
			return URL_LOGIN;
		}

		/// <summary>
		/// The physical database, made once per connector: SfdcPhysDb logs in through SfdcAdapter.
		/// </summary>
		public override PhysDB getPhysDB()
		{
			if (m_physDB == null)
				m_physDB = new SfdcPhysDb(this);
			return m_physDB;
		}

		public override TableFactory getTableFactory()
		{
			if (m_tableFac == null)
				m_tableFac = new SfdcTableFactory();
			return m_tableFac;
		}

		public override DDDatabase getDatabaseDef()
		{
			return myDataDic;
		}

		/// <summary>
		/// The connected app's consumer key is needed for either kind of login.
		/// </summary>
		public override bool readyToConnect()
		{
			return !String.IsNullOrEmpty(ConsumerKey);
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
