using System;
using System.Collections;
using System.Xml;

namespace com.peltatec.utils.config
{
	/// <summary>
	/// A ConfigBase with a string key, saved with the object, by which keyed collections
	/// (ConfigHashtable, ConfigVector.getElt(string)) find it. A change of key is told to the
	/// IKeyChangeListeners, so a table holding the object can file it under the new key.
	/// </summary>
	public class ConfigBaseKeyed : ConfigBase
	{
		private string m_key;
		private ArrayList m_listeners;

		public ConfigBaseKeyed()
		{
		}

		public virtual string getKey()
		{
			return m_key;
		}

		public virtual void setKey(string key)
		{
			string oldKey = m_key;
			m_key = key;
			if (m_listeners != null && !String.Equals(oldKey, key))
			{
				foreach (IKeyChangeListener l in (ArrayList)m_listeners.Clone())
					l.keyChanged(oldKey, key, this);
			}
		}

		public void addKeyChangeListener(IKeyChangeListener l)
		{
			if (m_listeners == null)
				m_listeners = new ArrayList();
			if (!m_listeners.Contains(l))
				m_listeners.Add(l);
		}

		/// <summary>The copy has the key but none of the listeners.</summary>
		public override object deepCopy()
		{
			ConfigBaseKeyed cb = (ConfigBaseKeyed)base.deepCopy();
			cb.m_key = m_key;
			return cb;
		}

		public override XmlElement save(XmlDocument doc, string objName)
		{
			XmlElement node = base.save(doc, objName);
			addNode(doc, node, "key", m_key);
			return node;
		}

		public override object load(XmlNode root)
		{
			return load(this, root);
		}

		protected override ConfigBase load(ConfigBase cb, XmlNode root)
		{
			base.load(cb, root);
			XmlNodeList children = root.ChildNodes;
			for (int i = 0; i < children.Count; i++)
			{
				XmlNode item = children.Item(i);
				if (item.Name.Equals("key"))
					((ConfigBaseKeyed)cb).m_key = getNodeStr(item);
			}
			return cb;
		}
	}
}
