/*
 * Top-level application configuration: it owns the connector library, licence file name, GM, UI,
 * table and email settings and persists them as one XML document through ConfigManager. The static
 * m_handle and m_configFilePath form a shared cache. getIPConfigData loads a file only when there
 * is no handle or a different path is given, and persistIPConfigData writes m_handle back to the
 * path that getConfigFilePath resolves. getConfigFilePath finds that path through a pointer text
 * file; if the config file is absent, it copies one from an older version's folder or writes
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Text;

using log4net;

using com.peltatec.utils;
using com.peltatec.utils.config;

using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.license;
using com.peltatec.inaport.ui;

namespace com.peltatec.inaport.config
{
	public class IPConfigData : ConfigBase
	{

		static private ILog dlog = LogManager.GetLogger("debug."+typeof(IPConfigData).FullName);
		static private string NL = Environment.NewLine;

		static private IPConfigData m_handle = null;
		static private string m_configFilePath = "";

		//PERSIST
		private ConnectorLibrary    conLib;
		private string              ipLicFilename = "";
		private GMConfig            gmConfig;
		private UIData              uiData;
		private Tables              tables;
		private EmailConfig         m_emailConfig;
		
		
		public IPConfigData() : base()
		{
			conLib   = new ConnectorLibrary();
			gmConfig = new GMConfig();
			uiData   = new UIData();
			tables   = new Tables();
			// Each construction replaces the shared handle, including the default object built in
			// getConfigFilePath, so persistIPConfigData saves whichever instance was built or
			// loaded last.
			m_handle = this;
		}

		/// <summary>
		/// Load the  object from the default files path
		/// </summary>
		/// <returns>IPConfigData object</returns>
		public static IPConfigData getIPConfigData() 
		{
			return getIPConfigData(	getConfigFilePath() );
		}
		

		/// <summary>
		/// Load the configuration object from a file path
		/// </summary>
		/// <param name="confFilePath">Full path to configuration object's persisted file</param>
		/// <returns>IPConfigData object</returns>
		public static IPConfigData getIPConfigData(String confFilePath) 
		{
			// On any failure, including the MVExceptions thrown inside, the cached path is cleared
			// to null and CONF_FILENOTFOUND is raised. m_handle keeps its previous value, and
			// since no non-empty path equals null, the next call with a path reloads.
			try {

				if (m_handle == null) {
					if (!String.IsNullOrEmpty(confFilePath)) {

						if (dlog.IsDebugEnabled) {
							dlog.Debug("getIPConfigData: about to load  " + confFilePath);
						}
						m_handle = (IPConfigData) ConfigManager.load( confFilePath, typeof(IPConfigData) );
						if (dlog.IsDebugEnabled) {
							dlog.Debug("getIPConfigData: back from load  " + confFilePath);
						}
						m_configFilePath = confFilePath;

					} else {
						throw new MVException(MVErrors.CONF_FILENOTFOUND);
					}
				}
				else {

					if (!String.IsNullOrEmpty(confFilePath)) {
						// A repeat call with the same path returns the cached object without
						// reading the file again; a new path reloads and then rechecks the
						// licence.
						if (!confFilePath.Equals(m_configFilePath)) {
							if (dlog.IsDebugEnabled) {
								dlog.Debug("getIPConfigData: different file - about to load  " + confFilePath);
							}
							m_handle = (IPConfigData) ConfigManager.load( confFilePath, typeof(IPConfigData) );
							if (dlog.IsDebugEnabled) {
								dlog.Debug("getIPConfigData: different file - back from load  " + confFilePath);
							}
							m_configFilePath = confFilePath;
							try {
								IPLicenseMgr.getLicenseMgr(null);
							}
							catch (MVException) {
								// only where a window can be shown: an unattended run goes on
								// and stops at its own licence check
								if (Environment.UserInteractive) {
									LicenseManager licDialog = new LicenseManager();
									licDialog.ShowDialog();
								}
							}
						}
					} else {
						throw new MVException(MVErrors.CONF_FILENOTFOUND);
					}
				}
					
			} catch (Exception e) {
				m_configFilePath = null;
				String s = "IPConfigData.load: " + Logging.BuildExceptionMsg(e);
				dlog.Fatal(s);					
				throw new MVException(MVErrors.CONF_FILENOTFOUND);
			}
		
			return m_handle;
		}

		

		/// <summary>
		/// Calls save to configuration object (this) to it's configuration file.
		/// </summary>
		public void persistIPConfigData() 
		{
			
			if (dlog.IsDebugEnabled) { dlog.Debug("persistIPConfigData: Global variable values:"); }
			if (dlog.IsDebugEnabled) { 
				System.Collections.IDictionaryEnumerator gloVarsEnumerator = tables.getGloVars().GetEnumerator();
				while(gloVarsEnumerator.MoveNext()) {
					GlobalVar gloVar = (GlobalVar)gloVarsEnumerator.Value;						
					dlog.Debug("    varName:  " + gloVar.getKey() + "  =  " + gloVar.getValAsStr() );
				}
			}
			
			// Saves the shared m_handle, not necessarily this instance, and resolving the path may
			// itself create the pointer or config files.
			ConfigManager.save(m_handle, "IPConfigData", getConfigFilePath() );
		}

		/// <summary>
		/// Gets the path to the configuration file
		/// </summary>
		/// <returns>Path to the configuration file </returns>
		public static String getConfigFilePath() {
			
			String configFilePath = "";
			String appDataPath = Application.CommonAppDataPath;
			
			String filePathFile = Application.LocalUserAppDataPath + @"\IPConfigDataFilePath.txt" ;

			// A pointer file beside the executable takes priority over the per-user one; either
			// one holds the full path of the XML config, read as UTF-8.
			String appStartupPath = Application.StartupPath + @"\IPConfigDataFilePath.txt" ;
			if ( File.Exists(appStartupPath) ) {
				configFilePath = File.ReadAllText(appStartupPath, System.Text.Encoding.UTF8);
			} else {
				// On first run, the per-user pointer is created and points at IPConfigData.xml in
				// the common application data folder.
				if (!File.Exists(filePathFile)) {

					configFilePath = appDataPath + @"\IPConfigData.xml";

					File.WriteAllText(filePathFile,configFilePath, System.Text.Encoding.UTF8);

				}
				
				configFilePath = File.ReadAllText(filePathFile, System.Text.Encoding.UTF8);
			}
						

			// A missing config is first looked for in the folders of older versions, newest first;
			// a fresh default file is written only when none of them exists.
			if (!File.Exists(configFilePath)) {
				
				const string CUR_DOT_NET_VER = "9.2";
				var previousVersions = new List<string>() { "9.1", "9.0", "8.1", "8.0", "7.3", "7.2","7.1","7.0" };

				var copied = false;
				foreach(var version in previousVersions)
				{
					if ( CopyPrevVerConfigFile(configFilePath, CUR_DOT_NET_VER, version) )
					{
						copied = true;
						break;
					}
				}

				if (!copied)
				{
					IPConfigData handle = new IPConfigData();

					LoadDefaults(handle);
					ConfigManager.save(handle,configFilePath);
				}
			}			
			return configFilePath;
		}

		private static bool CopyPrevVerConfigFile(string curVerPath, string curVer, string prevVer)
		{
			// String.Replace swaps every occurrence of the current version text, so a path ending
			// …\9.2\IPConfigData.xml is checked as …\9.1\IPConfigData.xml. A path without that
			// text maps to itself, which is already known to be absent, so nothing is copied.
			var prevVerPath = curVerPath.Replace(curVer, prevVer);
			var copied = File.Exists(prevVerPath);

			if (copied)
			{
				if (dlog.IsDebugEnabled)
                {
					dlog.DebugFormat(
						NL + "--------------------------------------------------------------" + NL +
						"    CopyPrevVerConfigFile:  copied previous config " + NL +
						"      from: {0}  " + NL +
						"      to  : {1}" + NL +
						"--------------------------------------------------------------",
											prevVerPath, curVerPath);
                }


				// File.Copy does not overwrite; getConfigFilePath found the target missing just
				// before calling this.
				File.Copy(prevVerPath, curVerPath);
			}
			return copied;			
		}
		

		/// <summary>
		/// Fills the name prefix and suffix tables with one NameTableEntry per entry of the default
		/// arrays, replacing any vectors the tables held.
		/// </summary>
		public static void LoadDefaults(IPConfigData handle) 
		{

			ConfigVector vec = new ConfigVector();
			NameTableEntry nte;
			for (int i=0; i<NameTableEntry.DefaultPrefixes.Length; ++i) {
				nte = new NameTableEntry(NameTableEntry.DefaultPrefixes[i]);
				vec.Add(nte);
			}
			handle.getTables().NamePref = vec;

			vec = new ConfigVector();
			for (int i=0; i<NameTableEntry.DefaultSuffixes.Length; ++i) {
				nte = new NameTableEntry(NameTableEntry.DefaultSuffixes[i]);
				vec.Add(nte);
			}
			handle.getTables().NameSuff = vec;
		}


		public static void setConfigFilePath(String path) {
			
			if (dlog.IsDebugEnabled) { dlog.Debug("setConfigFilePath: path set to: " + path ); }

			// the pointer getConfigFilePath reads: the one beside the exe, when there is one
			String appStartupPath = Application.StartupPath + @"\IPConfigDataFilePath.txt" ;
			File.WriteAllText(File.Exists(appStartupPath) ? appStartupPath : Application.LocalUserAppDataPath + @"\IPConfigDataFilePath.txt", path, System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// Writes the email element from the field itself, so it holds whatever load or
		/// getEmailConfig last left there.
		/// </summary>
		public override XmlElement save(XmlDocument doc, string objName) 
		{

			XmlElement base_node = base.save(doc, objName);

			addNode(doc, base_node, "ConnectorLibrary", conLib);
			
			addNode(doc, base_node, "ipLicFilename", ipLicFilename);

			addNode(doc, base_node, "GMConfigData", gmConfig);
			addNode(doc, base_node, "UIData", uiData);
			addNode(doc, base_node, "Tables", tables);
			addNode(doc, base_node, "Email", m_emailConfig);
			
			return base_node;
		}

		public override object load(XmlNode root) {
			return load(this, root);
		}

		/// <summary>
		/// Each child element replaces one sub-object; "GMConfig" and "GMConfigData" both fill
		/// gmConfig, while save writes only the latter. Sub-objects missing from the XML keep the
		/// ones the constructor made, and the email settings stay null until getEmailConfig creates
		/// them.
		/// </summary>
		public object load(IPConfigData loadObj, XmlNode root) 
		{
			base.load(loadObj, root);
			XmlNodeList childNodes = root.ChildNodes;
			XmlNode node;
			for(int i=0; i<childNodes.Count; ++i) {
				node = childNodes.Item(i);

				String nodeName = node.Name;
				if (nodeName.Equals("ConnectorLibrary")) {
					loadObj.conLib = (ConnectorLibrary)getNodeObj(node);
				}
				if (nodeName.Equals("ipLicFilename") ) {
					loadObj.ipLicFilename = (String)getNodeStr(node);
				}
				if (nodeName.Equals("GMConfig") || nodeName.Equals("GMConfigData")) {
					loadObj.gmConfig = (GMConfig)getNodeObj(node);
				}
				if (nodeName.Equals("UIData")) {
					loadObj.uiData = (UIData)getNodeObj(node);
				}
				if (nodeName.Equals("Tables")) {
					loadObj.tables = (Tables)getNodeObj(node);
				}
				if (nodeName.Equals("Email")) {
					loadObj.m_emailConfig = (EmailConfig)getNodeObj(node);
				}
			}
			return loadObj;
		}




		public ConnectorLibrary getConnectorLibrary() {
			return conLib;
		}
        public void setConnectorLibrary(ConnectorLibrary newLib) {
            this.conLib = newLib;
        }

		public string getIPLicFilename() {
			return ipLicFilename;
		}

		public void setIPLicFilename( string val) {
			ipLicFilename = val;
		}

		public GMConfig getGMConfig() {
			return gmConfig;
		}

		public UIData getUIData() {
			return uiData;
		}

		public Tables getTables() {
			return tables;
		}

        /// <summary>
        /// Creates an empty EmailConfig on first use, so callers never get null; the next persist
        /// saves it.
        /// </summary>
        public EmailConfig getEmailConfig() {
			if ( m_emailConfig == null ) {
				m_emailConfig = new EmailConfig();
			} 
			return m_emailConfig;
		}

	}
}
