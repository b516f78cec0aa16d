/*
 * A dialog for editing the settings of one Oracle connector: service name, login, password,
 * timeout, type-safety flag, driver choice and notes. setConnectorBase stores the connector in
 * m_con and calls loadData, which copies its values into the controls. saveData copies them back.
 * Both OK and Test Connection call saveData, so a connector must have been set before either
 * button is pressed. Cancel only closes, and the Closing handler passes cancelClose through as the
 * cancel flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ipcore.ui;

namespace com.peltatec.inaport.ui
{
	/// <summary>
	/// Editor for the OracleConnector.
	/// </summary>
	public class ConnectorEditorOracle : ConnectorEditorBase
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabPageACCPAC;
		private System.Windows.Forms.TabPage tabPageNotes;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox edConTimeOut;
		private ipcore.ui.controls.InfoText infoText11;
		private ipcore.ui.controls.InfoText infoText9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button bnSQLTestConnection;
		private System.Windows.Forms.TextBox edSQLUserPwd;
		private System.Windows.Forms.TextBox edSQLUserName;
		private System.Windows.Forms.TextBox edSQLServerName;
		private ipcore.ui.controls.InfoText infoText1;
		private System.Windows.Forms.TextBox edNotes;
        /// <summary>
        /// The connector being edited. It is assigned only by setConnectorBase and is read or
        /// written by loadData, saveData and the test button.
        /// </summary>
        protected com.peltatec.inaport.db.connectors.ConnectorOracle m_con;
		private System.Windows.Forms.CheckBox chkUseTypeSafety;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbutUseMicrosoft;
		private System.Windows.Forms.RadioButton rbutUseOracle;
		/// <summary>
		/// Passed straight to e.Cancel when the form closes. Both buttons reset it to false first.
		/// </summary>
		private bool cancelClose = false;
		#region GUID Constructor, Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		public ConnectorEditorOracle() 
		{
			InitializeComponent();

			// Replaces the icon that InitializeComponent loaded from resources.
			Icon = InaportGUIJS.getHandle().getIcon();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Save and Load data
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectorEditorOracle));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabPageACCPAC = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.edConTimeOut = new System.Windows.Forms.TextBox();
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
			this.chkUseTypeSafety = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbutUseMicrosoft = new System.Windows.Forms.RadioButton();
			this.rbutUseOracle = new System.Windows.Forms.RadioButton();
			this.tabMain.SuspendLayout();
			this.tabPageACCPAC.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPageNotes.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(508, 434);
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
			this.btnOK.Location = new System.Drawing.Point(420, 434);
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
			this.tabMain.Size = new System.Drawing.Size(576, 415);
			this.tabMain.TabIndex = 59;
			// 
			// tabPageACCPAC
			// 
			this.tabPageACCPAC.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageACCPAC.Controls.Add(this.groupBox1);
			this.tabPageACCPAC.Controls.Add(this.chkUseTypeSafety);
			this.tabPageACCPAC.Controls.Add(this.label1);
			this.tabPageACCPAC.Controls.Add(this.edConTimeOut);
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
			this.tabPageACCPAC.Location = new System.Drawing.Point(4, 24);
			this.tabPageACCPAC.Name = "tabPageACCPAC";
			this.tabPageACCPAC.Size = new System.Drawing.Size(568, 387);
			this.tabPageACCPAC.TabIndex = 0;
			this.tabPageACCPAC.Text = "Oracle Server Details";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(21, 252);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(159, 16);
			this.label1.TabIndex = 78;
			this.label1.Text = "Connector Timeout (secs)";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edConTimeOut
			// 
			this.edConTimeOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.edConTimeOut.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edConTimeOut.Location = new System.Drawing.Point(212, 251);
			this.edConTimeOut.Name = "edConTimeOut";
			this.edConTimeOut.Size = new System.Drawing.Size(69, 23);
			this.edConTimeOut.TabIndex = 77;
			this.edConTimeOut.Text = "180";
			this.edConTimeOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// infoText11
			// 
			this.infoText11.Lines = new string[] {
        "Click this button to check that the connection is valid"};
			this.infoText11.Location = new System.Drawing.Point(25, 345);
			this.infoText11.Name = "infoText11";
			this.infoText11.Size = new System.Drawing.Size(256, 20);
			this.infoText11.TabIndex = 72;
			this.infoText11.TabStop = false;
			// 
			// infoText9
			// 
			this.infoText9.Lines = new string[] {
        "The username and password of the user identity to log in with.",
        "Must have full permissions on the chosen tablespace."};
			this.infoText9.Location = new System.Drawing.Point(21, 149);
			this.infoText9.Name = "infoText9";
			this.infoText9.Size = new System.Drawing.Size(443, 30);
			this.infoText9.TabIndex = 70;
			this.infoText9.TabStop = false;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(22, 216);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(64, 16);
			this.label10.TabIndex = 69;
			this.label10.Text = "Password";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(22, 184);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(64, 16);
			this.label9.TabIndex = 68;
			this.label9.Text = "User Name";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(21, 126);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(100, 20);
			this.label7.TabIndex = 66;
			this.label7.Text = "Service name";
			// 
			// bnSQLTestConnection
			// 
			this.bnSQLTestConnection.Location = new System.Drawing.Point(427, 337);
			this.bnSQLTestConnection.Name = "bnSQLTestConnection";
			this.bnSQLTestConnection.Size = new System.Drawing.Size(128, 24);
			this.bnSQLTestConnection.TabIndex = 65;
			this.bnSQLTestConnection.Text = "Test Connection";
			this.bnSQLTestConnection.Click += new System.EventHandler(this.bnSQLTestConnection_Click);
			// 
			// edSQLUserPwd
			// 
			this.edSQLUserPwd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.edSQLUserPwd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edSQLUserPwd.Location = new System.Drawing.Point(133, 214);
			this.edSQLUserPwd.Name = "edSQLUserPwd";
			this.edSQLUserPwd.PasswordChar = '*';
			this.edSQLUserPwd.Size = new System.Drawing.Size(424, 23);
			this.edSQLUserPwd.TabIndex = 62;
			// 
			// edSQLUserName
			// 
			this.edSQLUserName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.edSQLUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edSQLUserName.Location = new System.Drawing.Point(133, 182);
			this.edSQLUserName.Name = "edSQLUserName";
			this.edSQLUserName.Size = new System.Drawing.Size(424, 23);
			this.edSQLUserName.TabIndex = 61;
			// 
			// edSQLServerName
			// 
			this.edSQLServerName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.edSQLServerName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edSQLServerName.Location = new System.Drawing.Point(133, 124);
			this.edSQLServerName.Name = "edSQLServerName";
			this.edSQLServerName.Size = new System.Drawing.Size(424, 23);
			this.edSQLServerName.TabIndex = 60;
			// 
			// infoText1
			// 
			this.infoText1.Lines = new string[] {
        "Please enter the Service Name for your database.",
        "You can check this by looking at TNSNAMES.ORA, which is normally in:",
        "    OracleBase\\OracleHome\\network\\admin"};
			this.infoText1.Location = new System.Drawing.Point(23, 63);
			this.infoText1.Name = "infoText1";
			this.infoText1.Size = new System.Drawing.Size(440, 55);
			this.infoText1.TabIndex = 59;
			this.infoText1.TabStop = false;
			// 
			// tabPageNotes
			// 
			this.tabPageNotes.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageNotes.Controls.Add(this.edNotes);
			this.tabPageNotes.Location = new System.Drawing.Point(4, 24);
			this.tabPageNotes.Name = "tabPageNotes";
			this.tabPageNotes.Size = new System.Drawing.Size(568, 387);
			this.tabPageNotes.TabIndex = 1;
			this.tabPageNotes.Text = "Notes";
			// 
			// edNotes
			// 
			this.edNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edNotes.Location = new System.Drawing.Point(8, 8);
			this.edNotes.Multiline = true;
			this.edNotes.Name = "edNotes";
			this.edNotes.Size = new System.Drawing.Size(540, 356);
			this.edNotes.TabIndex = 0;
			// 
			// chkUseTypeSafety
			// 
			this.chkUseTypeSafety.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.chkUseTypeSafety.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkUseTypeSafety.Location = new System.Drawing.Point(20, 296);
			this.chkUseTypeSafety.Name = "chkUseTypeSafety";
			this.chkUseTypeSafety.Size = new System.Drawing.Size(261, 26);
			this.chkUseTypeSafety.TabIndex = 79;
			this.chkUseTypeSafety.Text = "Use Type Safety when reading Oracle data";
			this.chkUseTypeSafety.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbutUseMicrosoft);
			this.groupBox1.Controls.Add(this.rbutUseOracle);
			this.groupBox1.Location = new System.Drawing.Point(25, 15);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(530, 42);
			this.groupBox1.TabIndex = 80;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Choose connector technology";
			// 
			// rbutUseMicrosoft
			// 
			this.rbutUseMicrosoft.AutoSize = true;
			this.rbutUseMicrosoft.Location = new System.Drawing.Point(262, 16);
			this.rbutUseMicrosoft.Name = "rbutUseMicrosoft";
			this.rbutUseMicrosoft.Size = new System.Drawing.Size(263, 19);
			this.rbutUseMicrosoft.TabIndex = 1;
			this.rbutUseMicrosoft.TabStop = true;
			this.rbutUseMicrosoft.Text = "Use Microsoft Oracle connector (Deprecated)";
			this.rbutUseMicrosoft.UseVisualStyleBackColor = true;
			// 
			// rbutUseOracle
			// 
			this.rbutUseOracle.AutoSize = true;
			this.rbutUseOracle.Location = new System.Drawing.Point(22, 15);
			this.rbutUseOracle.Name = "rbutUseOracle";
			this.rbutUseOracle.Size = new System.Drawing.Size(188, 19);
			this.rbutUseOracle.TabIndex = 0;
			this.rbutUseOracle.TabStop = true;
			this.rbutUseOracle.Text = "Use Oracle Connector (default)";
			this.rbutUseOracle.UseVisualStyleBackColor = true;
			// 
			// ConnectorEditorOracle
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.ClientSize = new System.Drawing.Size(588, 464);
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnectorEditorOracle";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Connector Editor (Oracle)";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ConnectorEditorOracle_Closing);
			this.tabMain.ResumeLayout(false);
			this.tabPageACCPAC.ResumeLayout(false);
			this.tabPageACCPAC.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPageNotes.ResumeLayout(false);
			this.tabPageNotes.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		private void bnSQLTestConnection_Click(object sender, System.EventArgs e)
		{
			// Writes the edited fields into the connector before testing, so the test uses what is
			// on screen rather than what was loaded. A cancelled dialog still leaves these values
			// on the connector.
			saveData();
			// The result of testConnection on the connector's physical database selects which of
			// the two messages is shown.
			if (m_con.getPhysDB().testConnection()) 
			{
				MessageBox.Show("The connection was sucessful", "Test Connection", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				MessageBox.Show("The connection was NOT sucessful.\n Please check the TNSNAME alias, username and password.",
					"Test Connection", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private static log4net.ILog dlog = log4net.LogManager.GetLogger("debug."  + typeof(ConnectorEditorOracle).FullName );

		private void loadData()
		{
			edSQLServerName.Text = m_con.getBaseServerName();
			edSQLUserName.Text = m_con.getBaseLoginName();
			edSQLUserPwd.Text = m_con.getBasePassword();
            chkUseTypeSafety.Checked = m_con.getUseTypeSafety();
			rbutUseOracle.Checked =  m_con.getUseOracle();
			// The two radio buttons are set as exact opposites, so exactly one driver is selected
			// after loading.
			rbutUseMicrosoft.Checked = !m_con.getUseOracle();
			string lInstanceName = m_con.getBaseDatabaseName();
			// The timeout is shown as a plain integer string. saveData compares against this same
			// formatting, so unchanged text such as "180" for a timeout of 180 causes no write.
			this.edConTimeOut.Text = m_con.getConnectionTimeout().ToString();

			edNotes.SelectAll();

			string lNotes = m_con.getUserNotes();

			// When the stored notes are null or empty, edNotes keeps whatever text it already
			// held.
			if (!String.IsNullOrEmpty(lNotes))
			{
				// Lines end in "\r\n" or "\n"; blank lines are kept.
				var stringSeparators = new string[] {"\r\n", "\n"};
				// For "a\r\n\r\nb" the result is "a", "" and "b". "\r\n" is listed first, so at an
				// overlapping position it is matched whole and no stray "\r" is left.
				var result = lNotes.Split(stringSeparators, StringSplitOptions.None);
				this.edNotes.Lines = result;
			}
		}

		private void saveData()
		{
			// Server and login names are compared ignoring case, so a change only in letter case
			// is never written back.
			if (!edSQLServerName.Text.Equals(m_con.getBaseServerName(), StringComparison.OrdinalIgnoreCase))
			{
				m_con.setBaseServerName(edSQLServerName.Text);
			}
			if (!edSQLUserName.Text.Equals(m_con.getBaseLoginName(), StringComparison.OrdinalIgnoreCase))
			{
				m_con.setBaseLoginName(edSQLUserName.Text);
			}
			// The password comparison is case-sensitive, unlike the name fields, so any change in
			// case is saved.
			if (!edSQLUserPwd.Text.Equals(m_con.getBasePassword(), StringComparison.Ordinal))
			{
				m_con.setBasePassword(edSQLUserPwd.Text);
			}
			if (!this.edConTimeOut.Text.Equals(m_con.getConnectionTimeout().ToString(), StringComparison.OrdinalIgnoreCase))
			{
				// A timeout that is not a whole number is refused with a message and keeps its
				// value.
				m_con.setConnectionTimeout(readTimeout(this.edConTimeOut.Text, "connection", m_con.getConnectionTimeout()));
			}
            // These three settings are written every time, with no check for change.
            m_con.setUseTypeSafety(chkUseTypeSafety.Checked);
			// The driver choice comes only from rbutUseOracle. If neither button is checked, false
			// is stored.
			m_con.setUseOracle(rbutUseOracle.Checked);
			m_con.setUserNotes(edNotes.Text);
		}

		#region Accessor methods
		/// <summary>
		/// Returns null if setConnectorBase has never received a ConnectorOracle.
		/// </summary>
		public override com.peltatec.inaport.db.connectors.ConnectorBase getConnectorBase()
		{
			return m_con;
		}

        /// <summary>
        /// Set the connector we are editing.
        /// </summary>
        public override void setConnectorBase(com.peltatec.inaport.db.connectors.ConnectorBase con)
		{
            // Any other connector type is ignored and m_con stays unset; later saveData or test
            // calls then have no connector to work on.
            if (con is com.peltatec.inaport.db.connectors.ConnectorOracle)
			{
                // m_con must be assigned before loadData, because loadData reads every value from
                // it.
                m_con = (com.peltatec.inaport.db.connectors.ConnectorOracle) con;
				loadData();
			}
		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			cancelClose = false;
			// btnOK has DialogResult.OK, so the form closes after this handler returns, with the
			// values already saved.
			saveData();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			cancelClose = false;
			// No saveData call is made, so edits in the controls are not written to the connector
			// on cancel.
			Close();
		}

		private void ConnectorEditorOracle_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// cancelClose is never set to true in this class, so closing is never blocked here.
			e.Cancel = cancelClose;
		}	
	}
}
