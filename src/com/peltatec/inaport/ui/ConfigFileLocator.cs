/*
 * Builds a fixed-size dialog in code, with a path box the user can type into or fill through
 * Browse. Cancel needs no handler because its DialogResult closes the form. OK, which Enter also
 * triggers as AcceptButton, checks the path before storing it, so callers test ShowDialog's
 * result.
 */
using System;
using System.IO;
using System.Windows.Forms;

using com.peltatec.inaport.config;

namespace com.peltatec.inaport.ui
{
	/// <summary>
	/// Lets the user pick the configuration file (IPConfigData.xml) when it could not be loaded;
	/// on OK the path is remembered with IPConfigData.setConfigFilePath.
	/// </summary>
	public class ConfigFileLocator : System.Windows.Forms.Form
	{
		private Label lblPath;
		private TextBox txtPath;
		private Button butBrowse;
		private Button butOK;
		private Button butCancel;

		public ConfigFileLocator()
		{
			lblPath = new Label();
			lblPath.Text = "Configuration file:";
			lblPath.SetBounds(12, 15, 120, 20);

			txtPath = new TextBox();
			txtPath.SetBounds(135, 12, 330, 20);

			butBrowse = new Button();
			butBrowse.Text = "Browse...";
			butBrowse.SetBounds(475, 10, 80, 24);
			butBrowse.Click += new EventHandler(butBrowse_Click);

			butOK = new Button();
			butOK.Text = "OK";
			butOK.SetBounds(390, 50, 80, 24);
			butOK.Click += new EventHandler(butOK_Click);

			butCancel = new Button();
			butCancel.Text = "Cancel";
			butCancel.SetBounds(475, 50, 80, 24);
			butCancel.DialogResult = DialogResult.Cancel;

			Controls.AddRange(new Control[] { lblPath, txtPath, butBrowse, butOK, butCancel });
			Text = "Locate the Inaport configuration file";
			ClientSize = new System.Drawing.Size(570, 85);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			AcceptButton = butOK;
			CancelButton = butCancel;
		}

		private void butBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = "Inaport configuration file";
			dlg.Filter = "Configuration files (*.xml)|*.xml|All files (*.*)|*.*";
			// Off, so the user may name a file that does not exist yet; OK only requires its
			// folder to exist.
			dlg.CheckFileExists = false;
			// Reopens the browser at the typed path instead of an empty name.
			if (txtPath.Text.Length > 0)
				dlg.FileName = txtPath.Text;
			if (dlg.ShowDialog(this) == DialogResult.OK)
				txtPath.Text = dlg.FileName;
		}

		private void butOK_Click(object sender, EventArgs e)
		{
			string path = txtPath.Text.Trim();
			// Refuses an empty or blank entry, and any path whose folder is missing; for example,
			// "cfg\IPConfigData.xml" is resolved against the current directory before its folder
			// is tested.
			if (path.Length == 0 || !Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path))))
			{
				MessageBox.Show(this, "Please choose a configuration file in an existing folder.", "Inaport",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// Keeps the dialog open with the entry untouched so the user can correct it.
				return;
			}
			IPConfigData.setConfigFilePath(path);
			// Set only after the path is stored, so a caller seeing OK can rely on the new path.
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
