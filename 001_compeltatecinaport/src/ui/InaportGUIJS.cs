using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace com.peltatec.inaport.ui
{
	/// <summary>
	/// The main window, opened by Main when no profile is given. One instance serves the whole
	/// program (getHandle); the other forms take their icon from it and use its file dialogs.
	/// </summary>
	public class InaportGUIJS : System.Windows.Forms.Form
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(InaportGUIJS).FullName);

		private static InaportGUIJS m_handle;

		private MenuStrip menuMain;
		private ToolStripMenuItem mnuFile;
		private ToolStripMenuItem mnuFileExit;
		private StatusStrip statusMain;
		private ToolStripStatusLabel lblStatus;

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
			mnuFileExit = new ToolStripMenuItem("E&xit", null, new EventHandler(mnuFileExit_Click));
			mnuFile.DropDownItems.Add(mnuFileExit);
			menuMain.Items.Add(mnuFile);

			statusMain = new StatusStrip();
			lblStatus = new ToolStripStatusLabel("Ready");
			statusMain.Items.Add(lblStatus);

			Controls.Add(statusMain);
			Controls.Add(menuMain);
			MainMenuStrip = menuMain;
			Text = "Inaport";
			ClientSize = new Size(640, 400);
			StartPosition = FormStartPosition.CenterScreen;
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

		private void mnuFileExit_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
