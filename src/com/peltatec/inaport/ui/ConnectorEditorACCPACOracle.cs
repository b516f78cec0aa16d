using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using log4net;
using Ingres.Client;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.config;
using ipcore.ui.controls;

namespace com.peltatec.inaport.ui
{
	/// <summary>
	/// Defines the Connector Editor used when adding or modifying an 
	/// ACCPAC (Sage CRM) Connector whose database is hosted on Oracle.
	/// </summary>
	public class ConnectorEditorACCPACOracle : ConnectorEditorBase
	{
        
		private Button btnCancel;
		private Button btnOK;
		private Container components = null;
		private TabControl tabMain;
		private TabPage tabPageACCPAC;
		private TabPage tabPageNotes;
		private Label label1;
		private TextBox edConTimeOut;
		private InfoText infoText6;
		private ComboBox cboUserList;
		private Button btnGetUserList;
		private InfoText infoText11;
		private InfoText infoText9;
		private Label label10;
		private Label label9;
		private Label label7;
		private Button bnSQLTestConnection;
		private TextBox edSQLUserPwd;
		private TextBox edSQLUserName;
		private TextBox edSQLServerName;
		private InfoText infoText1;
		private TextBox edNotes;

		/// <summary>
		/// Holds the connector object this form represents.
		/// </summary>
		protected ConnectorAccPacSQL myAPCon = null;

		private TextBox txtCRMDir;
		private Button butCRMDirBrowse;
		private InfoText infoText2;

		private bool cancelClose = false;

		/// <summary>
		/// Constructor. Initializes Form and Gets the Inaport Icon 
		/// </summary>
		public ConnectorEditorACCPACOracle()
		{
			InitializeComponent();
			//Fetch the global handle and set the value of the Icon variable based
			//on it.
			this.Icon = InaportGUIJS.getHandle().getIcon();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectorEditorACCPACOracle));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabPageACCPAC = new System.Windows.Forms.TabPage();
			this.butCRMDirBrowse = new System.Windows.Forms.Button();
			this.txtCRMDir = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.edConTimeOut = new System.Windows.Forms.TextBox();
			this.infoText6 = new ipcore.ui.controls.InfoText();
			this.cboUserList = new System.Windows.Forms.ComboBox();
			this.btnGetUserList = new System.Windows.Forms.Button();
			this.infoText11 = new ipcore.ui.controls.InfoText();
			this.infoText9 = new ipcore.ui.controls.InfoText();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.bnSQLTestConnection = new System.Windows.Forms.Button();
			this.edSQLUserPwd = new System.Windows.Forms.TextBox();
			this.edSQLUserName = new System.Windows.Forms.TextBox();
			this.edSQLServerName = new System.Windows.Forms.TextBox();
			this.infoText1 = new ipcore.ui.controls.InfoText();
			this.tabPageNotes = new System.Windows.Forms.TabPage();
			this.edNotes = new System.Windows.Forms.TextBox();
			this.infoText2 = new ipcore.ui.controls.InfoText();
			this.tabMain.SuspendLayout();
			this.tabPageACCPAC.SuspendLayout();
			this.tabPageNotes.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(472, 546);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 56;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(384, 546);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 55;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// tabMain
			// 
			this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabMain.Controls.Add(this.tabPageACCPAC);
			this.tabMain.Controls.Add(this.tabPageNotes);
			this.tabMain.Location = new System.Drawing.Point(0, 0);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(540, 527);
			this.tabMain.TabIndex = 59;
			// 
			// tabPageACCPAC
			// 
			this.tabPageACCPAC.Controls.Add(this.infoText2);
			this.tabPageACCPAC.Controls.Add(this.butCRMDirBrowse);
			this.tabPageACCPAC.Controls.Add(this.txtCRMDir);
			this.tabPageACCPAC.Controls.Add(this.label1);
			this.tabPageACCPAC.Controls.Add(this.edConTimeOut);
			this.tabPageACCPAC.Controls.Add(this.infoText6);
			this.tabPageACCPAC.Controls.Add(this.cboUserList);
			this.tabPageACCPAC.Controls.Add(this.btnGetUserList);
			this.tabPageACCPAC.Controls.Add(this.infoText11);
			this.tabPageACCPAC.Controls.Add(this.infoText9);
			this.tabPageACCPAC.Controls.Add(this.label10);
			this.tabPageACCPAC.Controls.Add(this.label9);
			this.tabPageACCPAC.Controls.Add(this.label7);
			this.tabPageACCPAC.Controls.Add(this.bnSQLTestConnection);
			this.tabPageACCPAC.Controls.Add(this.edSQLUserPwd);
			this.tabPageACCPAC.Controls.Add(this.edSQLUserName);
			this.tabPageACCPAC.Controls.Add(this.edSQLServerName);
			this.tabPageACCPAC.Controls.Add(this.infoText1);
			this.tabPageACCPAC.Location = new System.Drawing.Point(4, 22);
			this.tabPageACCPAC.Name = "tabPageACCPAC";
			this.tabPageACCPAC.Size = new System.Drawing.Size(532, 501);
			this.tabPageACCPAC.TabIndex = 0;
			this.tabPageACCPAC.Text = "CRM Server Details";
			// 
			// butCRMDirBrowse
			// 
			this.butCRMDirBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butCRMDirBrowse.Location = new System.Drawing.Point(460, 423);
			this.butCRMDirBrowse.Name = "butCRMDirBrowse";
			this.butCRMDirBrowse.Size = new System.Drawing.Size(48, 24);
			this.butCRMDirBrowse.TabIndex = 81;
			this.butCRMDirBrowse.Text = "...";
			this.butCRMDirBrowse.Click += new System.EventHandler(this.butCRMDirBrowse_Click);
			// 
			// txtCRMDir
			// 
			this.txtCRMDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtCRMDir.Location = new System.Drawing.Point(16, 423);
			this.txtCRMDir.Name = "txtCRMDir";
			this.txtCRMDir.Size = new System.Drawing.Size(428, 20);
			this.txtCRMDir.TabIndex = 80;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 458);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.TabIndex = 78;
			this.label1.Text = "Connector Timeout (seconds)";
			// 
			// edConTimeOut
			// 
			this.edConTimeOut.Location = new System.Drawing.Point(184, 458);
			this.edConTimeOut.Name = "edConTimeOut";
			this.edConTimeOut.Size = new System.Drawing.Size(176, 20);
			this.edConTimeOut.TabIndex = 77;
			this.edConTimeOut.Text = "180";
			// 
			// infoText6
			// 
			this.infoText6.Lines = new string[] {
        "Choose the user that you wish to be the owner of any records created during an im" +
            "port. ",
        "This can changed by using the function setACCPACUser() (see help for more inform" +
            "ation).",
        "You need to click the \"Establish Connection\" button before getting the user list"+
            "."};
			this.infoText6.Location = new System.Drawing.Point(8, 224);
			this.infoText6.Name = "infoText6";
			this.infoText6.Size = new System.Drawing.Size(504, 40);
			this.infoText6.TabIndex = 76;
			this.infoText6.TabStop = false;
			// 
			// cboUserList
			// 
			this.cboUserList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cboUserList.Location = new System.Drawing.Point(251, 275);
			this.cboUserList.Name = "cboUserList";
			this.cboUserList.Size = new System.Drawing.Size(257, 21);
			this.cboUserList.TabIndex = 74;
			this.cboUserList.Text = "Please Click Get CRM User List";
			// 
			// btnGetUserList
			// 
			this.btnGetUserList.Location = new System.Drawing.Point(16, 272);
			this.btnGetUserList.Name = "btnGetUserList";
			this.btnGetUserList.Size = new System.Drawing.Size(168, 24);
			this.btnGetUserList.TabIndex = 73;
			this.btnGetUserList.Text = "Get CRM User List";
			this.btnGetUserList.Click += new System.EventHandler(this.btnGetUserList_Click);
			// 
			// infoText11
			// 
			this.infoText11.Lines = new string[] {
        "Click this button to check that the connection is valid"};
			this.infoText11.Location = new System.Drawing.Point(8, 194);
			this.infoText11.Name = "infoText11";
			this.infoText11.Size = new System.Drawing.Size(256, 16);
			this.infoText11.TabIndex = 72;
			this.infoText11.TabStop = false;
			// 
			// infoText9
			// 
			this.infoText9.Lines = new string[] {
        "The username and password of the user identity to log in with.",
        "Must have full permissions on the CRM tablespace."};
			this.infoText9.Location = new System.Drawing.Point(8, 89);
			this.infoText9.Name = "infoText9";
			this.infoText9.Size = new System.Drawing.Size(312, 30);
			this.infoText9.TabIndex = 70;
			this.infoText9.TabStop = false;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(8, 154);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(56, 16);
			this.label10.TabIndex = 69;
			this.label10.Text = "Password";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(8, 122);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(64, 16);
			this.label9.TabIndex = 68;
			this.label9.Text = "User Name";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 66);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(100, 20);
			this.label7.TabIndex = 66;
			this.label7.Text = "Service name";
			// 
			// bnSQLTestConnection
			// 
			this.bnSQLTestConnection.Location = new System.Drawing.Point(380, 186);
			this.bnSQLTestConnection.Name = "bnSQLTestConnection";
			this.bnSQLTestConnection.Size = new System.Drawing.Size(128, 24);
			this.bnSQLTestConnection.TabIndex = 65;
			this.bnSQLTestConnection.Text = "Test Connection";
			this.bnSQLTestConnection.Click += new System.EventHandler(this.bnSQLTestConnection_Click);
			// 
			// edSQLUserPwd
			// 
			this.edSQLUserPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edSQLUserPwd.Location = new System.Drawing.Point(120, 154);
			this.edSQLUserPwd.Name = "edSQLUserPwd";
			this.edSQLUserPwd.PasswordChar = '*';
			this.edSQLUserPwd.Size = new System.Drawing.Size(388, 20);
			this.edSQLUserPwd.TabIndex = 62;
			// 
			// edSQLUserName
			// 
			this.edSQLUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edSQLUserName.Location = new System.Drawing.Point(120, 122);
			this.edSQLUserName.Name = "edSQLUserName";
			this.edSQLUserName.Size = new System.Drawing.Size(388, 20);
			this.edSQLUserName.TabIndex = 61;
			// 
			// edSQLServerName
			// 
			this.edSQLServerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edSQLServerName.Location = new System.Drawing.Point(120, 64);
			this.edSQLServerName.Name = "edSQLServerName";
			this.edSQLServerName.Size = new System.Drawing.Size(388, 20);
			this.edSQLServerName.TabIndex = 60;
			// 
			// infoText1
			// 
			this.infoText1.Lines = new string[] {
        "Please enter the Service Name for your CRM database.",
        "You can check this by looking at TNSNAMES.ORA, which is normally in:",
        "    OracleBase\\OracleHome\\network\\admin"};
			this.infoText1.Location = new System.Drawing.Point(11, 18);
			this.infoText1.Name = "infoText1";
			this.infoText1.Size = new System.Drawing.Size(440, 40);
			this.infoText1.TabIndex = 59;
			this.infoText1.TabStop = false;
			// 
			// tabPageNotes
			// 
			this.tabPageNotes.Controls.Add(this.edNotes);
			this.tabPageNotes.Location = new System.Drawing.Point(4, 22);
			this.tabPageNotes.Name = "tabPageNotes";
			this.tabPageNotes.Size = new System.Drawing.Size(520, 454);
			this.tabPageNotes.TabIndex = 1;
			this.tabPageNotes.Text = "Notes";
			// 
			// edNotes
			// 
			this.edNotes.Location = new System.Drawing.Point(8, 8);
			this.edNotes.Multiline = true;
			this.edNotes.Name = "edNotes";
			this.edNotes.Size = new System.Drawing.Size(504, 440);
			this.edNotes.TabIndex = 0;
			// 
			// infoText2
			// 
			this.infoText2.Lines = new string[] {
        "When creating Companies, Linked documents, or Emails, we need to access the CRM d" +
            "irectory",
        "Enter the full path to the CRM Library directory, or use the browse button.",
        "Normally:  ",
        "    5.8, 6.x     \\\\servername\\Program Files\\Sage\\CRM\\CRM\\Library",
        "NOTE: You MUST have read/write permissions on this directory.",
        "            If using a UNC path, the permissions are the SHARE permissions."};
			this.infoText2.Location = new System.Drawing.Point(8, 328);
			this.infoText2.Name = "infoText2";
			this.infoText2.Size = new System.Drawing.Size(520, 89);
			this.infoText2.TabIndex = 82;
			// 
			// ConnectorEditorACCPACOracle
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(552, 576);
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnectorEditorACCPACOracle";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Sage CRM Connector Editor (Oracle)";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ConnectorEditorACCPACOracle_Closing);
			this.tabMain.ResumeLayout(false);
			this.tabPageACCPAC.ResumeLayout(false);
			this.tabPageACCPAC.PerformLayout();
			this.tabPageNotes.ResumeLayout(false);
			this.tabPageNotes.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void bnSQLTestConnection_Click(object sender, System.EventArgs e)
		{
			// The typed values are written into the connector before testing, so the test uses
			// them. They stay in the connector even if the dialog is then cancelled.
			saveData();
			if (myAPCon.getPhysDB().testConnection())
			{
				MessageBox.Show("The connection was sucessful", "Test Connection", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				btnGetUserList.Enabled = true;
				btnGetUserList.Text = "Get ACCPAC Users";
			}
			else
			{
				MessageBox.Show ("The connection was NOT sucessful.\n Please check the TNSNAME alias, username and password.",
					"Test Connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnGetUserList_Click(object sender, System.EventArgs e)
		{
			ArrayList userinfo = myAPCon.getPhysDB().getUserInfo();
			// Cleared first so pressing the button repeatedly does not duplicate entries.
			cboUserList.Items.Clear();
			int userindex;

			for (int i = 0; i < userinfo.Count;i++)
			{
				cboUserList.Items.Add(userinfo[i]);
			}
			// getDefAccPacUser returns a number, so this string is never null. The test only
			// guards the empty case.
			String userID = myAPCon.getDefAccPacUser().ToString();
			if ((userID != null) && !userID.Equals(""))
			{
				// The index is searched in userinfo but applied to the combo box. This works
				// because the items were just added in the same order. A result of -1 leaves
				// nothing selected.
				userindex = UserInfo.findIndexOf(userID,userinfo);
				if (userindex != -1)
				{
					cboUserList.SelectedIndex = userindex;
				}
			}
			cboUserList.Enabled = true;
		}

		/// <summary>
		/// Does the user interface work to load the data
		/// from the physical object into the UI.
		/// </summary>
		private void loadData()
		{
			// The user list stays disabled until a successful connection test enables the button.
			cboUserList.Enabled = false;
			btnGetUserList.Enabled = false;
			btnGetUserList.Text = "Get ACCPAC Users - Click Establish Connection First";
			edSQLServerName.Text = myAPCon.getBaseServerName();
			edSQLUserName.Text = myAPCon.getBaseLoginName();
			edSQLUserPwd.Text = myAPCon.getBasePassword();
			myAPCon.getBaseDatabaseName();
			edConTimeOut.Text = myAPCon.getConnectionTimeout().ToString();
			txtCRMDir.Text = myAPCon.getCRMDir();
			edNotes.SelectAll(); 
			string notes = myAPCon.getUserNotes();
			if ((notes!=null) && !notes.Equals(""))
			{
				// Lines end in "\r\n" or "\n"; blank lines are kept.
				string[] lines = myAPCon.getUserNotes().Split(new string[] {"\r\n", "\n"}, StringSplitOptions.None);
				edNotes.Lines = lines;
			}
		}

		/// <summary>
		/// Handles the saving of any changed data from the UI
		/// back into the physical object.
		/// Note that this only happens if the user presses
		/// OK, a cancel obviously does not save the info from the 
		/// UI back into the physical object.
		/// </summary>
		private void saveData()
		{
			//Only change the physical/SOAP object data if it is actually different - 
			//Because in default connector editor mode, this editor could be opened but OK pressed
			//without making any changes and the data would be marked as dirty otherwise.
			if (!edSQLServerName.Text.Equals(myAPCon.getBaseServerName(),
				StringComparison.OrdinalIgnoreCase))
			{
				//Set the private variable data to the data in the UI.
				myAPCon.setBaseServerName(edSQLServerName.Text);
			}

			if (!edSQLUserName.Text.Equals(myAPCon.getBaseLoginName(),
				StringComparison.OrdinalIgnoreCase))
			{
				myAPCon.setBaseLoginName(edSQLUserName.Text);
			}

			// The password is compared case-sensitively, while server name, login, timeout and
			// folder ignore case. A change of letter case alone in those other fields is not
			// saved.
			if (!edSQLUserPwd.Text.Equals(myAPCon.getBasePassword(),
				StringComparison.Ordinal))
			{
				myAPCon.setBasePassword(edSQLUserPwd.Text);
			}
			//Get the selected user - this takes care of saving the user ID 
			//and username (because db phys layer handles that).
			AccPacUserInfo auser = (AccPacUserInfo)this.cboUserList.SelectedItem;
			if (auser!=null)
			{
				if (!auser.getId().Equals(myAPCon.getDefAccPacUser().ToString(),
					StringComparison.OrdinalIgnoreCase))
				{
					// The combo box holds AccPacUserInfo items whose id is a string, so it is
					// converted to the int the connector stores.
					myAPCon.setDefAccPacUser(Convert.ToInt32(((AccPacUserInfo)this.cboUserList.SelectedItem).getId()));
				}
			}
			//Update connection timeout if necessary.
			if (!edConTimeOut.Text.Equals(myAPCon.getConnectionTimeout().ToString(),
				StringComparison.OrdinalIgnoreCase))
			{
				// A timeout that is not a whole number is refused with a message and keeps its
				// value.
				myAPCon.setConnectionTimeout(readTimeout(edConTimeOut.Text, "connection", myAPCon.getConnectionTimeout()));
			}
			// Update CRM Dir if necessary.
			if (!txtCRMDir.Text.Equals(myAPCon.getCRMDir(),
				StringComparison.OrdinalIgnoreCase))
			{
				myAPCon.setCRMDir(txtCRMDir.Text);
			}
			// Notes are always written back, unlike the fields above.
			this.myAPCon.setUserNotes(this.edNotes.Text);
		}
		
		
		/// <summary>
		/// On Click, this method presents an Open File
		/// dialog box to the user. The directory of the
		/// chosen file is used as the CRM directory.
		/// </summary>
		private void butCRMDirBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog OpenFileDialog1 = new OpenFileDialog();
			OpenFileDialog1.InitialDirectory = "\\Inetpub\\wwwroot\\CRM";
			OpenFileDialog1.CheckPathExists= true;
			OpenFileDialog1.Title = "Browse for CRM home directory";

			if(OpenFileDialog1.ShowDialog() == DialogResult.OK) 
			{
				string s = OpenFileDialog1.FileName; 
				// Only the folder of the picked file is kept. For example, "C:\CRM\Library\x.txt"
				// becomes "C:\CRM\Library".
				s = System.IO.Path.GetDirectoryName(s);
				txtCRMDir.Text = s;
			}
		}

		/// <summary>
		/// See base class documentation.
		/// </summary>
		public override ConnectorBase getConnectorBase() 
		{
			return myAPCon;
		}

		/// <summary>
		/// See base class documentation.
		/// </summary>
		public override void setConnectorBase(ConnectorBase con)
		{
			// Only ConnectorAccPacSQL connectors can be edited here. Any other type raises
			// MVException 63013 without loading the form.
			if (con is ConnectorAccPacSQL)
			{
				myAPCon = (ConnectorAccPacSQL)con;
				//Call the data loader to display the new data.
				loadData();
			}
			else
			{
				throw new MVException(MVErrors.CONED_AP_NOTACCPACCONNECTOR);
			}
		}

		/// <summary>
		/// Logging object used to handle output for this class
		/// </summary>
		private static ILog dlog = LogManager.GetLogger("debug."+typeof(ConnectorEditorACCPAC).FullName);

		/// <summary>
		/// Handles the Click event of the btnOK control.
		/// Note that if the user does not have a valid
		/// ACCPAC User Id, cancelClose is set and the event
		/// hander leaves.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Reset first, so a rejected earlier OK does not block a later one once a user is
			// picked.
			cancelClose = false;
			this.saveData();			
			// -1 here means no valid default user has been chosen. saveData has already run, so
			// this reflects the combo box selection or the connector's existing user.
			if (myAPCon.getDefAccPacUser()==-1)
			{
				MessageBox.Show("You are closing the connector editor, but you have not selected a valid User.\nPlease select a valid User!","Close Connector",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				cancelClose = true;
			}

		}

		/// <summary>
		/// Handles the Click event of the btnCancel control.
		/// The close method is called. As we can not cancel
		/// closing of the window in this way (we are closing
		/// from within) we have to use the cancelClose member
		/// and the ConnectorEditorACCPACOracle_Closing event method
		/// to do the hard work. 
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cleared so Cancel always closes, even after OK was refused.
			cancelClose = false;
			Close();
		}

		/// <summary>
		/// Handles the Closing event of the ConnectorEditorACCPACOracle control.
		/// If necessary, we can cancel closing of this dialog as we are using
		/// the cancel variable to do this. If we are unable to cancel closing,
		/// we allow closing of the dialog.
		/// </summary>
		private void ConnectorEditorACCPACOracle_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Windows Forms closes this dialog after OK because btnOK has DialogResult.OK, so this
			// is the only point where that close can be stopped. It relies on cancelClose having
			// been set by the click handler.
			e.Cancel = cancelClose;
		}
	
	}
	
}
