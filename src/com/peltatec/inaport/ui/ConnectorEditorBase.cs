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
	}
}
