using System;
using System.IO;
using System.Windows.Forms;
using com.peltatec.inaport.config;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.ui
{
    public partial class ProfileEditor : Form
    {
        /// <summary>
        /// The action and address fields are usable only while emailed run logs are on.
        /// </summary>
        private void chkLogEmailEnabled_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            bool enabled = chkLogEmailEnabled.Checked;

            // The check runs only when the box becomes checked, so unchecking always succeeds.
            // When it throws, the box stays checked and the email fields keep their previous
            // enabled state.
            if (enabled && !IPConfigData.getIPConfigData().getEmailConfig().isConfigured())
            {
                throw new MVUIException(6102);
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

            // A null result means the dialog was cancelled, which leaves both the text box and the
            // remembered directory unchanged.
            if (newLogFileName != null)
            {
                txtLogFile.Text = (newLogFileName);
                // The chosen folder is remembered so the next log file browse starts there.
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

            // Cancelling the profile picker keeps the current chained profile name.
            if (choice != null)
            {
                txtChain.Text = (choice);
            }
        }
    }
}
