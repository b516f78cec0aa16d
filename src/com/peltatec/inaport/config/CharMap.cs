using System;
using System.Collections;
using System.Xml;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.config
{
	/// <summary>
	/// The character substitutions applied to text written to a target (ConnectorBase.doCharMap):
	/// remove NUL characters, remove character 255, and, when useCharMap is set, replace each
	/// mapped character by its replacement text. Saved with Tables.
	/// </summary>
	public class CharMap : ConfigBase
	{
		private bool m_removeNulls;
		private bool m_remove255;
		private bool m_useCharMap;
		private Hashtable m_map = new Hashtable();		// char -> replacement string

		public CharMap()
		{
		}

		public bool getRemoveNulls()
		{
			return m_removeNulls;
		}

		public bool getRemove255()
		{
			return m_remove255;
		}

		public bool getUseCharMap()
		{
			return m_useCharMap;
		}

		/// <summary>The replacement text for c, null when c is not mapped.</summary>
		public string mapChar(char c)
		{
			return (string)m_map[c];
		}

		public override object deepCopy()
		{
			CharMap cm = (CharMap)base.deepCopy();
			cm.m_removeNulls = m_removeNulls;
			cm.m_remove255 = m_remove255;
			cm.m_useCharMap = m_useCharMap;
			cm.m_map = (Hashtable)m_map.Clone();
			return cm;
		}

		/// <summary>Each mapping is a "map" node: attribute "from" holds the character code, the text the replacement.</summary>
		public override XmlElement save(XmlDocument doc, string objName)
		{
			XmlElement node = base.save(doc, objName);
			addNode(doc, node, "removeNulls", m_removeNulls);
			addNode(doc, node, "remove255", m_remove255);
			addNode(doc, node, "useCharMap", m_useCharMap);
			foreach (DictionaryEntry de in m_map)
			{
				XmlElement item = (XmlElement)addNode(doc, node, "map", (string)de.Value);
				item.SetAttribute("from", ((int)(char)de.Key).ToString());
			}
			return node;
		}

		public override object load(XmlNode root)
		{
			base.load(this, root);
			XmlNodeList children = root.ChildNodes;
			for (int i = 0; i < children.Count; i++)
			{
				XmlNode item = children.Item(i);
				if (item.Name.Equals("removeNulls"))
					m_removeNulls = getNodeBool(item);
				else if (item.Name.Equals("remove255"))
					m_remove255 = getNodeBool(item);
				else if (item.Name.Equals("useCharMap"))
					m_useCharMap = getNodeBool(item);
				else if (item.Name.Equals("map"))
					m_map[(char)Convert.ToInt32(item.Attributes.GetNamedItem("from").InnerText)] = getNodeStr(item);
			}
			return this;
		}
	}
}
