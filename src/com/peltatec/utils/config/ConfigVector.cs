using System;
using System.Collections;
using System.Xml;

namespace com.peltatec.utils.config
{
	/// <summary>
	/// An ordered list of ConfigBase objects and strings, saved element by element in order:
	/// a ConfigBase as an "elt" node (with its className), a string as a "str" node.
	/// </summary>
	public class ConfigVector : ConfigBase, IEnumerable
	{
		private ArrayList m_elts = new ArrayList();

		public ConfigVector()
		{
		}

		public int Count
		{
			get { return m_elts.Count; }
		}

		public virtual int Add(object o)
		{
			return m_elts.Add(o);
		}

		public virtual void addElement(object o)
		{
			m_elts.Add(o);
		}

		public virtual bool removeElement(object o)
		{
			int i = m_elts.IndexOf(o);
			if (i < 0)
				return false;
			m_elts.RemoveAt(i);
			return true;
		}

		public virtual object getElt(int index)
		{
			return m_elts[index];
		}

		/// <summary>
		/// The first keyed element whose key equals key, ignoring case; null when there is none.
		/// </summary>
		public virtual object getElt(string key)
		{
			foreach (object o in m_elts)
			{
				ConfigBaseKeyed kb = o as ConfigBaseKeyed;
				if (kb != null && String.Equals(kb.getKey(), key, StringComparison.OrdinalIgnoreCase))
					return kb;
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return m_elts.GetEnumerator();
		}

		/// <summary>Copies the ConfigBase elements too; strings are shared.</summary>
		public override object deepCopy()
		{
			ConfigVector cv = (ConfigVector)base.deepCopy();
			foreach (object o in m_elts)
			{
				ConfigBase cb = o as ConfigBase;
				cv.m_elts.Add(cb == null ? o : cb.deepCopy());
			}
			return cv;
		}

		public override XmlElement save(XmlDocument doc, string objName)
		{
			XmlElement node = base.save(doc, objName);
			foreach (object o in m_elts)
			{
				if (o is ConfigBase)
					addNode(doc, node, "elt", (ConfigBase)o);
				else
					addNode(doc, node, "str", (string)o);
			}
			return node;
		}

		public override object load(XmlNode root)
		{
			base.load(this, root);
			m_elts.Clear();
			XmlNodeList children = root.ChildNodes;
			for (int i = 0; i < children.Count; i++)
			{
				XmlNode item = children.Item(i);
				if (item.Name.Equals("elt"))
					m_elts.Add(getNodeObj(item));
				else if (item.Name.Equals("str"))
					m_elts.Add(getNodeStr(item));
			}
			return this;
		}
	}
}
