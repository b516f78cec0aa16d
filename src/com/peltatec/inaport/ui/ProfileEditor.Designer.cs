using System.Drawing;
using System.Windows.Forms;

namespace com.peltatec.inaport.ui
{
    partial class ProfileEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabMain = new System.Windows.Forms.TabControl();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.tabSource = new System.Windows.Forms.TabPage();
            this.tabMap = new System.Windows.Forms.TabPage();
            this.tabLog = new System.Windows.Forms.TabPage();
            this.tabChain = new System.Windows.Forms.TabPage();
            this.lblSrcCon = new System.Windows.Forms.Label();
            this.txtSrcCon = new System.Windows.Forms.TextBox();
            this.lblTargCon = new System.Windows.Forms.Label();
            this.txtTargCon = new System.Windows.Forms.TextBox();
            this.lblSrcTable = new System.Windows.Forms.Label();
            this.txtSrcTable = new System.Windows.Forms.TextBox();
            this.lblSrcSQL = new System.Windows.Forms.Label();
            this.txtSrcSQL = new System.Windows.Forms.TextBox();
            this.lblMapTargTables = new System.Windows.Forms.Label();
            this.cboMapTargTables = new System.Windows.Forms.ComboBox();
            this.butMapAddTable = new System.Windows.Forms.Button();
            this.butMapDelTable = new System.Windows.Forms.Button();
            this.tvwMap = new System.Windows.Forms.TreeView();
            this.pnlMapNode = new System.Windows.Forms.Panel();
            this.chkLogEnabled = new System.Windows.Forms.CheckBox();
            this.lblLogFile = new System.Windows.Forms.Label();
            this.txtLogFile = new System.Windows.Forms.TextBox();
            this.butLogFileBrowse = new System.Windows.Forms.Button();
            this.lblLogFileOp = new System.Windows.Forms.Label();
            this.cboLogFileOp = new System.Windows.Forms.ComboBox();
            this.chkAppendLog = new System.Windows.Forms.CheckBox();
            this.chkLogEmailEnabled = new System.Windows.Forms.CheckBox();
            this.lblLogEmailAction = new System.Windows.Forms.Label();
            this.cboLogEmailAction = new System.Windows.Forms.ComboBox();
            this.chkLogEmailAttach = new System.Windows.Forms.CheckBox();
            this.lblLogEmailTo = new System.Windows.Forms.Label();
            this.txtLogEmailTo = new System.Windows.Forms.TextBox();
            this.lblLogEmailFrom = new System.Windows.Forms.Label();
            this.txtLogEmailFrom = new System.Windows.Forms.TextBox();
            this.lblLogEmailCC = new System.Windows.Forms.Label();
            this.txtLogEmailCC = new System.Windows.Forms.TextBox();
            this.lblLogEmailSubject = new System.Windows.Forms.Label();
            this.txtLogEmailSubject = new System.Windows.Forms.TextBox();
            this.chkTransLogging = new System.Windows.Forms.CheckBox();
            this.grpTransFreq = new System.Windows.Forms.GroupBox();
            this.lblCommitRows = new System.Windows.Forms.Label();
            this.updnCommitRows = new System.Windows.Forms.NumericUpDown();
            this.chkChain = new System.Windows.Forms.CheckBox();
            this.txtChain = new System.Windows.Forms.TextBox();
            this.butChain = new System.Windows.Forms.Button();
            this.chkNoChainOnError = new System.Windows.Forms.CheckBox();
            this.tabMain.SuspendLayout();
            this.tabSource.SuspendLayout();
            this.tabMap.SuspendLayout();
            this.tabLog.SuspendLayout();
            this.tabChain.SuspendLayout();
            this.pnlMapNode.SuspendLayout();
            this.grpTransFreq.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnCommitRows)).BeginInit();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabSource);
            this.tabMain.Controls.Add(this.tabMap);
            this.tabMain.Controls.Add(this.tabLog);
            this.tabMain.Controls.Add(this.tabChain);
            this.tabMain.Location = new System.Drawing.Point(8, 8);
            this.tabMain.Name = "tabMain";
            this.tabMain.Size = new System.Drawing.Size(676, 470);
            this.tabMain.TabIndex = 0;
            this.tabMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabMain.Selecting += new TabControlCancelEventHandler(this.tabMain_Selecting);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(508, 486);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(80, 24);
            this.butOK.TabIndex = 1;
            this.butOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.butOK.Text = "OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(604, 486);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(80, 24);
            this.butCancel.TabIndex = 2;
            this.butCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.butCancel.DialogResult = DialogResult.Cancel;
            this.butCancel.Text = "Cancel";
            // 
            // tabSource
            // 
            this.tabSource.Controls.Add(this.lblSrcCon);
            this.tabSource.Controls.Add(this.txtSrcCon);
            this.tabSource.Controls.Add(this.lblTargCon);
            this.tabSource.Controls.Add(this.txtTargCon);
            this.tabSource.Controls.Add(this.lblSrcTable);
            this.tabSource.Controls.Add(this.txtSrcTable);
            this.tabSource.Controls.Add(this.lblSrcSQL);
            this.tabSource.Controls.Add(this.txtSrcSQL);
            this.tabSource.Location = new System.Drawing.Point(4, 22);
            this.tabSource.Name = "tabSource";
            this.tabSource.Size = new System.Drawing.Size(668, 444);
            this.tabSource.Text = "Source and Target";
            // 
            // tabMap
            // 
            this.tabMap.Controls.Add(this.lblMapTargTables);
            this.tabMap.Controls.Add(this.cboMapTargTables);
            this.tabMap.Controls.Add(this.butMapAddTable);
            this.tabMap.Controls.Add(this.butMapDelTable);
            this.tabMap.Controls.Add(this.tvwMap);
            this.tabMap.Controls.Add(this.pnlMapNode);
            this.tabMap.Location = new System.Drawing.Point(4, 22);
            this.tabMap.Name = "tabMap";
            this.tabMap.Size = new System.Drawing.Size(668, 444);
            this.tabMap.Text = "Map";
            this.tabMap.Enter += new System.EventHandler(this.tabMap_Enter);
            // 
            // tabLog
            // 
            this.tabLog.Controls.Add(this.chkLogEnabled);
            this.tabLog.Controls.Add(this.lblLogFile);
            this.tabLog.Controls.Add(this.txtLogFile);
            this.tabLog.Controls.Add(this.butLogFileBrowse);
            this.tabLog.Controls.Add(this.lblLogFileOp);
            this.tabLog.Controls.Add(this.cboLogFileOp);
            this.tabLog.Controls.Add(this.chkAppendLog);
            this.tabLog.Controls.Add(this.chkLogEmailEnabled);
            this.tabLog.Controls.Add(this.lblLogEmailAction);
            this.tabLog.Controls.Add(this.cboLogEmailAction);
            this.tabLog.Controls.Add(this.chkLogEmailAttach);
            this.tabLog.Controls.Add(this.lblLogEmailTo);
            this.tabLog.Controls.Add(this.txtLogEmailTo);
            this.tabLog.Controls.Add(this.lblLogEmailFrom);
            this.tabLog.Controls.Add(this.txtLogEmailFrom);
            this.tabLog.Controls.Add(this.lblLogEmailCC);
            this.tabLog.Controls.Add(this.txtLogEmailCC);
            this.tabLog.Controls.Add(this.lblLogEmailSubject);
            this.tabLog.Controls.Add(this.txtLogEmailSubject);
            this.tabLog.Controls.Add(this.chkTransLogging);
            this.tabLog.Controls.Add(this.grpTransFreq);
            this.tabLog.Location = new System.Drawing.Point(4, 22);
            this.tabLog.Name = "tabLog";
            this.tabLog.Size = new System.Drawing.Size(668, 444);
            this.tabLog.Text = "Logging";
            // 
            // tabChain
            // 
            this.tabChain.Controls.Add(this.chkChain);
            this.tabChain.Controls.Add(this.txtChain);
            this.tabChain.Controls.Add(this.butChain);
            this.tabChain.Controls.Add(this.chkNoChainOnError);
            this.tabChain.Location = new System.Drawing.Point(4, 22);
            this.tabChain.Name = "tabChain";
            this.tabChain.Size = new System.Drawing.Size(668, 444);
            this.tabChain.Text = "Chaining";
            // 
            // lblSrcCon
            // 
            this.lblSrcCon.Location = new System.Drawing.Point(12, 16);
            this.lblSrcCon.Name = "lblSrcCon";
            this.lblSrcCon.Size = new System.Drawing.Size(130, 18);
            this.lblSrcCon.Text = "Source connector";
            // 
            // txtSrcCon
            // 
            this.txtSrcCon.Location = new System.Drawing.Point(150, 13);
            this.txtSrcCon.Name = "txtSrcCon";
            this.txtSrcCon.Size = new System.Drawing.Size(300, 20);
            this.txtSrcCon.TabIndex = 3;
            // 
            // lblTargCon
            // 
            this.lblTargCon.Location = new System.Drawing.Point(12, 46);
            this.lblTargCon.Name = "lblTargCon";
            this.lblTargCon.Size = new System.Drawing.Size(130, 18);
            this.lblTargCon.Text = "Target connector";
            // 
            // txtTargCon
            // 
            this.txtTargCon.Location = new System.Drawing.Point(150, 43);
            this.txtTargCon.Name = "txtTargCon";
            this.txtTargCon.Size = new System.Drawing.Size(300, 20);
            this.txtTargCon.TabIndex = 4;
            // 
            // lblSrcTable
            // 
            this.lblSrcTable.Location = new System.Drawing.Point(12, 84);
            this.lblSrcTable.Name = "lblSrcTable";
            this.lblSrcTable.Size = new System.Drawing.Size(130, 18);
            this.lblSrcTable.Text = "Source table or file";
            // 
            // txtSrcTable
            // 
            this.txtSrcTable.Location = new System.Drawing.Point(150, 81);
            this.txtSrcTable.Name = "txtSrcTable";
            this.txtSrcTable.Size = new System.Drawing.Size(500, 20);
            this.txtSrcTable.TabIndex = 5;
            // 
            // lblSrcSQL
            // 
            this.lblSrcSQL.Location = new System.Drawing.Point(12, 114);
            this.lblSrcSQL.Name = "lblSrcSQL";
            this.lblSrcSQL.Size = new System.Drawing.Size(130, 18);
            this.lblSrcSQL.Text = "Source SQL";
            // 
            // txtSrcSQL
            // 
            this.txtSrcSQL.Location = new System.Drawing.Point(150, 111);
            this.txtSrcSQL.Name = "txtSrcSQL";
            this.txtSrcSQL.Size = new System.Drawing.Size(500, 150);
            this.txtSrcSQL.TabIndex = 6;
            this.txtSrcSQL.Multiline = true;
            this.txtSrcSQL.ScrollBars = ScrollBars.Vertical;
            // 
            // lblMapTargTables
            // 
            this.lblMapTargTables.Location = new System.Drawing.Point(8, 12);
            this.lblMapTargTables.Name = "lblMapTargTables";
            this.lblMapTargTables.Size = new System.Drawing.Size(90, 18);
            this.lblMapTargTables.Text = "Target table";
            // 
            // cboMapTargTables
            // 
            this.cboMapTargTables.Location = new System.Drawing.Point(100, 9);
            this.cboMapTargTables.Name = "cboMapTargTables";
            this.cboMapTargTables.Size = new System.Drawing.Size(240, 21);
            this.cboMapTargTables.TabIndex = 8;
            this.cboMapTargTables.DropDownStyle = ComboBoxStyle.DropDown;
            // 
            // butMapAddTable
            // 
            this.butMapAddTable.Location = new System.Drawing.Point(350, 8);
            this.butMapAddTable.Name = "butMapAddTable";
            this.butMapAddTable.Size = new System.Drawing.Size(100, 23);
            this.butMapAddTable.TabIndex = 9;
            this.butMapAddTable.Text = "Add table";
            this.butMapAddTable.Click += new System.EventHandler(this.butMapAddTable_Click);
            // 
            // butMapDelTable
            // 
            this.butMapDelTable.Location = new System.Drawing.Point(456, 8);
            this.butMapDelTable.Name = "butMapDelTable";
            this.butMapDelTable.Size = new System.Drawing.Size(110, 23);
            this.butMapDelTable.TabIndex = 10;
            this.butMapDelTable.Text = "Remove table";
            this.butMapDelTable.Click += new System.EventHandler(this.butMapDelTable_Click);
            // 
            // tvwMap
            // 
            this.tvwMap.Location = new System.Drawing.Point(8, 40);
            this.tvwMap.Name = "tvwMap";
            this.tvwMap.Size = new System.Drawing.Size(200, 396);
            this.tvwMap.TabIndex = 11;
            this.tvwMap.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.tvwMap.HideSelection = false;
            this.tvwMap.AfterSelect += new TreeViewEventHandler(this.tvwMap_AfterSelect);
            // 
            // pnlMapNode
            // 
            this.pnlMapNode.Location = new System.Drawing.Point(214, 40);
            this.pnlMapNode.Name = "pnlMapNode";
            this.pnlMapNode.Size = new System.Drawing.Size(446, 396);
            this.pnlMapNode.TabIndex = 12;
            this.pnlMapNode.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // chkLogEnabled
            // 
            this.chkLogEnabled.Location = new System.Drawing.Point(12, 10);
            this.chkLogEnabled.Name = "chkLogEnabled";
            this.chkLogEnabled.Size = new System.Drawing.Size(300, 20);
            this.chkLogEnabled.TabIndex = 13;
            this.chkLogEnabled.Text = "Log the run to a file";
            // 
            // lblLogFile
            // 
            this.lblLogFile.Location = new System.Drawing.Point(12, 40);
            this.lblLogFile.Name = "lblLogFile";
            this.lblLogFile.Size = new System.Drawing.Size(100, 18);
            this.lblLogFile.Text = "Log file";
            // 
            // txtLogFile
            // 
            this.txtLogFile.Location = new System.Drawing.Point(120, 37);
            this.txtLogFile.Name = "txtLogFile";
            this.txtLogFile.Size = new System.Drawing.Size(440, 20);
            this.txtLogFile.TabIndex = 14;
            // 
            // butLogFileBrowse
            // 
            this.butLogFileBrowse.Location = new System.Drawing.Point(566, 35);
            this.butLogFileBrowse.Name = "butLogFileBrowse";
            this.butLogFileBrowse.Size = new System.Drawing.Size(80, 23);
            this.butLogFileBrowse.TabIndex = 15;
            this.butLogFileBrowse.Text = "Browse...";
            this.butLogFileBrowse.Click += new System.EventHandler(this.butLogFileBrowse_Click);
            // 
            // lblLogFileOp
            // 
            this.lblLogFileOp.Location = new System.Drawing.Point(12, 68);
            this.lblLogFileOp.Name = "lblLogFileOp";
            this.lblLogFileOp.Size = new System.Drawing.Size(100, 18);
            this.lblLogFileOp.Text = "Log";
            // 
            // cboLogFileOp
            // 
            this.cboLogFileOp.Location = new System.Drawing.Point(120, 65);
            this.cboLogFileOp.Name = "cboLogFileOp";
            this.cboLogFileOp.Size = new System.Drawing.Size(300, 21);
            this.cboLogFileOp.TabIndex = 16;
            this.cboLogFileOp.DropDownStyle = ComboBoxStyle.DropDownList;
            // 
            // chkAppendLog
            // 
            this.chkAppendLog.Location = new System.Drawing.Point(430, 66);
            this.chkAppendLog.Name = "chkAppendLog";
            this.chkAppendLog.Size = new System.Drawing.Size(200, 20);
            this.chkAppendLog.TabIndex = 17;
            this.chkAppendLog.Text = "Append to the log file";
            // 
            // chkLogEmailEnabled
            // 
            this.chkLogEmailEnabled.Location = new System.Drawing.Point(12, 104);
            this.chkLogEmailEnabled.Name = "chkLogEmailEnabled";
            this.chkLogEmailEnabled.Size = new System.Drawing.Size(300, 20);
            this.chkLogEmailEnabled.TabIndex = 18;
            this.chkLogEmailEnabled.Text = "Email the log";
            // 
            // lblLogEmailAction
            // 
            this.lblLogEmailAction.Location = new System.Drawing.Point(12, 134);
            this.lblLogEmailAction.Name = "lblLogEmailAction";
            this.lblLogEmailAction.Size = new System.Drawing.Size(100, 18);
            this.lblLogEmailAction.Text = "When";
            // 
            // cboLogEmailAction
            // 
            this.cboLogEmailAction.Location = new System.Drawing.Point(120, 131);
            this.cboLogEmailAction.Name = "cboLogEmailAction";
            this.cboLogEmailAction.Size = new System.Drawing.Size(300, 21);
            this.cboLogEmailAction.TabIndex = 19;
            this.cboLogEmailAction.DropDownStyle = ComboBoxStyle.DropDownList;
            // 
            // chkLogEmailAttach
            // 
            this.chkLogEmailAttach.Location = new System.Drawing.Point(430, 132);
            this.chkLogEmailAttach.Name = "chkLogEmailAttach";
            this.chkLogEmailAttach.Size = new System.Drawing.Size(200, 20);
            this.chkLogEmailAttach.TabIndex = 20;
            this.chkLogEmailAttach.Text = "Attach the log file";
            // 
            // lblLogEmailTo
            // 
            this.lblLogEmailTo.Location = new System.Drawing.Point(12, 162);
            this.lblLogEmailTo.Name = "lblLogEmailTo";
            this.lblLogEmailTo.Size = new System.Drawing.Size(100, 18);
            this.lblLogEmailTo.Text = "To";
            // 
            // txtLogEmailTo
            // 
            this.txtLogEmailTo.Location = new System.Drawing.Point(120, 159);
            this.txtLogEmailTo.Name = "txtLogEmailTo";
            this.txtLogEmailTo.Size = new System.Drawing.Size(440, 20);
            this.txtLogEmailTo.TabIndex = 21;
            // 
            // lblLogEmailFrom
            // 
            this.lblLogEmailFrom.Location = new System.Drawing.Point(12, 188);
            this.lblLogEmailFrom.Name = "lblLogEmailFrom";
            this.lblLogEmailFrom.Size = new System.Drawing.Size(100, 18);
            this.lblLogEmailFrom.Text = "From";
            // 
            // txtLogEmailFrom
            // 
            this.txtLogEmailFrom.Location = new System.Drawing.Point(120, 185);
            this.txtLogEmailFrom.Name = "txtLogEmailFrom";
            this.txtLogEmailFrom.Size = new System.Drawing.Size(440, 20);
            this.txtLogEmailFrom.TabIndex = 22;
            // 
            // lblLogEmailCC
            // 
            this.lblLogEmailCC.Location = new System.Drawing.Point(12, 214);
            this.lblLogEmailCC.Name = "lblLogEmailCC";
            this.lblLogEmailCC.Size = new System.Drawing.Size(100, 18);
            this.lblLogEmailCC.Text = "CC";
            // 
            // txtLogEmailCC
            // 
            this.txtLogEmailCC.Location = new System.Drawing.Point(120, 211);
            this.txtLogEmailCC.Name = "txtLogEmailCC";
            this.txtLogEmailCC.Size = new System.Drawing.Size(440, 20);
            this.txtLogEmailCC.TabIndex = 23;
            // 
            // lblLogEmailSubject
            // 
            this.lblLogEmailSubject.Location = new System.Drawing.Point(12, 240);
            this.lblLogEmailSubject.Name = "lblLogEmailSubject";
            this.lblLogEmailSubject.Size = new System.Drawing.Size(100, 18);
            this.lblLogEmailSubject.Text = "Subject";
            // 
            // txtLogEmailSubject
            // 
            this.txtLogEmailSubject.Location = new System.Drawing.Point(120, 237);
            this.txtLogEmailSubject.Name = "txtLogEmailSubject";
            this.txtLogEmailSubject.Size = new System.Drawing.Size(440, 20);
            this.txtLogEmailSubject.TabIndex = 24;
            // 
            // chkTransLogging
            // 
            this.chkTransLogging.Location = new System.Drawing.Point(12, 280);
            this.chkTransLogging.Name = "chkTransLogging";
            this.chkTransLogging.Size = new System.Drawing.Size(300, 20);
            this.chkTransLogging.TabIndex = 25;
            this.chkTransLogging.Text = "Use transactions";
            this.chkTransLogging.CheckedChanged += new System.EventHandler(this.chkTransLogging_CheckedChanged);
            // 
            // grpTransFreq
            // 
            this.grpTransFreq.Controls.Add(this.lblCommitRows);
            this.grpTransFreq.Controls.Add(this.updnCommitRows);
            this.grpTransFreq.Location = new System.Drawing.Point(12, 306);
            this.grpTransFreq.Name = "grpTransFreq";
            this.grpTransFreq.Size = new System.Drawing.Size(300, 56);
            this.grpTransFreq.TabIndex = 26;
            this.grpTransFreq.Text = "Commit";
            // 
            // lblCommitRows
            // 
            this.lblCommitRows.Location = new System.Drawing.Point(10, 24);
            this.lblCommitRows.Name = "lblCommitRows";
            this.lblCommitRows.Size = new System.Drawing.Size(130, 18);
            this.lblCommitRows.Text = "Rows per transaction";
            // 
            // updnCommitRows
            // 
            this.updnCommitRows.Location = new System.Drawing.Point(150, 22);
            this.updnCommitRows.Name = "updnCommitRows";
            this.updnCommitRows.Size = new System.Drawing.Size(100, 20);
            this.updnCommitRows.TabIndex = 27;
            this.updnCommitRows.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            // 
            // chkChain
            // 
            this.chkChain.Location = new System.Drawing.Point(12, 14);
            this.chkChain.Name = "chkChain";
            this.chkChain.Size = new System.Drawing.Size(400, 20);
            this.chkChain.TabIndex = 28;
            this.chkChain.Text = "Run another profile when this one ends";
            this.chkChain.CheckedChanged += new System.EventHandler(this.chkChain_CheckedChanged);
            // 
            // txtChain
            // 
            this.txtChain.Location = new System.Drawing.Point(30, 42);
            this.txtChain.Name = "txtChain";
            this.txtChain.Size = new System.Drawing.Size(520, 20);
            this.txtChain.TabIndex = 29;
            // 
            // butChain
            // 
            this.butChain.Location = new System.Drawing.Point(556, 40);
            this.butChain.Name = "butChain";
            this.butChain.Size = new System.Drawing.Size(80, 23);
            this.butChain.TabIndex = 30;
            this.butChain.Text = "Browse...";
            this.butChain.Click += new System.EventHandler(this.butChain_Click);
            // 
            // chkNoChainOnError
            // 
            this.chkNoChainOnError.Location = new System.Drawing.Point(30, 72);
            this.chkNoChainOnError.Name = "chkNoChainOnError";
            this.chkNoChainOnError.Size = new System.Drawing.Size(400, 20);
            this.chkNoChainOnError.TabIndex = 31;
            this.chkNoChainOnError.Text = "Do not run it when this run stops on errors";
            // 
            // ProfileEditor
            // 
            this.AcceptButton = this.butOK;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(692, 518);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butCancel);
            this.Name = "ProfileEditor";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Tag = "CSH:profile_editor";
            this.Text = "Profile Editor";
            this.FormClosed += new FormClosedEventHandler(this.ProfileEditor_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.updnCommitRows)).EndInit();
            this.grpTransFreq.ResumeLayout(false);
            this.grpTransFreq.PerformLayout();
            this.pnlMapNode.ResumeLayout(false);
            this.tabChain.ResumeLayout(false);
            this.tabChain.PerformLayout();
            this.tabLog.ResumeLayout(false);
            this.tabLog.PerformLayout();
            this.tabMap.ResumeLayout(false);
            this.tabMap.PerformLayout();
            this.tabSource.ResumeLayout(false);
            this.tabSource.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.TabPage tabSource;
        private System.Windows.Forms.TabPage tabMap;
        private System.Windows.Forms.TabPage tabLog;
        private System.Windows.Forms.TabPage tabChain;
        private System.Windows.Forms.Label lblSrcCon;
        private System.Windows.Forms.TextBox txtSrcCon;
        private System.Windows.Forms.Label lblTargCon;
        private System.Windows.Forms.TextBox txtTargCon;
        private System.Windows.Forms.Label lblSrcTable;
        private System.Windows.Forms.TextBox txtSrcTable;
        private System.Windows.Forms.Label lblSrcSQL;
        private System.Windows.Forms.TextBox txtSrcSQL;
        private System.Windows.Forms.Label lblMapTargTables;
        private System.Windows.Forms.ComboBox cboMapTargTables;
        private System.Windows.Forms.Button butMapAddTable;
        private System.Windows.Forms.Button butMapDelTable;
        private System.Windows.Forms.TreeView tvwMap;
        private System.Windows.Forms.Panel pnlMapNode;
        private System.Windows.Forms.CheckBox chkLogEnabled;
        private System.Windows.Forms.Label lblLogFile;
        private System.Windows.Forms.TextBox txtLogFile;
        private System.Windows.Forms.Button butLogFileBrowse;
        private System.Windows.Forms.Label lblLogFileOp;
        private System.Windows.Forms.ComboBox cboLogFileOp;
        private System.Windows.Forms.CheckBox chkAppendLog;
        private System.Windows.Forms.CheckBox chkLogEmailEnabled;
        private System.Windows.Forms.Label lblLogEmailAction;
        private System.Windows.Forms.ComboBox cboLogEmailAction;
        private System.Windows.Forms.CheckBox chkLogEmailAttach;
        private System.Windows.Forms.Label lblLogEmailTo;
        private System.Windows.Forms.TextBox txtLogEmailTo;
        private System.Windows.Forms.Label lblLogEmailFrom;
        private System.Windows.Forms.TextBox txtLogEmailFrom;
        private System.Windows.Forms.Label lblLogEmailCC;
        private System.Windows.Forms.TextBox txtLogEmailCC;
        private System.Windows.Forms.Label lblLogEmailSubject;
        private System.Windows.Forms.TextBox txtLogEmailSubject;
        private System.Windows.Forms.CheckBox chkTransLogging;
        private System.Windows.Forms.GroupBox grpTransFreq;
        private System.Windows.Forms.Label lblCommitRows;
        private System.Windows.Forms.NumericUpDown updnCommitRows;
        private System.Windows.Forms.CheckBox chkChain;
        private System.Windows.Forms.TextBox txtChain;
        private System.Windows.Forms.Button butChain;
        private System.Windows.Forms.CheckBox chkNoChainOnError;
    }
}
