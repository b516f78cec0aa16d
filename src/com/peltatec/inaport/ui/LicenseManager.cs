/*
 * A fixed-size dialog that shows the stored licence file and lets Browse replace it. OK hands the
 * path to IPLicenseMgr to load and check. An MVException from either step is shown in the info
 * label, and the dialog stays open for another try. Only success writes the path into UIData and
 * persists the configuration.
 */
using System;
using System.IO;
using System.Windows.Forms;

using com.peltatec.inaport.config;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.license;
using com.peltatec.utils;

namespace com.peltatec.inaport.ui
{
	/// <summary>
	/// Lets the user choose the licence file. The file is only kept (UIData licFile) once
	/// IPLicenseMgr has loaded and checked it.
	/// </summary>
	public class LicenseManager : System.Windows.Forms.Form
	{
		private Label lblFile;
		private TextBox txtFile;
		private Button butBrowse;
		private Label lblInfo;
		private Button butOK;
		private Button butCancel;

		public LicenseManager()
		{
			lblFile = new Label();
			lblFile.Text = "License file:";
			lblFile.SetBounds(12, 15, 90, 20);

			txtFile = new TextBox();
			txtFile.SetBounds(105, 12, 360, 20);
			// Pre-filled with the stored file, so pressing OK unchanged checks the current licence
			// again.
			txtFile.Text = IPConfigData.getIPConfigData().getUIData().getLicFile();

			butBrowse = new Button();
			butBrowse.Text = "Browse...";
			butBrowse.SetBounds(475, 10, 80, 24);
			butBrowse.Click += new EventHandler(butBrowse_Click);

			lblInfo = new Label();
			// Empty until a failed OK writes the error text here; the 60-pixel height leaves room
			// for several lines.
			lblInfo.SetBounds(12, 45, 540, 60);

			butOK = new Button();
			butOK.Text = "OK";
			butOK.SetBounds(390, 115, 80, 24);
			butOK.Click += new EventHandler(butOK_Click);

			butCancel = new Button();
			butCancel.Text = "Cancel";
			butCancel.SetBounds(475, 115, 80, 24);
			butCancel.DialogResult = DialogResult.Cancel;

			Controls.AddRange(new Control[] { lblFile, txtFile, butBrowse, lblInfo, butOK, butCancel });
			Text = "Inaport License Manager";
			ClientSize = new System.Drawing.Size(570, 150);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			// No AcceptButton is set, so Enter does not submit the file.
			CancelButton = butCancel;
		}

		private void butBrowse_Click(object sender, EventArgs e)
		{
			UIData uiData = IPConfigData.getIPConfigData().getUIData();
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = "Inaport license file";
			dlg.Filter = "License files (*.xml)|*.xml|All files (*.*)|*.*";
			dlg.InitialDirectory = uiData.getLastLicDir();
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				txtFile.Text = dlg.FileName;
				// The folder is remembered even if the dialog is then cancelled.
				uiData.setLastLicDir(Path.GetDirectoryName(dlg.FileName));
			}
		}

		private void butOK_Click(object sender, EventArgs e)
		{
			try
			{
				// The path is saved only after both loading and checking succeed; an MVException
				// from either one skips the save.
				IPLicenseMgr licMgr = IPLicenseMgr.getLicenseMgr(txtFile.Text);
				licMgr.checkLicense();
				IPConfigData.getIPConfigData().getUIData().setLicFile(txtFile.Text);
				IPConfigData.getIPConfigData().persistIPConfigData();
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (MVException mve)
			{
				// Other exception types are not caught here and leave the handler.
				lblInfo.Text = Logging.BuildExceptionMsgForUser(mve);
			}
		}
	}
}
