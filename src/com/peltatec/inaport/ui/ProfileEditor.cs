/*
 * A dialog that loads an IPProfileData's connector, source, logging, email, transaction and
 * chaining settings into form controls and writes them back into the same object when OK is
 * pressed. The constructor fills the controls through loadState. saveState copies every control
 * value back and then has each viewer in m_viewers save its table node. Check-box handlers enable
 * or disable the controls that depend on them. The browse buttons take file names from file
 * dialogs, and the log browse also records its folder in the shared UI configuration.
 */
using System;
using System.IO;
using System.Windows.Forms;
using com.peltatec.inaport.config;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;

namespace com.peltatec.inaport.ui
{
    public partial class ProfileEditor : Form
    {
        /// <summary>
        /// The profile object itself, not a copy; its fields change only when saveState runs.
        /// </summary>
        private IPProfileData m_profile;

        /// <summary>
        /// Edits the profile in place: OK writes the fields into it. Tables added to or removed
        /// from the map tree change it at once.
        /// </summary>
        public ProfileEditor(IPProfileData profile)
        {
            InitializeComponent();
            Icon = InaportGUIJS.getHandle().getIcon();
            m_profile = profile;
            loadState();
            // Wired only now: loading a profile that emails its log must not run the check of the
            // email configuration.
            chkLogEmailEnabled.CheckedChanged += new EventHandler(chkLogEmailEnabled_CheckedChanged);
        }

        /// <summary>
        /// Sets enabled states directly as well as values, so the dependent controls match the
        /// loaded profile.
        /// </summary>
        private void loadState()
        {
            txtSrcCon.Text = m_profile.getSrcConnectorName();
            txtTargCon.Text = m_profile.getTargConnectorName();
            txtSrcTable.Text = m_profile.getSourceTableName();
            txtSrcSQL.Text = m_profile.getSrcSQLString();

            chkLogEnabled.Checked = m_profile.isLoggingEnabled();
            txtLogFile.Text = m_profile.getLogFileName();
            // Items are appended here, so loadState must run only once or each list would hold
            // duplicates.
            cboLogFileOp.Items.AddRange(IPProfileData.LOG_OP_TYPES);
            // A negative index from findIndex, such as -1 for an unknown op, is clamped to 0,
            // which selects the first entry.
            cboLogFileOp.SelectedIndex = Math.Max(0, IntToStr.findIndex(m_profile.getLogFileOp(), IPProfileData.LOG_OP_TYPES));
            chkAppendLog.Checked = m_profile.appendToLog();
            chkLogEmailEnabled.Checked = m_profile.isLogEmailEnabled();
            cboLogEmailAction.Items.AddRange(IPProfileData.LOG_OP_EMAIL_ACTIONS);
            cboLogEmailAction.SelectedIndex = Math.Max(0, IntToStr.findIndex(m_profile.getLogEmailOp(), IPProfileData.LOG_OP_EMAIL_ACTIONS));
            chkLogEmailAttach.Checked = m_profile.getLogEmailAttachFile();
            txtLogEmailTo.Text = m_profile.getLogEmailTo();
            txtLogEmailFrom.Text = m_profile.getLogEmailFrom();
            txtLogEmailCC.Text = m_profile.getLogEmailCC();
            txtLogEmailSubject.Text = m_profile.getLogEmailSubject();
            // The attach check box is left out of this list and stays enabled whatever the email
            // setting.
            foreach (Control ctl in new Control[] { cboLogEmailAction, txtLogEmailSubject, txtLogEmailTo, txtLogEmailFrom, txtLogEmailCC })
                ctl.Enabled = chkLogEmailEnabled.Checked;
            chkTransLogging.Checked = m_profile.isTransactionsEnabled();
            grpTransFreq.Enabled = chkTransLogging.Checked;
            // NumericUpDown throws on values below its Minimum, so a stored value of -5 is shown
            // as 0.
            updnCommitRows.Value = Math.Max(0, m_profile.getCommitRows());

            chkChain.Checked = m_profile.getRunAnotherTransform();
            txtChain.Text = m_profile.getNextTransform();
            txtChain.Enabled = butChain.Enabled = chkChain.Checked;
            chkNoChainOnError.Checked = m_profile.getNoChainOnError();
        }

        /// <summary>
        /// Connector and table names are trimmed; the SQL text and the log and email fields are
        /// stored exactly as typed.
        /// </summary>
        private void saveState()
        {
            m_profile.setSrcConnectorName(txtSrcCon.Text.Trim());
            m_profile.setTargConnectorName(txtTargCon.Text.Trim());
            m_profile.setSourceTableName(txtSrcTable.Text.Trim());
            m_profile.setSrcSQLString(txtSrcSQL.Text);

            m_profile.setLoggingEnabled(chkLogEnabled.Checked);
            m_profile.setLogFileName(txtLogFile.Text);
            // The cast relies on loadState having selected an item, so SelectedItem is not null.
            m_profile.setLogFileOp(((IntToStr)cboLogFileOp.SelectedItem).intNo);
            m_profile.setAppendToLog(chkAppendLog.Checked);
            m_profile.setLogEmailEnabled(chkLogEmailEnabled.Checked);
            m_profile.setLogEmailOp(((IntToStr)cboLogEmailAction.SelectedItem).intNo);
            m_profile.setLogEmailAttachFile(chkLogEmailAttach.Checked);
            m_profile.setLogEmailTo(txtLogEmailTo.Text);
            m_profile.setLogEmailFrom(txtLogEmailFrom.Text);
            m_profile.setLogEmailCC(txtLogEmailCC.Text);
            m_profile.setLogEmailSubject(txtLogEmailSubject.Text);
            m_profile.setTransactionsEnabled(chkTransLogging.Checked);
            // Decimal.ToInt32 truncates toward zero.
            m_profile.setCommitRows(Decimal.ToInt32(updnCommitRows.Value));

            m_profile.setRunAnotherTransform(chkChain.Checked);
            m_profile.setNextTransform(txtChain.Text);
            m_profile.setNoChainOnError(chkNoChainOnError.Checked);

            // Each table node viewer writes its own node's edits.
            foreach (TableNodeViewer viewer in m_viewers.Values)
                viewer.saveNode();
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // Saving comes before DialogResult, because setting DialogResult on a modal form
            // closes it.
            saveState();
            DialogResult = DialogResult.OK;
        }

        private void chkLogEmailEnabled_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            bool enabled = chkLogEmailEnabled.Checked;

            // The check runs before any control is enabled, so the email fields stay disabled when
            // email is not configured. The exception then propagates out of the event handler.
            if (enabled && !IPConfigData.getIPConfigData().getEmailConfig().isConfigured())
            {
                throw new MVUIException(MVErrors.UI_EMAIL_NOTDEF);
            }

            cboLogEmailAction.Enabled = enabled;
            txtLogEmailSubject.Enabled = enabled;
            txtLogEmailTo.Enabled = enabled;
            txtLogEmailFrom.Enabled = enabled;
            txtLogEmailCC.Enabled = enabled;
        }

        private void butLogFileBrowse_Click(System.Object sender, System.EventArgs e)
        {
            string newLogFileName = InaportGUIJS.saveFile("Log file name",
                IPConfigData.getIPConfigData().getUIData().LastUserLogDir,
                "log", "Log files (*.log)|*.log|All files (*.*)|*.*",
                "#P #D_#T");

            // A null result means the dialog was cancelled, and then nothing changes.
            if (newLogFileName != null)
            {
                txtLogFile.Text = (newLogFileName);
                // The folder is kept in the shared UI data so the next log browse opens there.
                IPConfigData.getIPConfigData().getUIData().LastUserLogDir = Path.GetDirectoryName(newLogFileName);
            }
        }

        private void chkTransLogging_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            grpTransFreq.Enabled = (chkTransLogging.Checked);
        }

        private void chkChain_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            bool enabled = chkChain.Checked;
            txtChain.Enabled = enabled;
            butChain.Enabled = enabled;
        }

        private void butChain_Click(System.Object sender, System.EventArgs e)
        {
            string choice = InaportGUIJS.openFile("Profile file name",
                IPConfigData.getIPConfigData().getUIData().getLastIPIDir(),
                "ipp", "Profile files (*.ipp)|*.ipp|All files (*.*)|*.*");

            // Unlike the log browse, the chosen folder is not stored in the UI data.
            if (choice != null)
            {
                txtChain.Text = (choice);
            }
        }
    }
}
