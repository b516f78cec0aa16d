/*
 * Fixed-size dialog whose constructor copies the exception's error and help texts into two
 * read-only boxes; OK, which Enter also presses, gives DialogResult.OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace com.peltatec.inaport.ui
{
	/// <summary>
	/// Shows an MVUIException: its error text and, below, what the user can do about it.
	/// </summary>
	public class UIError : Form
	{
		private TextBox txtError;
		private TextBox txtHelp;
		private Button butOK;

		public UIError(MVUIException exc)
		{
			InitializeComponent();
			txtError.Text = exc.getErrMsgStr();
			txtHelp.Text = exc.getHelpMsgStr();
		}

		private void InitializeComponent()
		{
			this.txtError = new TextBox();
			this.txtHelp = new TextBox();
			this.butOK = new Button();
			this.SuspendLayout();
			// 
			// txtError
			// 
			this.txtError.Location = new Point(12, 12);
			this.txtError.Multiline = true;
			this.txtError.ReadOnly = true;
			this.txtError.ScrollBars = ScrollBars.Vertical;
			this.txtError.Size = new Size(420, 110);
			this.txtError.TabIndex = 0;
			// 
			// txtHelp
			// 
			this.txtHelp.Location = new Point(12, 130);
			this.txtHelp.Multiline = true;
			this.txtHelp.ReadOnly = true;
			this.txtHelp.ScrollBars = ScrollBars.Vertical;
			this.txtHelp.Size = new Size(420, 110);
			this.txtHelp.TabIndex = 1;
			// 
			// butOK
			// 
			this.butOK.DialogResult = DialogResult.OK;
			this.butOK.Location = new Point(352, 250);
			this.butOK.Size = new Size(80, 24);
			this.butOK.TabIndex = 2;
			this.butOK.Text = "OK";
			// 
			// UIError
			// 
			this.AcceptButton = this.butOK;
			this.ClientSize = new Size(444, 286);
			this.Controls.Add(this.txtError);
			this.Controls.Add(this.txtHelp);
			this.Controls.Add(this.butOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Inaport Error";
			this.ResumeLayout(false);
		}
	}
}
