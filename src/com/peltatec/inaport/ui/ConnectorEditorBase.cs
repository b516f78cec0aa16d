using System;
using System.Windows.Forms;
using com.peltatec.inaport.db.connectors;

namespace com.peltatec.inaport.ui
{
	/// <summary>
	/// Base form of the connector editors. Each editor overrides the two IConEdBase methods for
	/// its own connector type; the base only keeps the connector it was given.
	/// </summary>
	public class ConnectorEditorBase : Form, IConEdBase
	{
		private ConnectorBase m_conBase;

		public ConnectorEditorBase() : base()
		{
		}

		public virtual void setConnectorBase(ConnectorBase con)
		{
			m_conBase = con;
		}

		public virtual ConnectorBase getConnectorBase()
		{
			return m_conBase;
		}

		/// <summary>
		/// The whole number of seconds typed in a timeout box; other text is refused with a
		/// message, and the timeout keeps its current value.
		/// </summary>
		protected static int readTimeout(string text, string name, int current)
		{
			int timeout;
			if (Int32.TryParse(text, out timeout))
				return timeout;
			MessageBox.Show("The " + name + " timeout must be a whole number of seconds; it stays " + current + ".",
				"Timeout", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return current;
		}
	}
}
