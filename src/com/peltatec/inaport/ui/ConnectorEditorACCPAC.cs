/*
 * Edits the settings of a SQL Server connector object held in m_con. setConnectorBase stores the
 * connector and calls loadData to copy its values into the controls. saveData copies edited values
 * back through the connector's setters. The list and Establish Connection buttons call saveData
 * first, so the connector queries the server with what is typed, then fill the database and user
 * combos from its results. OK saves and, when the default user id is still -1, sets cancelClose so
 * the Closing handler keeps the dialog open. setConnectorBase must run before the connection and
 * list buttons are used, since they call m_con directly.
 */
namespace com.peltatec.inaport.ui
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using com.peltatec.inaport.db.connectors;
	using com.peltatec.inaport.exceptions;
	using com.peltatec.inaport.config;
	using com.peltatec.utils;

	/// <summary>
	/// Connector editor for Sage CRM (SQL Server).
	/// </summary>
	public class ConnectorEditorACCPAC : com.peltatec.inaport.ui.ConnectorEditorBase
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabPageACCPAC;
		private System.Windows.Forms.TabPage tabPageNotes;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox edConTimeOut;
		private ipcore.ui.controls.InfoText infoText6;
		private System.Windows.Forms.ComboBox cboUserList;
		private System.Windows.Forms.Button btnGetUserList;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button bnSQLTestConnection;
		private System.Windows.Forms.Button btnGetSQLServerList;
		private System.Windows.Forms.ComboBox cboSQLServerList;
		private System.Windows.Forms.TextBox edSQLServerName;
		private ipcore.ui.controls.InfoText infoText1;
		private System.Windows.Forms.TextBox edNotes;
		private ipcore.ui.controls.InfoText infoText2;
		private System.Windows.Forms.TextBox txtCRMDir;
		private System.Windows.Forms.Button butCRMDirBrowse;
		private ipcore.ui.controls.InfoText infoText3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbutWinAuth;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox edSQLUserPwd;
		private System.Windows.Forms.TextBox edSQLUserName;
		private System.Windows.Forms.RadioButton rbutSQLAuth;
		private System.Windows.Forms.CheckBox chkMASSync;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkUserReader;
		private System.Windows.Forms.ImageList imageList24x24;
		private ipcore.ui.controls.InfoText infoText7;
		private System.Windows.Forms.Button butLicFileBrowse;
		private ipcore.ui.controls.IPTextBox txtLicFilePath;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtCmdTimeout;
		
		/// <summary>
		/// Set true by the OK handler when no valid user is chosen, and read by the Closing handler
		/// to veto the close; false lets the form close.
		/// </summary>
		private bool cancelClose;
		/// <summary>
		/// Connector being edited. It is null until setConnectorBase assigns it, and the load, save
		/// and button handlers all read and write it.
		/// </summary>
		protected ConnectorAccPacSQL m_con;
		
		/// <summary>
		/// Builds two tab pages and wires OK and Cancel as the form's AcceptButton and CancelButton
		/// with DialogResult values, so Enter and Escape trigger them too. Both timeout boxes start
		/// at "180" until loadData overwrites them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectorEditorACCPAC));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabPageACCPAC = new System.Windows.Forms.TabPage();
			this.infoText7 = new ipcore.ui.controls.InfoText();
			this.butLicFileBrowse = new System.Windows.Forms.Button();
			this.imageList24x24 = new System.Windows.Forms.ImageList(this.components);
			this.txtLicFilePath = new ipcore.ui.controls.IPTextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.chkUserReader = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtCmdTimeout = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbutSQLAuth = new System.Windows.Forms.RadioButton();
			this.rbutWinAuth = new System.Windows.Forms.RadioButton();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.edSQLUserPwd = new System.Windows.Forms.TextBox();
			this.edSQLUserName = new System.Windows.Forms.TextBox();
			this.chkMASSync = new System.Windows.Forms.CheckBox();
			this.infoText3 = new ipcore.ui.controls.InfoText();
			this.butCRMDirBrowse = new System.Windows.Forms.Button();
			this.txtCRMDir = new System.Windows.Forms.TextBox();
			this.infoText2 = new ipcore.ui.controls.InfoText();
			this.label1 = new System.Windows.Forms.Label();
			this.edConTimeOut = new System.Windows.Forms.TextBox();
			this.infoText6 = new ipcore.ui.controls.InfoText();
			this.cboUserList = new System.Windows.Forms.ComboBox();
			this.btnGetUserList = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.bnSQLTestConnection = new System.Windows.Forms.Button();
			this.btnGetSQLServerList = new System.Windows.Forms.Button();
			this.cboSQLServerList = new System.Windows.Forms.ComboBox();
			this.edSQLServerName = new System.Windows.Forms.TextBox();
			this.infoText1 = new ipcore.ui.controls.InfoText();
			this.tabPageNotes = new System.Windows.Forms.TabPage();
			this.edNotes = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tabMain.SuspendLayout();
			this.tabPageACCPAC.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPageNotes.SuspendLayout();
			this.SuspendLayout();
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(474, 614);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 56;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(386, 614);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 55;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.tabMain.Controls.Add(this.tabPageACCPAC);
			this.tabMain.Controls.Add(this.tabPageNotes);
			this.tabMain.Location = new System.Drawing.Point(0, 0);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(560, 599);
			this.tabMain.TabIndex = 59;
			this.tabPageACCPAC.Controls.Add(this.label3);
			this.tabPageACCPAC.Controls.Add(this.infoText7);
			this.tabPageACCPAC.Controls.Add(this.butLicFileBrowse);
			this.tabPageACCPAC.Controls.Add(this.txtLicFilePath);
			this.tabPageACCPAC.Controls.Add(this.label17);
			this.tabPageACCPAC.Controls.Add(this.chkUserReader);
			this.tabPageACCPAC.Controls.Add(this.label2);
			this.tabPageACCPAC.Controls.Add(this.txtCmdTimeout);
			this.tabPageACCPAC.Controls.Add(this.groupBox1);
			this.tabPageACCPAC.Controls.Add(this.chkMASSync);
			this.tabPageACCPAC.Controls.Add(this.infoText3);
			this.tabPageACCPAC.Controls.Add(this.butCRMDirBrowse);
			this.tabPageACCPAC.Controls.Add(this.txtCRMDir);
			this.tabPageACCPAC.Controls.Add(this.infoText2);
			this.tabPageACCPAC.Controls.Add(this.label1);
			this.tabPageACCPAC.Controls.Add(this.edConTimeOut);
			this.tabPageACCPAC.Controls.Add(this.infoText6);
			this.tabPageACCPAC.Controls.Add(this.cboUserList);
			this.tabPageACCPAC.Controls.Add(this.btnGetUserList);
			this.tabPageACCPAC.Controls.Add(this.label7);
			this.tabPageACCPAC.Controls.Add(this.bnSQLTestConnection);
			this.tabPageACCPAC.Controls.Add(this.btnGetSQLServerList);
			this.tabPageACCPAC.Controls.Add(this.cboSQLServerList);
			this.tabPageACCPAC.Controls.Add(this.edSQLServerName);
			this.tabPageACCPAC.Controls.Add(this.infoText1);
			this.tabPageACCPAC.Location = new System.Drawing.Point(4, 24);
			this.tabPageACCPAC.Name = "tabPageACCPAC";
			this.tabPageACCPAC.Size = new System.Drawing.Size(552, 571);
			this.tabPageACCPAC.TabIndex = 0;
			this.tabPageACCPAC.Text = "CRM Server Details";
			this.infoText7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.infoText7.Lines = new string[] {
        "Leave blank to use default from Tools - License Manager"};
			this.infoText7.Location = new System.Drawing.Point(91, 3);
			this.infoText7.Name = "infoText7";
			this.infoText7.Size = new System.Drawing.Size(381, 15);
			this.infoText7.TabIndex = 90;
			this.butLicFileBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butLicFileBrowse.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.butLicFileBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butLicFileBrowse.ImageKey = "find.png";
			this.butLicFileBrowse.ImageList = this.imageList24x24;
			this.butLicFileBrowse.Location = new System.Drawing.Point(488, 24);
			this.butLicFileBrowse.Name = "butLicFileBrowse";
			this.butLicFileBrowse.Size = new System.Drawing.Size(50, 20);
			this.butLicFileBrowse.TabIndex = 88;
			this.butLicFileBrowse.UseVisualStyleBackColor = true;
			this.butLicFileBrowse.Click += new System.EventHandler(this.butLicFileBrowse_Click);
			this.imageList24x24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList24x24.ImageStream")));
			this.imageList24x24.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList24x24.Images.SetKeyName(0, "check2.png");
			this.imageList24x24.Images.SetKeyName(1, "delete2.png");
			this.imageList24x24.Images.SetKeyName(2, "find.png");
			this.txtLicFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtLicFilePath.Auto_Size = false;
			this.txtLicFilePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtLicFilePath.Location = new System.Drawing.Point(91, 24);
			this.txtLicFilePath.Name = "txtLicFilePath";
			this.txtLicFilePath.Size = new System.Drawing.Size(381, 20);
			this.txtLicFilePath.TabIndex = 87;
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(-73, 24);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(67, 15);
			this.label17.TabIndex = 89;
			this.label17.Text = "License File";
			this.chkUserReader.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkUserReader.Location = new System.Drawing.Point(354, 541);
			this.chkUserReader.Name = "chkUserReader";
			this.chkUserReader.Size = new System.Drawing.Size(159, 18);
			this.chkUserReader.TabIndex = 86;
			this.chkUserReader.Text = "Use DataReader";
			this.chkUserReader.UseVisualStyleBackColor = true;
			this.label2.Location = new System.Drawing.Point(276, 506);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 16);
			this.label2.TabIndex = 85;
			this.label2.Text = "Command Timeout (seconds)";
			this.txtCmdTimeout.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCmdTimeout.Location = new System.Drawing.Point(442, 503);
			this.txtCmdTimeout.Name = "txtCmdTimeout";
			this.txtCmdTimeout.Size = new System.Drawing.Size(72, 16);
			this.txtCmdTimeout.TabIndex = 84;
			this.txtCmdTimeout.Text = "180";
			this.groupBox1.Controls.Add(this.rbutSQLAuth);
			this.groupBox1.Controls.Add(this.rbutWinAuth);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.edSQLUserPwd);
			this.groupBox1.Controls.Add(this.edSQLUserName);
			this.groupBox1.Location = new System.Drawing.Point(10, 103);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(528, 79);
			this.groupBox1.TabIndex = 83;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "SQL Login";
			this.rbutSQLAuth.AutoSize = true;
			this.rbutSQLAuth.Location = new System.Drawing.Point(23, 43);
			this.rbutSQLAuth.Name = "rbutSQLAuth";
			this.rbutSQLAuth.Size = new System.Drawing.Size(163, 19);
			this.rbutSQLAuth.TabIndex = 75;
			this.rbutSQLAuth.TabStop = true;
			this.rbutSQLAuth.Text = "SQL Server Authentication";
			this.rbutSQLAuth.UseVisualStyleBackColor = true;
			this.rbutWinAuth.AutoSize = true;
			this.rbutWinAuth.Location = new System.Drawing.Point(23, 20);
			this.rbutWinAuth.Name = "rbutWinAuth";
			this.rbutWinAuth.Size = new System.Drawing.Size(156, 19);
			this.rbutWinAuth.TabIndex = 74;
			this.rbutWinAuth.TabStop = true;
			this.rbutWinAuth.Text = "Windows Authentication";
			this.rbutWinAuth.UseVisualStyleBackColor = true;
			this.rbutWinAuth.CheckedChanged += new System.EventHandler(this.rbutWinAuth_CheckedChanged);
			this.label10.Location = new System.Drawing.Point(212, 44);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(62, 16);
			this.label10.TabIndex = 73;
			this.label10.Text = "Password";
			this.label9.Location = new System.Drawing.Point(212, 22);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(64, 16);
			this.label9.TabIndex = 72;
			this.label9.Text = "User Name";
			this.edSQLUserPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edSQLUserPwd.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.edSQLUserPwd.Location = new System.Drawing.Point(280, 44);
			this.edSQLUserPwd.Name = "edSQLUserPwd";
			this.edSQLUserPwd.PasswordChar = '*';
			this.edSQLUserPwd.Size = new System.Drawing.Size(223, 16);
			this.edSQLUserPwd.TabIndex = 71;
			this.edSQLUserName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.edSQLUserName.Location = new System.Drawing.Point(282, 20);
			this.edSQLUserName.Name = "edSQLUserName";
			this.edSQLUserName.Size = new System.Drawing.Size(221, 16);
			this.edSQLUserName.TabIndex = 70;
			this.chkMASSync.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkMASSync.Location = new System.Drawing.Point(18, 541);
			this.chkMASSync.Name = "chkMASSync";
			this.chkMASSync.Size = new System.Drawing.Size(252, 18);
			this.chkMASSync.TabIndex = 83;
			this.chkMASSync.Text = "Trigger sync to MAS when using Sage EES";
			this.chkMASSync.UseVisualStyleBackColor = true;
			this.infoText3.Lines = new string[] {
        "Click \'Get Database List\', then select the CRM database from combo box"};
			this.infoText3.Location = new System.Drawing.Point(18, 188);
			this.infoText3.Name = "infoText3";
			this.infoText3.Size = new System.Drawing.Size(360, 16);
			this.infoText3.TabIndex = 82;
			this.butCRMDirBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butCRMDirBrowse.ImageKey = "find.png";
			this.butCRMDirBrowse.ImageList = this.imageList24x24;
			this.butCRMDirBrowse.Location = new System.Drawing.Point(498, 469);
			this.butCRMDirBrowse.Name = "butCRMDirBrowse";
			this.butCRMDirBrowse.Size = new System.Drawing.Size(40, 24);
			this.butCRMDirBrowse.TabIndex = 81;
			this.butCRMDirBrowse.Click += new System.EventHandler(this.butCRMDirBrowse_Click);
			this.txtCRMDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtCRMDir.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCRMDir.Location = new System.Drawing.Point(18, 469);
			this.txtCRMDir.Name = "txtCRMDir";
			this.txtCRMDir.Size = new System.Drawing.Size(462, 16);
			this.txtCRMDir.TabIndex = 80;
			this.txtCRMDir.Text = "\\\\--YourServerName--\\Program Files\\Sage\\CRM\\CRM\\Library";
			this.infoText2.Lines = new string[] {
        "When creating Companies, Linked documents, or Emails, we need to access the CRM " +
            "directory",
        "Enter the full path to the CRM Library directory, or use the browse button.",
        "Normally:  ",
        "    5.6, 5.7           \\\\servername\\Inetpub\\wwwroot\\CRM\\Library",
        "    5.8, 6.x, 7.x     \\\\servername\\Program Files\\Sage\\CRM\\CRM\\Library",
        "NOTE: You MUST have read/write permissions on this directory.",
        "            If using a UNC path, the permissions are the SHARE permissions."};
			this.infoText2.Location = new System.Drawing.Point(18, 365);
			this.infoText2.Name = "infoText2";
			this.infoText2.Size = new System.Drawing.Size(520, 96);
			this.infoText2.TabIndex = 79;
			this.label1.Location = new System.Drawing.Point(18, 506);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.TabIndex = 78;
			this.label1.Text = "Connector Timeout (seconds)";
			this.edConTimeOut.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.edConTimeOut.Location = new System.Drawing.Point(184, 503);
			this.edConTimeOut.Name = "edConTimeOut";
			this.edConTimeOut.Size = new System.Drawing.Size(72, 16);
			this.edConTimeOut.TabIndex = 77;
			this.edConTimeOut.Text = "180";
			this.infoText6.Lines = new string[] {
        "Choose the user that you wish to be the owner of any records created during an " +
            "import. ",
        "This can be changed by using the function setCRMUserByID() or setCRMUserByName()" +
            " (see help for more information).",
        "You need to click the \"Establish Connection\" button before getting the user lis" +
            "t."};
			this.infoText6.Location = new System.Drawing.Point(18, 266);
			this.infoText6.Name = "infoText6";
			this.infoText6.Size = new System.Drawing.Size(520, 58);
			this.infoText6.TabIndex = 76;
			this.infoText6.TabStop = false;
			this.cboUserList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cboUserList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cboUserList.Location = new System.Drawing.Point(210, 330);
			this.cboUserList.Name = "cboUserList";
			this.cboUserList.Size = new System.Drawing.Size(328, 23);
			this.cboUserList.TabIndex = 74;
			this.cboUserList.Text = "Please Click \'Get CRM User List\'";
			this.btnGetUserList.Location = new System.Drawing.Point(18, 330);
			this.btnGetUserList.Name = "btnGetUserList";
			this.btnGetUserList.Size = new System.Drawing.Size(168, 24);
			this.btnGetUserList.TabIndex = 73;
			this.btnGetUserList.Text = "Get CRM User List";
			this.btnGetUserList.Click += new System.EventHandler(this.btnGetUserList_Click);
			this.label7.Location = new System.Drawing.Point(18, 77);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(96, 16);
			this.label7.TabIndex = 66;
			this.label7.Text = "SQL Server Name";
			this.bnSQLTestConnection.Location = new System.Drawing.Point(18, 241);
			this.bnSQLTestConnection.Name = "bnSQLTestConnection";
			this.bnSQLTestConnection.Size = new System.Drawing.Size(168, 24);
			this.bnSQLTestConnection.TabIndex = 65;
			this.bnSQLTestConnection.Text = "Establish Connection";
			this.bnSQLTestConnection.Click += new System.EventHandler(this.bnSQLTestConnection_Click);
			this.btnGetSQLServerList.Location = new System.Drawing.Point(18, 204);
			this.btnGetSQLServerList.Name = "btnGetSQLServerList";
			this.btnGetSQLServerList.Size = new System.Drawing.Size(160, 24);
			this.btnGetSQLServerList.TabIndex = 63;
			this.btnGetSQLServerList.Text = "Get Database List";
			this.btnGetSQLServerList.Click += new System.EventHandler(this.btnGetSQLServerList_Click);
			this.cboSQLServerList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cboSQLServerList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cboSQLServerList.Location = new System.Drawing.Point(210, 204);
			this.cboSQLServerList.Name = "cboSQLServerList";
			this.cboSQLServerList.Size = new System.Drawing.Size(328, 23);
			this.cboSQLServerList.TabIndex = 64;
			this.edSQLServerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edSQLServerName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.edSQLServerName.Location = new System.Drawing.Point(122, 77);
			this.edSQLServerName.Name = "edSQLServerName";
			this.edSQLServerName.Size = new System.Drawing.Size(392, 16);
			this.edSQLServerName.TabIndex = 60;
			this.infoText1.Lines = new string[] {
        "Please enter the details of the server holding SQL Server database for your CRM " +
            "implementation."};
			this.infoText1.Location = new System.Drawing.Point(18, 53);
			this.infoText1.Name = "infoText1";
			this.infoText1.Size = new System.Drawing.Size(496, 16);
			this.infoText1.TabIndex = 59;
			this.infoText1.TabStop = false;
			this.tabPageNotes.Controls.Add(this.edNotes);
			this.tabPageNotes.Location = new System.Drawing.Point(4, 24);
			this.tabPageNotes.Name = "tabPageNotes";
			this.tabPageNotes.Size = new System.Drawing.Size(552, 571);
			this.tabPageNotes.TabIndex = 1;
			this.tabPageNotes.Text = "Notes";
			this.edNotes.Location = new System.Drawing.Point(8, 8);
			this.edNotes.Multiline = true;
			this.edNotes.Name = "edNotes";
			this.edNotes.Size = new System.Drawing.Size(504, 440);
			this.edNotes.TabIndex = 0;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(18, 27);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(67, 15);
			this.label3.TabIndex = 91;
			this.label3.Text = "License File";
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(570, 647);
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ConnectorEditorACCPAC";
			this.ShowInTaskbar = false;
			this.Tag = "CSH:ce_sagecrm_sql";
			this.Text = "Sage CRM Connector Editor (SQL Server)";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ConnectorEditorACCPAC_Closing);
			this.tabMain.ResumeLayout(false);
			this.tabPageACCPAC.ResumeLayout(false);
			this.tabPageACCPAC.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPageNotes.ResumeLayout(false);
			this.tabPageNotes.PerformLayout();
			this.ResumeLayout(false);
		}
		
		//debug logger
		private static log4net.ILog dlog = log4net.LogManager.GetLogger(
			"debug." + typeof(com.peltatec.inaport.ui.ConnectorEditorACCPAC).FullName);
	
		public ConnectorEditorACCPAC():base()
		{
			InitializeComponent();			
			// Replaces the icon loaded from resources in InitializeComponent with the application
			// icon.
			this.Icon = com.peltatec.inaport.ui.InaportGUIJS.getHandle().getIcon();
			// The Tag set in InitializeComponent ("CSH:ce_sagecrm_sql") names the help topic, so
			// the two must be kept in step.
			com.peltatec.inaport.ui.InaportGUIJS.getHandle().showHelpTopic((string)Tag);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns imageList24x24, so disposing it releases the image list;
			// base.Dispose runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Only the Windows radio is wired. Both radios sit in groupBox1, so checking SQL
		/// authentication unchecks Windows and raises this event as well.
		/// </summary>
		private void rbutWinAuth_CheckedChanged(object sender, System.EventArgs e)
		{
			// SQL credentials only apply under SQL Server authentication, so their fields are
			// disabled while Windows authentication is checked.
			if (rbutWinAuth.Checked) 
			{
				edSQLUserName.Enabled = false;
				edSQLUserPwd.Enabled = false;

			}
			else 
			{
				edSQLUserName.Enabled = true;
				edSQLUserPwd.Enabled = true;
			}
		}

		private void btnGetSQLServerList_Click(object sender, System.EventArgs e)
		{			
			try 
			{	
				// The connector must get the typed server, login and database before
				// readyToConnect and getPhysDB are asked, or they would use the previously stored
				// values.
				saveData();
				if (m_con.readyToConnect()) 
				{
					// The combo is disabled while it is refilled. It is re-enabled only on
					// success; after an MVException it stays disabled.
					cboSQLServerList.Enabled = false;
					IntToStr[] databases = m_con.getPhysDB().getDatabaseSet();
					cboSQLServerList.Items.Clear();

					// The array order is kept, so an index returned by findInt below is also a
					// position in the combo.
					cboSQLServerList.Items.AddRange(databases);
					string sSQLServerListItem = m_con.getBaseDatabaseName();					
					if (sSQLServerListItem != null && !sSQLServerListItem.Equals("")) 
					{
						// findInt returns -1 when the stored database is not in the fetched set.
						// In that case nothing is selected and the combo is left with no
						// selection.
						int iKeyIndex = IntToStr.findInt(sSQLServerListItem, databases);
						if (iKeyIndex != -1) 
						{
							cboSQLServerList.SelectedIndex = iKeyIndex;
						}						
					}


					cboSQLServerList.Enabled = true;
				}
				else 
				{
					// readyToConnect was false. The message depends on the checked mode, since
					// Windows authentication needs no login.
					if (rbutWinAuth.Checked) 
					{
						MessageBox.Show("Please enter a server name", "Get Database List ", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else 
					{
						MessageBox.Show("Please enter a server name and login credentials", "Get Database List ", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			catch (MVException ex)
			{
				if (dlog.IsDebugEnabled) 
				{
					dlog.Debug("btnGetSLXServerList_Click: exception msg = " + ex.getErrMsgStr());
				}
				// Wraps the connector's message in the database-list error code and shows it in
				// the error dialog.
				UIError ui = new UIError(new MVUIException(MVErrors.CONED_AP_DATABASELIST, new object[] {ex.getErrMsgStr() } )  );
				ui.ShowDialog ();
				return;
			}
		}

		/// <summary>
		/// saveData pushes the typed server and login first. Only a successful testConnection
		/// enables the user-list button, which loadData disabled.
		/// </summary>
		private void bnSQLTestConnection_Click(object sender, System.EventArgs e)
		{
			saveData();
			if (m_con.getPhysDB().testConnection()) 
			{
				MessageBox.Show("The connection was successful", "Test Connection", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				btnGetUserList.Enabled = true;
			}
			else 
			{
				MessageBox.Show("The connection was NOT successful.\n Please check the servername, " +
						"username and password.", "Test Connection", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		private void btnGetUserList_Click(object sender, System.EventArgs e)
		{
			// The connection is not checked again here; the button is reachable only after a
			// successful test in this dialog.
			ArrayList userList = m_con.getPhysDB().getUserInfo();
			cboUserList.Items.Clear();
			for(int i=0; i<userList.Count; i++) 
			{
				cboUserList.Items.Add(userList[i]);
			}			
			// getDefAccPacUser is called with ToString without a null check on its result.
			string sAccPacUserItem = m_con.getDefAccPacUser().ToString();

			if (sAccPacUserItem != null && !sAccPacUserItem.Equals("")) 
			{
				// Selecting the matching index assumes the combo items are in the same order as
				// userList, which holds because the combo is filled from userList in order just
				// above.
				int iKeyIndex = UserInfo.findIndexOf(sAccPacUserItem, userList);
				if (iKeyIndex != -1) 
				{
					cboUserList.SelectedIndex = iKeyIndex;
				}						
			}
			// Enabled even when no stored user matched, so a user can still be picked from the
			// list.
			cboUserList.Enabled = true;
		}
		
		/// <summary>
		/// The database and user combos and the user-list button start disabled. The list buttons
		/// and Establish Connection enable them, so users can only be picked from a fetched list.
		/// </summary>
		private void loadData()
		{
			txtLicFilePath.Text = m_con.getLicPath();
			cboSQLServerList.Enabled = false;
			cboUserList.Enabled = false;
			btnGetUserList.Enabled = false;
			edSQLServerName.Text = m_con.getBaseServerName();
			// Enabled states are set here directly because rbutWinAuth_CheckedChanged fires only
			// when the checked state actually changes.
			if (m_con.getUseWinAuth()) 
			{
				rbutWinAuth.Checked = true;
				rbutSQLAuth.Checked = false;
				edSQLUserName.Enabled = false;
				edSQLUserPwd.Enabled = false;
			}
			else 
			{
				rbutWinAuth.Checked = false;
				rbutSQLAuth.Checked = true;
				edSQLUserName.Enabled = true;
				edSQLUserPwd.Enabled = true;
			}

			edSQLUserName.Text = m_con.getBaseLoginName();
			edSQLUserPwd.Text = m_con.getBasePassword();
			string sSLXServerListItem = m_con.getBaseDatabaseName();
			if (sSLXServerListItem != null && !sSLXServerListItem.Equals("")) 
			{
				// Setting Text puts the stored database name in the combo before any list is
				// fetched. saveData then reads it back through cboSQLServerList.Text.
				cboSQLServerList.Text = sSLXServerListItem;
			}

			// Shown in integer string form; saveData compares the box text with the same form to
			// detect an edit.
			edConTimeOut.Text = m_con.getConnectionTimeout().ToString();
			txtCmdTimeout.Text = m_con.getCommandTimeout().ToString();
			chkMASSync.Checked = m_con.getMASSync();
			chkUserReader.Checked = m_con.getUseDataReader();
			txtCRMDir.Text = m_con.getCRMDir();

			edNotes.SelectAll();
			string sNotes = m_con.getUserNotes();
			// Null or empty notes leave the box as it is.
			if (sNotes != null && !sNotes.Equals("")) 
			{
				// Lines end in "\r\n" or "\n"; blank lines are kept.
				string[] noteLines = m_con.getUserNotes().Split(new string[] {"\r\n", "\n"},  StringSplitOptions.None);
				edNotes.Lines = noteLines;
			}			
		}

		private void saveData()
		{
			// Each setter runs only when the text differs, so unchanged fields are not rewritten.
			// Most fields compare case-insensitively, so a case-only edit such as "Server" to
			// "server" is not saved. The password compares ordinally, so a case change there is
			// saved.
			if (!txtLicFilePath.Text.Equals(m_con.getLicPath(), StringComparison.OrdinalIgnoreCase)) 
			{
				m_con.setLicPath(txtLicFilePath.Text);
			}
			if (!edSQLServerName.Text.Equals(m_con.getBaseServerName(), StringComparison.OrdinalIgnoreCase)) 
			{
				m_con.setBaseServerName(edSQLServerName.Text);
			}
			// The auth mode, the two check boxes and the notes are written on every save, with no
			// comparison.
			m_con.setUseWinAuth(rbutWinAuth.Checked);
			if (!edSQLUserName.Text.Equals(m_con.getBaseLoginName(), StringComparison.OrdinalIgnoreCase)) 
			{
				m_con.setBaseLoginName(edSQLUserName.Text);
			}
			if (!edSQLUserPwd.Text.Equals(m_con.getBasePassword(), StringComparison.Ordinal)) 
			{
				m_con.setBasePassword(edSQLUserPwd.Text);
			}
			// Text covers both a picked item and a name typed in or restored by loadData.
			if (!cboSQLServerList.Text.Equals(m_con.getBaseDatabaseName(), StringComparison.OrdinalIgnoreCase)) 
			{
				m_con.setBaseDatabaseName(cboSQLServerList.Text);
			}

			// SelectedItem is null when the combo holds only typed text, such as the initial
			// prompt. In that case the stored default user is left unchanged.
			AccPacUserInfo user = (AccPacUserInfo) cboUserList.SelectedItem;
			if (user != null) 
			{
				// The ids are compared as strings so the check matches the string form of
				// getDefAccPacUser.
				if (!user.getId().ToString().Equals(m_con.getDefAccPacUser().ToString(),
					StringComparison.OrdinalIgnoreCase)) 
				{
					// The selected id is converted to int for the setter.
					m_con.setDefAccPacUser(Convert.ToInt32(((AccPacUserInfo) cboUserList.SelectedItem ).getId()));
				}
			}
			
			// A timeout that is not a whole number is refused with a message and keeps its value.
			if (!edConTimeOut.Text.Equals(m_con.getConnectionTimeout().ToString(), StringComparison.OrdinalIgnoreCase)) 
			{
				// Example: a box reading "180" against a stored 180 matches 180.ToString(), so
				// this line is skipped; "200" differs and is parsed with the old value as
				// fallback.
				m_con.setConnectionTimeout(readTimeout(edConTimeOut.Text, "connection", m_con.getConnectionTimeout()));
			}
			if (!txtCmdTimeout.Text.Equals(m_con.getCommandTimeout().ToString(), StringComparison.OrdinalIgnoreCase)) 
			{
				m_con.setCommandTimeout(readTimeout(txtCmdTimeout.Text, "command", m_con.getCommandTimeout()));
			}

			if (!txtCRMDir.Text.Equals(m_con.getCRMDir(), StringComparison.OrdinalIgnoreCase)) 
			{
				m_con.setCRMDir(txtCRMDir.Text);
			}

			m_con.setMASSync(chkMASSync.Checked);
			m_con.setUseDataReader(chkUserReader.Checked);
			m_con.setUserNotes(edNotes.Text);
			
		}

		private void butCRMDirBrowse_Click(object sender, System.EventArgs e)
		{
			// Opens at a fixed default folder. A null result leaves txtCRMDir unchanged.
			string dir = com.peltatec.inaport.ui.InaportGUIJS.openDirectory(@"C:\Program Files\Sage\CRM\CRM",
				"Browse for the CRM home directory"); 
			if (dir != null ) 
			{ 
				txtCRMDir.Text = dir;
			}			
		}

		#region Overridables

		/// <summary>
		/// Returns m_con, which saveData updates in place, so callers see edits once OK or a list
		/// or test button has run saveData.
		/// </summary>
		public override com.peltatec.inaport.db.connectors.ConnectorBase getConnectorBase()
		{
			return m_con;
		}
		public override void setConnectorBase(com.peltatec.inaport.db.connectors.ConnectorBase con)
		{
			// The two title checks are independent. For any other connector the title stays as set
			// in InitializeComponent.
			if (con is ConnectorSCRM_71_SQL)
			{
				this.Text= "Sage CRM 7.1  Connector Editor (SQL Server)";
			}
			if (con is ConnectorSCRM_72_SQL)
			{
				this.Text= "Sage CRM 7.2  Connector Editor (SQL Server)";
			}
			// The 7.1 and 7.2 connectors are cast to ConnectorAccPacSQL, so this requires both to
			// derive from it. Any other connector type raises MVException 63013 and loadData is
			// not run.
			if (con is ConnectorSCRM_71_SQL || con is ConnectorSCRM_72_SQL || con is ConnectorAccPacSQL)
			{
				m_con = (ConnectorAccPacSQL) con;
				loadData();
			}
			else
			{
				throw new MVException(MVErrors.CONED_AP_NOTACCPACCONNECTOR);
			}
		}
		#endregion Overridables

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// OK is wired with DialogResult.OK, so the form tries to close after this handler. The
			// Closing handler reads cancelClose, so setting it true below keeps the dialog open
			// until a user is chosen.
			cancelClose = false;
			// saveData runs even if the close is then refused, so the connector already holds the
			// edits.
			saveData();
			// A value of -1 from getDefAccPacUser is treated here as no valid user. saveData only
			// changes it when a combo item is selected, so it stays -1 until one is chosen.
			if (m_con.getDefAccPacUser() == -1)
			{
				MessageBox.Show("You are closing the connector editor, but you have not selected a valid User.\nPlease select a valid User!"
					, "Close Connector", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					cancelClose = true;
			}
		}
		/// <summary>
		/// Close raises Closing, so cancelClose is cleared first and the close goes through.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			cancelClose = false;
			this.Close();
		}

		private void ConnectorEditorACCPAC_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// This is the only place cancelClose takes effect. Cancel clears it first, so a
			// refused OK never blocks a later Cancel.
			e.Cancel = cancelClose;
		}

		/// <summary>
		/// A null path leaves the box unchanged. Leaving it blank relies on the default named in
		/// infoText7.
		/// </summary>
		private void butLicFileBrowse_Click(object sender, EventArgs e)
		{
			string licPath = InaportGUIJS.BrowseForLicFile();
			if (licPath != null)
			{
				txtLicFilePath.Text = licPath;
			}

		}
	}	
}
