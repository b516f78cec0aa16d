using System;
using System.Collections;
using System.Xml;

namespace com.peltatec.utils.config
{
	/// <summary>
	/// ConfigBase objects filed under string keys (case sensitive). Each entry is saved as an
	/// "elt" node with a "key" attribute. A keyed object put here is re-filed when its key
	/// changes.
	/// </summary>
	public class ConfigHashtable : ConfigBase, IKeyChangeListener
	{
		private Hashtable m_table = new Hashtable();

		public ConfigHashtable()
		{
		}

		public int Count
		{
			get { return m_table.Count; }
		}

		/// <summary>Null when nothing is filed under key.</summary>
		public virtual object get(string key)
		{
			return m_table[key];
		}

		public virtual void put(string key, ConfigBase val)
		{
			m_table[key] = val;
			if (val is ConfigBaseKeyed)
				((ConfigBaseKeyed)val).addKeyChangeListener(this);
		}

		public virtual void put(ConfigBaseKeyed val)
		{
			put(val.getKey(), val);
		}

		public IDictionaryEnumerator GetEnumerator()
		{
			return m_table.GetEnumerator();
		}

		public void keyChanged(string oldKey, string newKey, ConfigBaseKeyed obj)
		{
			if (oldKey != null && m_table[oldKey] == obj)
			{
				m_table.Remove(oldKey);
				m_table[newKey] = obj;
			}
		}

		/// <summary>Copies the values too.</summary>
		public override object deepCopy()
		{
			ConfigHashtable ch = (ConfigHashtable)base.deepCopy();
			foreach (DictionaryEntry de in m_table)
				ch.put((string)de.Key, (ConfigBase)((ConfigBase)de.Value).deepCopy());
			return ch;
		}

		public override XmlElement save(XmlDocument doc, string objName)
		{
			XmlElement node = base.save(doc, objName);
			foreach (DictionaryEntry de in m_table)
			{
				XmlElement item = (XmlElement)addNode(doc, node, "elt", (ConfigBase)de.Value);
				item.SetAttribute("key", (string)de.Key);
			}
			return node;
		}

		public override object load(XmlNode root)
		{
			base.load(this, root);
			m_table.Clear();
			XmlNodeList children = root.ChildNodes;
			for (int i = 0; i < children.Count; i++)
			{
				XmlNode item = children.Item(i);
				if (item.Name.Equals("elt"))
					put(item.Attributes.GetNamedItem("key").InnerText, (ConfigBase)getNodeObj(item));
			}
			return this;
		}
	}
}
