using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using log4net;

using com.peltatec.inaport.config;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.profile;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.ui
{
	/// <summary>
	/// The main window, opened by Main when no profile is given: new, open, save, edit and run a
	/// profile, edit its connectors, choose the licence and configuration files. One instance
	/// serves the whole program (getHandle); the other forms take their icon from it and use its
	/// file dialogs. Errors in the menu actions reach the thread exception handler Main installs,
	/// which shows them.
	/// </summary>
	public class InaportGUIJS : System.Windows.Forms.Form
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(InaportGUIJS).FullName);

		private static InaportGUIJS m_handle;

		private const string PROFILE_FILTER = "Profile files (*.ipp)|*.ipp|All files (*.*)|*.*";

		private MenuStrip menuMain;
		private ToolStripMenuItem mnuFile;
		private ToolStripMenuItem mnuProfile;
		private ToolStripMenuItem mnuConnectors;
		private ToolStripMenuItem mnuHelp;
		private StatusStrip statusMain;
		private ToolStripStatusLabel lblStatus;

		// The profile being worked on, and its file (null until it is saved or opened).
		private IPProfileData m_profile;
		private string m_fileName;

		public static InaportGUIJS getHandle()
		{
			if (m_handle == null)
				m_handle = new InaportGUIJS();
			return m_handle;
		}

		private InaportGUIJS()
		{
			menuMain = new MenuStrip();
			mnuFile = new ToolStripMenuItem("&File");
			mnuFile.DropDownItems.Add("&New", null, new EventHandler(mnuFileNew_Click));
			mnuFile.DropDownItems.Add("&Open...", null, new EventHandler(mnuFileOpen_Click));
			mnuFile.DropDownItems.Add("&Save", null, new EventHandler(mnuFileSave_Click));
			mnuFile.DropDownItems.Add("Save &As...", null, new EventHandler(mnuFileSaveAs_Click));
			mnuFile.DropDownItems.Add(new ToolStripSeparator());
			mnuFile.DropDownItems.Add("E&xit", null, new EventHandler(mnuFileExit_Click));
			mnuProfile = new ToolStripMenuItem("&Profile");
			mnuProfile.DropDownItems.Add("&Edit...", null, new EventHandler(mnuProfileEdit_Click));
			mnuProfile.DropDownItems.Add("&Run...", null, new EventHandler(mnuProfileRun_Click));
			mnuConnectors = new ToolStripMenuItem("&Connectors");
			mnuHelp = new ToolStripMenuItem("&Tools");
			mnuHelp.DropDownItems.Add("&License Manager...", null, new EventHandler(mnuHelpLicense_Click));
			mnuHelp.DropDownItems.Add("&Configuration file...", null, new EventHandler(mnuHelpConfigFile_Click));
			menuMain.Items.AddRange(new ToolStripItem[] { mnuFile, mnuProfile, mnuConnectors, mnuHelp });

			statusMain = new StatusStrip();
			lblStatus = new ToolStripStatusLabel();
			statusMain.Items.Add(lblStatus);

			Controls.Add(statusMain);
			Controls.Add(menuMain);
			MainMenuStrip = menuMain;
			ClientSize = new Size(640, 400);
			StartPosition = FormStartPosition.CenterScreen;
			FormClosed += new FormClosedEventHandler(InaportGUIJS_FormClosed);

			setProfile(new IPProfileData(), null, "New profile");
		}

		public Icon getIcon()
		{
			return Icon;
		}

		/// <summary>
		/// Forms name their help topic in their Tag ("CSH:topic"). There is no help file, so the
		/// topic is only logged.
		/// </summary>
		public void showHelpTopic(string tag)
		{
			if (dlog.IsDebugEnabled)
				dlog.Debug("showHelpTopic: " + tag);
		}

		/// <summary>
		/// Asks for a file to write; null when the user cancels.
		/// </summary>
		public static string saveFile(string title, string initDir, string defExt, string filter, string defaultName)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = title;
			dlg.InitialDirectory = initDir;
			dlg.DefaultExt = defExt;
			dlg.Filter = filter;
			dlg.FileName = defaultName;
			if (dlg.ShowDialog() != DialogResult.OK)
				return null;
			return dlg.FileName;
		}

		/// <summary>
		/// Asks for an existing file; null when the user cancels.
		/// </summary>
		public static string openFile(string title, string initDir, string defExt, string filter)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = title;
			dlg.InitialDirectory = initDir;
			dlg.DefaultExt = defExt;
			dlg.Filter = filter;
			if (dlg.ShowDialog() != DialogResult.OK)
				return null;
			return dlg.FileName;
		}

		/// <summary>
		/// Asks for a folder; null when the user cancels.
		/// </summary>
		public static string openDirectory(string startDir, string description)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.SelectedPath = startDir;
			dlg.Description = description;
			if (dlg.ShowDialog() != DialogResult.OK)
				return null;
			return dlg.SelectedPath;
		}

		/// <summary>
		/// Asks for a licence file; null when the user cancels.
		/// </summary>
		public static string BrowseForLicFile()
		{
			return openFile("License file", null, "xml", "License files (*.xml)|*.xml|All files (*.*)|*.*");
		}

		/// <summary>
		/// Makes profile the one being worked on, shows its file in the title and lists its
		/// connectors.
		/// </summary>
		private void setProfile(IPProfileData profile, string fileName, string status)
		{
			m_profile = profile;
			m_fileName = fileName;
			Text = "Inaport - " + (fileName == null ? "(new profile)" : fileName);
			lblStatus.Text = status;
			loadConnectorMenu();
		}

		/// <summary>
		/// One item for each of the profile's connectors that the connector library holds.
		/// </summary>
		private void loadConnectorMenu()
		{
			mnuConnectors.DropDownItems.Clear();
			addConnectorItem("Source: ", m_profile.getSrcConnectorName());
			addConnectorItem("Target: ", m_profile.getTargConnectorName());
			mnuConnectors.Enabled = mnuConnectors.DropDownItems.Count > 0;
		}

		private void addConnectorItem(string role, string name)
		{
			if (String.IsNullOrEmpty(name)
				|| IPConfigData.getIPConfigData().getConnectorLibrary().getConnectorByName(name) == null)
				return;
			ToolStripItem item = mnuConnectors.DropDownItems.Add(role + name + "...", null,
				new EventHandler(mnuConnector_Click));
			item.Tag = name;
		}

		/// <summary>
		/// The editor form for the connector's type (the types each editor's setConnectorBase
		/// takes), or null when there is none. Subclasses come before their bases: the Sage CRM
		/// connectors derive from ConnectorMSSQL.
		/// </summary>
		private static ConnectorEditorBase newConnectorEditor(ConnectorBase con)
		{
			if (con is ConnectorAccPac57Oracle)
				return new ConnectorEditorACCPACOracle();
			if (con is ConnectorAccPacSQL)
				return new ConnectorEditorACCPAC();
			if (con is ConnectorMSSQL)
				return new ConnectorEditorMSSQL();
			if (con is ConnectorOracle)
				return new ConnectorEditorOracle();
			return null;
		}

		private void mnuFileNew_Click(object sender, EventArgs e)
		{
			setProfile(new IPProfileData(), null, "New profile");
		}

		private void mnuFileOpen_Click(object sender, EventArgs e)
		{
			UIData uiData = IPConfigData.getIPConfigData().getUIData();
			string fileName = openFile("Open profile", uiData.getLastIPIDir(), "ipp", PROFILE_FILTER);
			if (fileName == null)
				return;
			uiData.setLastIPIDir(Path.GetDirectoryName(fileName));

			// An org-chart profile is run from the command line only.
			IPProfileData profile = ConfigManager.load(fileName, typeof(IPProfileData)) as IPProfileData;
			if (profile == null)
			{
				lblStatus.Text = fileName + " is not a transfer profile";
				return;
			}
			setProfile(profile, fileName, "Profile opened");
		}

		private void mnuFileSave_Click(object sender, EventArgs e)
		{
			if (m_fileName == null)
				saveAs();
			else
			{
				ConfigManager.save(m_profile, m_fileName);
				lblStatus.Text = "Profile saved";
			}
		}

		private void mnuFileSaveAs_Click(object sender, EventArgs e)
		{
			saveAs();
		}

		/// <summary>
		/// Asks for a file name and saves the profile there; false when the user cancels.
		/// </summary>
		private bool saveAs()
		{
			UIData uiData = IPConfigData.getIPConfigData().getUIData();
			string fileName = saveFile("Save profile as", uiData.getLastIPIDir(), "ipp", PROFILE_FILTER,
				m_fileName == null ? "" : Path.GetFileName(m_fileName));
			if (fileName == null)
				return false;
			uiData.setLastIPIDir(Path.GetDirectoryName(fileName));
			ConfigManager.save(m_profile, fileName);
			setProfile(m_profile, fileName, "Profile saved");
			return true;
		}

		private void mnuProfileEdit_Click(object sender, EventArgs e)
		{
			ProfileEditor editor = new ProfileEditor(m_profile);
			editor.ShowDialog(this);
			loadConnectorMenu();
		}

		/// <summary>
		/// The run names the profile by its file (log file names, run log), so a new profile is
		/// saved first.
		/// </summary>
		private void mnuProfileRun_Click(object sender, EventArgs e)
		{
			if (m_fileName == null && !saveAs())
				return;
			RunDialog runDialog = new RunDialog(new IPRun_Profile(), m_profile, m_fileName);
			runDialog.ShowDialog(this);
		}

		/// <summary>
		/// The configuration is saved when the editor closes with OK. Every editor gets a copy
		/// (the Sage CRM and Oracle editors write into the connector they are given before OK),
		/// whose settings are taken back into the library's connector only on OK.
		/// </summary>
		private void mnuConnector_Click(object sender, EventArgs e)
		{
			string name = (string)((ToolStripItem)sender).Tag;
			ConnectorBase con = IPConfigData.getIPConfigData().getConnectorLibrary().getConnectorByName(name);
			ConnectorEditorBase editor = newConnectorEditor(con);
			if (editor == null)
			{
				lblStatus.Text = "No editor for the connector type " + con.getTypeDesc();
				return;
			}
			editor.setConnectorBase((ConnectorBase)con.deepCopy());
			if (editor.ShowDialog(this) == DialogResult.OK)
			{
				// the edited copy's settings are loaded into the library's connector
				// (resetSaved first: save encrypts the password with that time stamp, as ConfigManager.save does)
				ConfigBase.resetSaved();
				con.load(editor.getConnectorBase().save(new XmlDocument(), "connector"));
				IPConfigData.getIPConfigData().persistIPConfigData();
				lblStatus.Text = "Connector " + name + " saved";
			}
		}

		private void mnuHelpLicense_Click(object sender, EventArgs e)
		{
			new LicenseManager().ShowDialog(this);
		}

		/// <summary>
		/// On OK the configuration is loaded from the chosen file.
		/// </summary>
		private void mnuHelpConfigFile_Click(object sender, EventArgs e)
		{
			if (new ConfigFileLocator().ShowDialog(this) == DialogResult.OK)
			{
				IPConfigData.getIPConfigData();
				lblStatus.Text = "Configuration: " + IPConfigData.getConfigFilePath();
				loadConnectorMenu();
			}
		}

		/// <summary>
		/// The configuration keeps the folders last used (UIData) and the global variables.
		/// </summary>
		private void InaportGUIJS_FormClosed(object sender, FormClosedEventArgs e)
		{
			IPConfigData.getIPConfigData().persistIPConfigData();
		}

		private void mnuFileExit_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
