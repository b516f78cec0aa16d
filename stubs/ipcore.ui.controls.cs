// Stand-in for ipcore.ui.controls, Peltatec's own WinForms control library, which is not in the commit and
// can't be had here. Only what the editors in ui/ use (ConnectorEditorACCPAC, ConnectorEditorACCPACOracle,
// ConnectorEditorOracle, FuzzyReview), written from those callers.
using System.Windows.Forms;

namespace ipcore.ui
{
}

namespace ipcore.ui.controls
{
	/// <summary>Borderless, read-only, word-wrapped text for a hint on a form (set through Lines).</summary>
	public class InfoText : TextBox
	{
		public InfoText()
		{
			Multiline = true;
			ReadOnly = true;
			WordWrap = true;
			BorderStyle = BorderStyle.None;
		}
	}

	/// <summary>A TextBox whose AutoSize the designer code sets as Auto_Size.</summary>
	public class IPTextBox : TextBox
	{
		public bool Auto_Size
		{
			get { return AutoSize; }
			set { AutoSize = value; }
		}
	}
}
