using System.Xml;

using com.peltatec.utils.config;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// The user's named connectors, saved in the program configuration.
	/// </summary>
	public class ConnectorLibrary : ConfigBase
	{
		private ConfigHashtable m_connectors;

		public ConnectorLibrary()
		{
			m_connectors = new ConfigHashtable();
		}

		/// <summary>
		/// The stored connector itself, or null; changes to it change the saved configuration.
		/// </summary>
		public ConnectorBase getConnectorByName(string name)
		{
			return (ConnectorBase)m_connectors.get(name);
		}

		/// <summary>
		/// A copy of the named connector for one run, or null; what the run changes on it
		/// (connections, tokens) stays out of the configuration.
		/// </summary>
		public ConnectorBase getConnector(string name)
		{
			ConnectorBase con = getConnectorByName(name);
			if (con == null)
				return null;
			return (ConnectorBase)con.deepCopy();
		}

		public override object deepCopy()
		{
			ConnectorLibrary copy = (ConnectorLibrary)base.deepCopy();
			copy.m_connectors = (ConfigHashtable)m_connectors.deepCopy();
			return copy;
		}

		public override XmlElement save(XmlDocument doc, string objName)
		{
			XmlElement node = base.save(doc, objName);
			addNode(doc, node, "connectors", m_connectors);
			return node;
		}

		public override object load(XmlNode root)
		{
			return load(this, root);
		}

		protected override ConfigBase load(ConfigBase cb, XmlNode root)
		{
			base.load(cb, root);
			foreach (XmlNode child in root.ChildNodes)
			{
				if (child.Name.Equals("connectors"))
				{
					ConfigHashtable loaded = (ConfigHashtable)getNodeObj(child);
					if (loaded != null)
						((ConnectorLibrary)cb).m_connectors = loaded;
				}
			}
			return cb;
		}
	}
}
