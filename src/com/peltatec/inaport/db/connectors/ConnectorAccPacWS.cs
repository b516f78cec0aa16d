using com.peltatec.inaport.db.accpac;
using com.peltatec.inaport.db.accpacWS;

namespace com.peltatec.inaport.db.connectors
{
  /// <summary>
  /// Connector to a CRM reached through web services. It reuses the SQL connector base but swaps in
  /// its own data dictionary, table factory and physical database.
  /// </summary>
  public class ConnectorAccPacWS : ConnectorAccPacSQL
  {
	// ==================================================================
	//  Class Constructor
	// ==================================================================
    private ConnectorParam[] initParams = {
			new ConnectorParam (ConnectorParam.TYPE_STR, "sessionId", "Session ID", 
				"Session ID if still logged in"),
			new ConnectorParam(ConnectorParam.TYPE_STR, "urlLoggedIn", "URL of logged in session",
				"URL of logged in session"),
			new ConnectorParam (ConnectorParam.TYPE_BOOL, "useProxy", "Use proxy Server",
				"If true, use a proxy server"),
			new ConnectorParam (ConnectorParam.TYPE_BOOL, "useDefCredentials", "Use default credentials", "If true, use default credentials when connecting to proxy server"),
			new ConnectorParam (ConnectorParam.TYPE_STR, "proxyURL", "Proxy server URL",
				"Proxy server URL"),
			new ConnectorParam (ConnectorParam.TYPE_INT, "proxyPort", "Proxy server port",
				"Proxy server port"),
			new ConnectorParam (ConnectorParam.TYPE_STR, "proxyLogin", "proxy server login",
				"Proxy server login"),
			new ConnectorParam (ConnectorParam.TYPE_CRYPTSTR, "proxyPwd", "Proxy server password",
				"Proxy server password"),
		};
	
	public ConnectorAccPacWS()
	{
		setKey ("SageCRM_WS");

		// The proxy and session parameters are registered here so that the setters called below
		// find their entries. Each setter casts the looked-up entry and calls setValue without a
		// null check.
		for (int i=0; i<initParams.Length; i++)
		{
			m_conParams.put (initParams[i]);
		}

		// The data dictionary and table factory are built once and the same instances are returned
		// on every call. getTableFactory never creates a new one.
		m_DataDic = new AccPacDDDatabase(true);
		m_tableFactory = new AccpacWSTableFactory();

		// These defaults match the ones the getters write in when a stored connector has no entry:
		// no proxy, default credentials, empty URL, port 80, empty login and password.
		setUseProxy (false);
		setUseDefaultCredentials (true);
		setProxyURL ("");
		setProxyPort (80);
		setProxyLogin ("");
		setProxyPwd ("");

	}	// end constructor	

	// ******************* Abstract methods ****************
	public override PhysDB getPhysDB()
	{
		// The physical database is created on first use and then cached, so every caller shares
		// one instance.
		if (m_physDB == null) {
			m_physDB = new AccPacPhysDB_WS (this);
		}
		return m_physDB;
  }	// end getPhysDB()

  public override TableFactory getTableFactory() 
  {
    	return m_tableFactory;
  }	// end getTableFactory()

  public override datadict.DDDatabase getDatabaseDef()
  {
  	return m_DataDic;
  }	// end getDatabaseDef()

  public override bool supportsTransactions()
  {
    	return false;
  }	// end supportsTransactions()

  public override int getID() {
    	return 1240;
  }	// end getID()

  public override int getDSType() {
    return DSO_SERVER;
  }	// end getDSType()

  public override string getTypeDesc() 
  {
    	return "Sage CRM 5.8 via Web Services";
  }	// end getTypeDesc

  public override string getTypeNotes()
  {
    return "Sage CRM 5.8 WS";
  }	// end getTypeNotes()

  public override bool includeSystemTables()
  {
    	return false;
  }	// end includeSystemTables()

	// ********** specific methods *****************
	public override string getLicenseStr()
	{
		// The licence string is the service URL, taken from the base server name.
		return getURL();
	}	// end getLicenseStr()

	public string getURL()
	{
		return getBaseServerName();
	}	// end getURL()

	public void setURL(string val)
	{
		setBaseServerName (val);
	}	// end setURL()

	public string getURL_LoggedIn()
	{
		return ((ConnectorParam)m_conParams.get ("urlLoggedIn")).getValue();
	}	// end getURL_LoggedIn()

	public void setURL_LoggedIn(string val)
	{
		((ConnectorParam)m_conParams.get ("urlLoggedIn")).setValue (val);
	}	// end setURL_LoggedIn()

	public string getSessionId()
	{
		return ((ConnectorParam)m_conParams.get ("sessionId")).getValue();
	}	// end getSessionId()

	public void setSessionId(string val)
	{
		((ConnectorParam)m_conParams.get ("sessionId")).setValue (val);
	}	// end setSessionId()

	public bool getUseProxy()
	{
		// Connectors saved before this parameter existed can lack it. In that case it is added
		// with the constructor's default, so later calls find it.
		ConnectorParam param = (ConnectorParam)m_conParams.get("useProxy");

		// for backward compatability reasons, if parameter is not there,
		// we must create it
		if (param == null)
		{
			param = new ConnectorParam (ConnectorParam.TYPE_BOOL, "useProxy", "Use proxy Server",
				"If true, use a proxy server");
			param.setValue(false);
			m_conParams.put (param.getKey(), param);
		}
		
		return param.getBoolValue();
	}	// end getUseProxy()

	/// <summary>
	/// The setters have no fallback. If the entry is missing the cast result is null and setValue
	/// throws, so a getter must run first on an older connector.
	/// </summary>
	public void setUseProxy(bool val)
	{
		((ConnectorParam)m_conParams.get("useProxy")).setValue (val);
	}	// end setUseProxy()

	public bool getUseDefaultCredentials()
	{
		// Here the fallback default is true, unlike the other boolean parameter.
		ConnectorParam param = (ConnectorParam)m_conParams.get("useDefCredentials");

		// for backward compatability reasons, if parameter is not there,
		// we must create it
		if (param == null)
		{
			param = new ConnectorParam (ConnectorParam.TYPE_BOOL, "useDefCredentials", "Use default credentials", "If true, use default credentials when connecting to proxy server");
			param.setValue(true);
			m_conParams.put (param.getKey(), param);
		}	
		
		return param.getBoolValue();
	}	// end getUseDefaultCredentials()

	public void setUseDefaultCredentials (bool val)
	{
		((ConnectorParam)m_conParams.get("useDefCredentials")).setValue(val);
	}	// end setUseDefaultCredentials

	public string getProxyURL()
	{
		ConnectorParam param = (ConnectorParam)m_conParams.get("proxyURL");

		// for backward compatability reasons, if parameter is not there,
		// we must create it
		if (param == null)
		{
			param = new ConnectorParam (ConnectorParam.TYPE_STR, "proxyURL", "Proxy server URL",
				"Proxy server URL");
			param.setValue("");
			m_conParams.put (param.getKey(), param);
		}
		return param.getValue();
	}	// end getProxyURL()

	public void setProxyURL (string val)
	{
		((ConnectorParam)m_conParams.get("proxyURL")).setValue (val);
	}	// end setProxyURL()

	public int getProxyPort()
	{
		// The fallback is 80. The value is read back through getIntValue.
		ConnectorParam param = (ConnectorParam)m_conParams.get("proxyPort");

		// for backward compatability reasons, if parameter is not there,
		// we must create it
		if (param == null)
		{
			param = new ConnectorParam(ConnectorParam.TYPE_INT, "proxyPort", "Proxy server port",
				"Proxy server port");
			param.setValue (80);
			m_conParams.put (param.getKey(), param);
		}
		return param.getIntValue();
	}	// end getProxyPort()

	public void setProxyPort (int val)
	{
		((ConnectorParam)m_conParams.get("proxyPort")).setValue (val);
	}	// end setProxyPort()

	public string getProxyLogin()
	{
		ConnectorParam param = (ConnectorParam)m_conParams.get("proxyLogin");

		// for backward compatability reasons, if parameter is not there,
		// we must create it
		if (param == null)
		{
			param = new ConnectorParam(ConnectorParam.TYPE_STR, "proxyLogin", "proxy server login",
				"Proxy server login");
			param.setValue("");
			m_conParams.put (param.getKey(), param);
		}
		return param.getValue();
	}	// end getProxyLogin()

	public void setProxyLogin(string val)
	{
		((ConnectorParam)m_conParams.get("proxyLogin")).setValue (val);
	}	// end setProxyLogin()

	public string getProxyPwd()
	{
		ConnectorParam param = (ConnectorParam)m_conParams.get("proxyPwd");

		// for backward compatability reasons, if parameter is not there,
		// we must create it
		if (param == null)
		{
			param = new ConnectorParam(ConnectorParam.TYPE_CRYPTSTR, "proxyPwd", "Proxy server password",
				"Proxy server password");
			param.setValue ("");
			m_conParams.put (param.getKey(), param);
		}
		return param.getValue();
	}	// end getProxyPwd()

	public void setProxyPwd (string val)
	{
		((ConnectorParam)m_conParams.get("proxyPwd")).setValue (val);
	}	// end setProxyPwd()

	// =================== overrides =================
	public override bool readyToConnect ()
	{
		// This always reports ready, with no check that a URL or session is set.
		return true;
	}	// end readyToConnect()

    // ******************* data items ********************
	private global::com.peltatec.inaport.db.datadict.DDDatabase m_DataDic;
	private TableFactory m_tableFactory;
  }
}
