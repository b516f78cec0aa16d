/*
 * Writes configuration objects to XML elements and reads them back, with typed helpers for derived
 * types. save writes a className attribute plus version and saved children, and the addNode
 * overloads append further children, nesting another ConfigBase through its own save. load reads
 * those children back, and getNodeObj rebuilds a nested object from its className using the
 * captured assembly. A shared timestamp set by resetSaved is copied into each instance on save.
 * Its first 16 characters key encrypt and decrypt, so resetSaved must run before save for encrypt
 * to work on that object.
 */
using System;
using System.Reflection;
using System.Xml;
using log4net;

namespace com.peltatec.utils.config
{
	public class ConfigBase
	{
		private static ILog dlog;
		private const string V1 = "1";
		protected const string CURRENT_VER = "1";
		/// <summary>
		/// Process-wide UTC stamp, 17 characters once resetSaved runs; every instance saved
		/// afterward takes this same value.
		/// </summary>
		private static string m_saved;
		private string saved;
		protected string loadedVersion;
		internal static Assembly m_assy;
		/// <summary>
		/// Holds one default char, U+0000, used by decrypt's TrimEnd.
		/// </summary>
		private static char[] m_nullChar;
		static ConfigBase()
		{
			dlog = LogManager.GetLogger("debug."+typeof(ConfigBase).FullName);
			m_nullChar = new char[1];
			// Captured once; getNodeObj can only rebuild types found in this assembly.
			m_assy = Assembly.GetCallingAssembly();
		}
		public ConfigBase()
		{
		}

		public static void resetSaved()
		{
			ConfigBase.m_saved = DateTime.UtcNow.ToString("yyyyMMdd HH:mm:ss");
		}

		public virtual Object deepCopy()
		{
			ConfigBase cb = null;
			try
			{
				// Needs a public parameterless constructor on the runtime type; failures are
				// logged and rethrown. Only the saved stamp is carried over below.
				cb = (ConfigBase)Activator.CreateInstance(this.GetType());
			}
			catch(Exception ex)
			{
				string logMsg = Logging.BuildExceptionMsg(ex);
				dlog.Fatal("Exception in deepCopy on type: "+this.GetType().FullName+" from config. "+Environment.NewLine + logMsg);
				throw ex;
			}
			cb.saved = this.saved;
			return cb;
		}

		protected virtual String getVersion()
		{
			return CURRENT_VER;
		}

		protected virtual string getLoadedVersion()
		{
			return loadedVersion;
		}

		public virtual XmlElement save(XmlDocument doc, string objName)
		{
			XmlElement node = doc.CreateElement(objName);
			node.SetAttribute("className", this.GetType().FullName);
			this.addNode(doc, node, "version", this.getVersion());
			// The instance stamp follows the shared one, so a later encrypt on this object keys
			// off the stamp just written.
			this.saved = ConfigBase.m_saved;
			this.addNode(doc, node, "saved", ConfigBase.m_saved);
			return node;
		}

		protected XmlNode addNode(XmlDocument doc, XmlNode node, string name, ConfigBase obj)
		{
			XmlNode item;
			// A null child becomes a plain element with no className, which getNodeObj turns back
			// into null.
			if(obj == null)
			{
				item = doc.CreateElement(name);
				item.InnerText = "Null object";
			}
			else
			{
				item = obj.save(doc, name);
			}
			node.AppendChild(item);
			return item;
		}

		protected XmlNode addNode(XmlDocument doc, XmlNode node, string name, string value)
		{
			if(value == null)
			{
				value = "";
			}
			XmlNode item = doc.CreateElement(name);
			item.InnerText = value;
			node.AppendChild(item);
			return item;
		}

		protected XmlNode addNode(XmlDocument doc, XmlNode node, string name, int value)
		{
			XmlNode item = doc.CreateElement(name);
			item.InnerText = Convert.ToString(value);
			node.AppendChild(item);
			return item;
		}

		protected XmlNode addNode(XmlDocument doc, XmlNode node, string name, double value)
		{
			XmlNode item = doc.CreateElement(name);
			// Uses the current culture, as getNodeDouble does when parsing, so writer and reader
			// must share it.
			item.InnerText = value.ToString();
			node.AppendChild(item);
			return item;
		}

		protected XmlNode addNode(XmlDocument doc, XmlNode node, string name, DateTime value)
		{
			XmlNode item = doc.CreateElement(name);
			// Round-trip format keeps the kind and full precision; getNodeDateTime parses it with
			// Convert.ToDateTime.
			item.InnerText = value.ToString("o");
			node.AppendChild(item);
			return item;
		}

		protected XmlNode addNode(XmlDocument doc, XmlNode node, string name, bool value)
		{
			XmlNode item = doc.CreateElement(name);
			if(value ==true)
			{
				item.InnerText = "true";
			}
			else
			{
				item.InnerText = "false";
			}
			node.AppendChild(item);
			return item;
		}

		public virtual Object load(XmlNode root)
		{
			return this.load(this, root);
		}

		protected virtual ConfigBase load(ConfigBase cb, XmlNode root)
		{
			// Children are matched by exact name; a repeated name overwrites the earlier value,
			// and other names are skipped.
			XmlNodeList children = root.ChildNodes;
			for(int i=0;i<children.Count;i++)
			{
				XmlNode item = children.Item(i);
				if(item.Name.Equals("version"))
				{
					cb.loadedVersion = item.InnerText;
				}
				if(item.Name.Equals("saved"))
				{
					cb.saved = item.InnerText;
				}
			}
			return cb;
		}

		protected string getNodeStr(XmlNode node)
		{
			return node.InnerText;
		}

		protected int getNodeInt(XmlNode node)
		{
			return Convert.ToInt32(node.InnerText);
		}

		protected double getNodeDouble(XmlNode node)
		{
			return Convert.ToDouble(node.InnerText);
		}

		protected bool getNodeBool(XmlNode node)
		{
			// Case-insensitive, so "TRUE" gives true; any other text, including empty, gives
			// false.
			return node.InnerText.Equals("true", StringComparison.OrdinalIgnoreCase);
		}

		protected DateTime getNodeDateTime(XmlNode node)
		{
			return Convert.ToDateTime(node.InnerText);
		}

		protected object getNodeObj(XmlNode node)
		{
			XmlNode cNode;
			string cName="";
			try
			{
				// Non-element nodes have no attribute collection, which throws here and is logged
				// and rethrown.
				cNode = node.Attributes.GetNamedItem("className");
				if(cNode == null)
					return null;
				cName = cNode.InnerText;
				// An unknown class name makes GetType return null, so CreateInstance throws and
				// control goes to the catch.
				return ((ConfigBase)Activator.CreateInstance(ConfigBase.m_assy.GetType(cName))).load(node);
			}
			catch(Exception ex)
			{
				string logMsg = Logging.BuildExceptionMsg(ex);
				dlog.Fatal("Exception building type: " + cName +" from config. " + Environment.NewLine + logMsg);
				throw ex;
			}
		}

		private byte[] getBytes(String s)
		{
			byte[] b = new byte[s.Length];
			for(int i=0;i<s.Length;i++)
			{
				// One byte per char, keeping the low 8 bits: 'A' (65) becomes 65.
				b[i] = (byte)s[i];
			}
			return b;
		}

		protected string encrypt(string src)
		{
			if(src == null)
			src = "";
			// The key is the first 16 characters of saved, so a 17-character stamp loses its final
			// seconds digit; a null or shorter saved throws.
			com.peltatec.utils.tea.TinyEA tea = new com.peltatec.utils.tea.TinyEA(this.getBytes(saved.Substring(0,16)));
			byte[] data = getBytes(src);
			uint[] enc = tea.encode(data, data.Length);
			return tea.binToHex(enc);
		}

		protected string decrypt(string hexStr)
		{
			string keyStr = this.saved.Substring(0,16);
			com.peltatec.utils.tea.TinyEA tea = new com.peltatec.utils.tea.TinyEA(System.Text.Encoding.ASCII.GetBytes(keyStr));
			uint[] enc = tea.hexToBin(hexStr);
			byte[] result = tea.decode(enc);
			string r = System.Text.Encoding.ASCII.GetString(result);
			// Trailing U+0000 characters are removed from the decoded text.
			return r.TrimEnd(ConfigBase.m_nullChar);
		}
	}
}
