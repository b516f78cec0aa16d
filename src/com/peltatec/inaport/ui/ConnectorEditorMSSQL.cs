/*
 * A Windows Forms dialog for viewing and changing a SQL Server connector's login, server,
 * database, timeouts, network library and reader options. setConnectorBase copies the incoming
 * connector, and loadState fills the controls from that copy. After that, the text and timeout
 * handlers write each change straight into the copy. The remaining options are copied in when
 * getConnectorBase is called. The database button opens a PhysDB on the copy to list the server's
 * databases, and picking one stores its name. OK and Cancel only set DialogResult, so the caller
 * decides whether to read the copy back.
 */
namespace com.peltatec.inaport.ui
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using com.peltatec.inaport;
    using com.peltatec.inaport.db;
    using com.peltatec.inaport.exceptions;
    using com.peltatec.inaport.db.connectors;
    using com.peltatec.utils;

    /// <summary>
    /// Dialog that edits a private deep copy of a SQL Server connector; the caller gets the edited
    /// copy back from getConnectorBase.
    /// </summary>
    public class ConnectorEditorMSSQL : ConnectorEditorBase
	{
        private Container components;
        private ComboBox cboSqlDatabases;
        private TextBox txtSqlServerName;
        private Button btnGetDataBase;
        private Label label13;
        private Button butOK;
        private Button butCancel;
        private Label label1;
        private Label label22;
        private GroupBox groupBox1;
        private RadioButton rbutSQLAuth;
        private RadioButton rbutWinAuth;
        private Label label10;
        private Label label9;
        private TextBox txtSqlUserPassword;
        private CheckBox chkUseDataReader;
        private Label label2;
        private ComboBox cboNetLib;
        private Label label3;
        private CheckBox chkIncludeTableSchemaInName;
        /// <summary>
        /// This copy is what every handler writes into and what getConnectorBase returns. It is
        /// null until setConnectorBase runs.
        /// </summary>
        protected ConnectorMSSQL m_con;
        private NumericUpDown updnConTimeout;
        private NumericUpDown updnCmdTimeout;
        private TextBox txtSQLUserName;
        /// <summary>
        /// Set only after loadState has filled every control; change handlers check it so that
        /// filling the controls does not write values back into m_con.
        /// </summary>
        private bool m_initComplete = false;

        /// <summary>
        /// The controls keep their designer defaults (data reader checked, both timeouts 0) until
        /// setConnectorBase loads a connector.
        /// </summary>
        public ConnectorEditorMSSQL() : base()
        {
            this.InitializeComponent();
            this.Icon = InaportGUIJS.getHandle().getIcon();
        }

        /// <summary>
        /// Components are disposed only on an explicit dispose; the base class then releases the
        /// form and its controls.
        /// </summary>
        protected override void  Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the edited copy. Before setConnectorBase has run, m_initComplete is false and
        /// m_con is still null, so null is returned.
        /// </summary>
        public override ConnectorBase getConnectorBase()
        {
            if (m_initComplete)
            {
                // The command timeout is not read here; it reaches m_con only through
                // updnCmdTimeout_ValueChanged. The maximum of 999999 fits in an int, so ToInt32
                // cannot overflow.
                this.m_con.setConnectionTimeout(Decimal.ToInt32(updnConTimeout.Value));
                // The data reader, net library and schema settings have no change handlers, so
                // this block is the only place they reach m_con.
                this.m_con.setUseDataReader(chkUseDataReader.Checked);
                this.m_con.setUseWinAuth(this.rbutWinAuth.Checked);
                // Assumes the net-library combo holds an IntToStr; if loadState matched no entry,
                // SelectedItem is null and this cast throws a NullReferenceException.
                this.m_con.setNetLib(((IntToStr)cboNetLib.SelectedItem).intNo);
                m_con.setUseTableSchemaInName(chkIncludeTableSchemaInName.Checked);
            }
            return this.m_con;
        }

        /// <summary>
        /// Only ConnectorMSSQL is accepted; any other connector type raises MVException 63018.
        /// Deep-copying means Cancel leaves the caller's connector untouched.
        /// </summary>
        public override void setConnectorBase(ConnectorBase con)
        {
            if (con is ConnectorMSSQL)
            {
                this.m_con = (ConnectorMSSQL)con.deepCopy();
                // Controls are filled from the copy, so edits never touch the caller's object
                // until the caller takes the copy back.
                this.loadState();
            }
            else
            {
                throw new MVException(MVErrors.CONED_MSSQL_NOTMSSQLCONNECTOR);
            }
        }

        private void loadState()
        {
            // Cleared first so that the change events raised by the assignments below write
            // nothing back, including when a second connector is loaded into the same dialog.
            this.m_initComplete = false;
            // Items are appended, not replaced, so calling setConnectorBase twice on one dialog
            // lists each net library twice.
            this.cboNetLib.Items.AddRange(DBEnums.SQLServerNetLibs);
            int netLib = this.m_con.getNetLib();
            // The scan does not stop at a match, so if two entries share an intNo, the last one
            // becomes the selection.
            foreach (IntToStr i2s in DBEnums.SQLServerNetLibs)
            {
                if (netLib == i2s.intNo)
                {
                    this.cboNetLib.SelectedItem = i2s;
                }
            }
            // Both radio buttons and the login fields are set explicitly here because the
            // rbutSQLAuth handler is not guarded and may already be toggling them while loading.
            if (this.m_con.getUseWinAuth())
            {
                this.rbutWinAuth.Checked = true;
                this.rbutSQLAuth.Checked = false;
                this.txtSQLUserName.Enabled = false;
                this.txtSqlUserPassword.Enabled = false;
            }
            else
            {
                this.rbutWinAuth.Checked = false;
                this.rbutSQLAuth.Checked = true;
                this.txtSQLUserName.Enabled = true;
                this.txtSqlUserPassword.Enabled = true;
            }
            // Null values from the connector leave the designer's empty text in place.
            string str = this.m_con.getBaseLoginName();
            if (str != null)
            {
                this.txtSQLUserName.Text = str;
            }
            str = this.m_con.getBasePassword();
            if (str != null)
            {
                this.txtSqlUserPassword.Text = str;
            }
            str = this.m_con.getBaseServerName();
            if (str != null)
            {
                this.txtSqlServerName.Text = str;
            }
            int num = this.m_con.getConnectionTimeout();
            // The NumericUpDown range is 0 to 999999; a stored timeout outside it makes this
            // assignment throw ArgumentOutOfRangeException.
            this.updnConTimeout.Value = new Decimal(num);
            num = m_con.getCommandTimeout();
            updnCmdTimeout.Value = new Decimal(num);
            // Overrides the designer's default of checked with the stored flag.
            this.chkUseDataReader.Checked = this.m_con.getUseDataReader();
            this.chkIncludeTableSchemaInName.Checked = this.m_con.getUseTableSchemaInName();
            // The database list stays disabled until it is fetched from the server; only the
            // stored name is shown as text.
            this.cboSqlDatabases.Enabled = false;
            str = this.m_con.getBaseDatabaseName();
            // An empty name is skipped like null, which leaves the combo blank.
            if ((str != null) && !(str.Equals("")))
            {
                this.cboSqlDatabases.Text = str;
            }
            // Set last; from here on, every guarded handler writes user edits into m_con.
            m_initComplete = true;
        }

        /// <summary>
        /// The whole text is copied on every change; typing "sa" calls setBaseLoginName twice,
        /// first with "s" and then with "sa". The password and server handlers work the same way.
        /// </summary>
        private void txtSqlUserName_TextChanged(object sender, EventArgs e)
        {
            if (this.m_initComplete)
            {
                this.m_con.setBaseLoginName(this.txtSQLUserName.Text);
            }
        }

        private void txtSqlUserPassword_TextChanged(object sender, EventArgs e)
        {
            if (this.m_initComplete)
            {
                this.m_con.setBasePassword(this.txtSqlUserPassword.Text);
            }
        }

        /// <summary>
        /// A new server name does not clear the fetched database list or the stored database name.
        /// </summary>
        private void txtSqlServerName_TextChanged(object sender, EventArgs e)
        {
            if (this.m_initComplete)
            {
                this.m_con.setBaseServerName(this.txtSqlServerName.Text);
            }
        }

        /// <summary>
        /// DecimalPlaces is left at its default of 0, so the value is a whole number and ToInt32
        /// loses nothing.
        /// </summary>
        private void updnTimeout_ValueChanged(object sender, EventArgs e)
        {
            if (this.m_initComplete)
            {
                this.m_con.setConnectionTimeout(Decimal.ToInt32(this.updnConTimeout.Value));
            }
        }

        private void updnCmdTimeout_ValueChanged(object sender, EventArgs e)
        {
            if (m_initComplete)
            {
                m_con.setCommandTimeout(Decimal.ToInt32(this.updnCmdTimeout.Value));
            }
        }

        /// <summary>
        /// Only enables or disables the login fields; the auth mode itself is written to m_con when
        /// the database list is fetched or the editor's values are read.
        /// </summary>
        private void rbutSQLAuth_CheckedChanged(object sender, EventArgs e)
        {
            // rbutWinAuth has no handler of its own. Both buttons share groupBox1, so checking
            // either one unchecks the other, and this handler runs on both transitions.
            this.txtSQLUserName.Enabled = this.rbutSQLAuth.Checked;
            this.txtSqlUserPassword.Enabled = this.rbutSQLAuth.Checked;
        }

        /// <summary>
        /// Pushes the current auth choice first so the list query logs in the way the dialog shows.
        /// Server, login and password are already in m_con through their change handlers.
        /// </summary>
        private void btnGetDataBase_Click(object sender, EventArgs e)
        {
            try
            {
                this.m_con.setUseWinAuth(this.rbutWinAuth.Checked);
                // The connection is built from the in-dialog copy, so the list reflects the
                // server, login and auth mode currently shown, not the caller's saved settings.
                PhysDB db = new PhysDB(this.m_con);
                // Each IntToStr returned here carries the database name in intStr, which
                // cboSqlDatabases_SelectedIndexChanged later stores.
                IntToStr[] databaseSet = db.getDatabaseSet();
                // If getDatabaseSet throws, close is skipped and the existing list and enabled
                // state are left as they were.
                db.close();
                // The list is cleared before adding, so repeated fetches replace it instead of
                // appending duplicates.
                this.cboSqlDatabases.Items.Clear();
                this.cboSqlDatabases.Items.AddRange(databaseSet);
                this.cboSqlDatabases.Enabled = true;
            }
            catch (MVException exception)
            {
                // MVException is caught before Exception because C# rejects a catch for a derived
                // type placed after its base. It reports its own message text through
                // getErrMsgStr.
                MessageBox.Show(("Error when trying to retrieve the database list" + Environment.NewLine) + exception.getErrMsgStr(), "Retrieving DataBase List", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception exception2)
            {
                MessageBox.Show(("Error when trying to retrieve the database list" + Environment.NewLine) + exception2.Message, "Retrieving DataBase List", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Only a pick from the fetched list updates the database name; text typed into the combo
        /// is not stored.
        /// </summary>
        private void cboSqlDatabases_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast holds because the only items ever added are the IntToStr array from
            // getDatabaseSet. SelectedItem is null when no entry is selected.
            IntToStr selectedItem = (IntToStr)this.cboSqlDatabases.SelectedItem;
            if (selectedItem != null)
            {
                this.m_con.setBaseDatabaseName(selectedItem.intStr);
            }
        }

        /// <summary>
        /// Builds and places the controls and wires the handlers. Only the text boxes, the
        /// timeouts, rbutSQLAuth, the database combo and the fetch button are wired; OK and Cancel
        /// close the dialog through their DialogResult. Each timeout's Maximum is built from the
        /// four int parts of a decimal, giving 999999.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboSqlDatabases = new System.Windows.Forms.ComboBox();
            this.txtSqlServerName = new System.Windows.Forms.TextBox();
            this.btnGetDataBase = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbutSQLAuth = new System.Windows.Forms.RadioButton();
            this.rbutWinAuth = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtSqlUserPassword = new System.Windows.Forms.TextBox();
            this.txtSQLUserName = new System.Windows.Forms.TextBox();
            this.chkUseDataReader = new System.Windows.Forms.CheckBox();
            this.chkIncludeTableSchemaInName = new System.Windows.Forms.CheckBox();
            this.updnConTimeout = new System.Windows.Forms.NumericUpDown();
            this.updnCmdTimeout = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.cboNetLib = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.updnConTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnCmdTimeout)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // updnConTimeout
            // 
            this.updnConTimeout.Location = new System.Drawing.Point(264, 263);
            this.updnConTimeout.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.updnConTimeout.Name = "updnConTimeout";
            this.updnConTimeout.Size = new System.Drawing.Size(168, 20);
            this.updnConTimeout.TabIndex = 13;
            this.updnConTimeout.ValueChanged += new System.EventHandler(this.updnTimeout_ValueChanged);
            // 
            // updnCmdTimeout
            // 
            this.updnCmdTimeout.Location = new System.Drawing.Point(264, 289);
            this.updnCmdTimeout.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.updnCmdTimeout.Name = "updnCmdTimeout";
            this.updnCmdTimeout.Size = new System.Drawing.Size(168, 20);
            this.updnCmdTimeout.TabIndex = 87;
            this.updnCmdTimeout.ValueChanged += new System.EventHandler(this.updnCmdTimeout_ValueChanged);
            // 
            // cboSqlDatabases
            // 
            this.cboSqlDatabases.Location = new System.Drawing.Point(141, 222);
            this.cboSqlDatabases.Name = "cboSqlDatabases";
            this.cboSqlDatabases.Size = new System.Drawing.Size(291, 21);
            this.cboSqlDatabases.TabIndex = 5;
            this.cboSqlDatabases.SelectedIndexChanged += new System.EventHandler(this.cboSqlDatabases_SelectedIndexChanged);
            // 
            // txtSqlServerName
            // 
            this.txtSqlServerName.Location = new System.Drawing.Point(128, 32);
            this.txtSqlServerName.Name = "txtSqlServerName";
            this.txtSqlServerName.Size = new System.Drawing.Size(304, 20);
            this.txtSqlServerName.TabIndex = 1;
            this.txtSqlServerName.TextChanged += new System.EventHandler(this.txtSqlServerName_TextChanged);
            // 
            // btnGetDataBase
            // 
            this.btnGetDataBase.Location = new System.Drawing.Point(141, 190);
            this.btnGetDataBase.Name = "btnGetDataBase";
            this.btnGetDataBase.Size = new System.Drawing.Size(291, 24);
            this.btnGetDataBase.TabIndex = 4;
            this.btnGetDataBase.Text = "Get Databases then select";
            this.btnGetDataBase.Click += new System.EventHandler(this.btnGetDataBase_Click);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(29, 32);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(80, 23);
            this.label13.TabIndex = 10;
            this.label13.Text = "Server Name";
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.Location = new System.Drawing.Point(264, 442);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(80, 24);
            this.butOK.TabIndex = 6;
            this.butOK.Text = "OK";
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(360, 442);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(72, 24);
            this.butCancel.TabIndex = 7;
            this.butCancel.Text = "Cancel";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(32, 265);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(109, 16);
            this.label1.TabIndex = 12;
            this.label1.Text = "Connection Timeout";
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(29, 226);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(96, 16);
            this.label22.TabIndex = 14;
            this.label22.Text = "Database";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbutSQLAuth);
            this.groupBox1.Controls.Add(this.rbutWinAuth);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.txtSqlUserPassword);
            this.groupBox1.Controls.Add(this.txtSQLUserName);
            this.groupBox1.Location = new System.Drawing.Point(19, 68);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(427, 105);
            this.groupBox1.TabIndex = 84;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SQL Login";
            // 
            // rbutSQLAuth
            // 
            this.rbutSQLAuth.AutoSize = true;
            this.rbutSQLAuth.Location = new System.Drawing.Point(23, 43);
            this.rbutSQLAuth.Name = "rbutSQLAuth";
            this.rbutSQLAuth.Size = new System.Drawing.Size(151, 17);
            this.rbutSQLAuth.TabIndex = 75;
            this.rbutSQLAuth.TabStop = true;
            this.rbutSQLAuth.Text = "SQL Server Authentication";
            this.rbutSQLAuth.UseVisualStyleBackColor = true;
            this.rbutSQLAuth.CheckedChanged += new System.EventHandler(this.rbutSQLAuth_CheckedChanged);
            // 
            // rbutWinAuth
            // 
            this.rbutWinAuth.AutoSize = true;
            this.rbutWinAuth.Location = new System.Drawing.Point(23, 20);
            this.rbutWinAuth.Name = "rbutWinAuth";
            this.rbutWinAuth.Size = new System.Drawing.Size(140, 17);
            this.rbutWinAuth.TabIndex = 74;
            this.rbutWinAuth.TabStop = true;
            this.rbutWinAuth.Text = "Windows Authentication";
            this.rbutWinAuth.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(194, 69);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(56, 16);
            this.label10.TabIndex = 73;
            this.label10.Text = "Password";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(192, 46);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(64, 16);
            this.label9.TabIndex = 72;
            this.label9.Text = "User Name";
            // 
            // txtSqlUserPassword
            // 
            this.txtSqlUserPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSqlUserPassword.Location = new System.Drawing.Point(272, 65);
            this.txtSqlUserPassword.Name = "txtSqlUserPassword";
            this.txtSqlUserPassword.PasswordChar = '*';
            this.txtSqlUserPassword.Size = new System.Drawing.Size(141, 20);
            this.txtSqlUserPassword.TabIndex = 71;
            this.txtSqlUserPassword.TextChanged += new System.EventHandler(this.txtSqlUserPassword_TextChanged);
            // 
            // txtSQLUserName
            // 
            this.txtSQLUserName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSQLUserName.Location = new System.Drawing.Point(272, 42);
            this.txtSQLUserName.Name = "txtSQLUserName";
            this.txtSQLUserName.Size = new System.Drawing.Size(141, 20);
            this.txtSQLUserName.TabIndex = 70;
            this.txtSQLUserName.TextChanged += new System.EventHandler(this.txtSqlUserName_TextChanged);
            // 
            // chkUseDataReader
            // 
            this.chkUseDataReader.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkUseDataReader.Checked = true;
            this.chkUseDataReader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseDataReader.Location = new System.Drawing.Point(32, 353);
            this.chkUseDataReader.Name = "chkUseDataReader";
            this.chkUseDataReader.Size = new System.Drawing.Size(400, 22);
            this.chkUseDataReader.TabIndex = 85;
            this.chkUseDataReader.Text = "Use Data Reader for Source data";
            this.chkUseDataReader.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(32, 291);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(109, 16);
            this.label2.TabIndex = 86;
            this.label2.Text = "Command Timeout";
            // 
            // cboNetLib
            // 
            this.cboNetLib.FormattingEnabled = true;
            this.cboNetLib.Location = new System.Drawing.Point(264, 317);
            this.cboNetLib.Name = "cboSSLMode";
            this.cboNetLib.Size = new System.Drawing.Size(167, 21);
            this.cboNetLib.TabIndex = 88;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(32, 320);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(216, 13);
            this.label3.TabIndex = 89;
            this.label3.Text = "Select Network Library (normally use default)";
            // 
            // chkIncludeTableSchemaInName
            // 
            this.chkIncludeTableSchemaInName.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkIncludeTableSchemaInName.Location = new System.Drawing.Point(35, 381);
            this.chkIncludeTableSchemaInName.Name = "chkIncludeTableSchemaInName";
            this.chkIncludeTableSchemaInName.Size = new System.Drawing.Size(396, 24);
            this.chkIncludeTableSchemaInName.TabIndex = 91;
            this.chkIncludeTableSchemaInName.Text = "Include Schema name in Table name";
            this.chkIncludeTableSchemaInName.UseVisualStyleBackColor = true;
            // 
            // ConnectorEditorMSSQL
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(463, 478);
            this.Controls.Add(this.chkIncludeTableSchemaInName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cboNetLib);
            this.Controls.Add(this.updnCmdTimeout);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.chkUseDataReader);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.updnConTimeout);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.cboSqlDatabases);
            this.Controls.Add(this.txtSqlServerName);
            this.Controls.Add(this.btnGetDataBase);
            this.Controls.Add(this.label13);
            this.Name = "ConnectorEditorMSSQL";
            this.Tag = "CSH:ce_sql";
            this.Text = "Microsoft SQL Server Connector Editor";
            ((System.ComponentModel.ISupportInitialize)(this.updnConTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnCmdTimeout)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
