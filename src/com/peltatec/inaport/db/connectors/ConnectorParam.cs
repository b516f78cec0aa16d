using System;
using System.Xml;
using com.peltatec.utils.config;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// A single configurable parameter of a connector.
	/// </summary>
	public class ConnectorParam : ConfigBaseKeyed
	{
		public const String TRUE = "True";
		public const String FALSE = "False";

		/// <summary>
		/// Type codes are saved to XML as integers, so existing values must not be renumbered.
		/// </summary>
		public const int	TYPE_STR	= 10;			// general string (non-encrypted)
		public const int	TYPE_CRYPTSTR	= 12;		// User password equivalent
		public const int	TYPE_ENUM	= 20;			// choice string
		public const int	TYPE_DIR	= 30;			// directory string
		public const int	TYPE_FILE	= 40;			// file string (full path)
		public const int	TYPE_DATABASE	= 50;		// SQL database name
		public const int	TYPE_BOOL	= 60;			// boolean, either TRUE or FALSE
		public const int	TYPE_INT	= 70;			// any integer

		string	m_progName;			// name used by the program
		int		m_type;				// one of the TYPE_* values
		string	m_label;			// label to display to the user in the config dialog
		string	m_desc;				// description of the parameter, tells user what it's for
		string	m_value;			// value, string version
		bool	m_isEnum;			// true if this parameter has possible values

		static private log4net.ILog dlog =
			log4net.LogManager.GetLogger("debug." + typeof(ConnectorParam).FullName);

		public ConnectorParam()
		{
		}
        /// <summary>
        /// Constructor with type, program name, label and description
        /// </summary>
		public ConnectorParam(int type, string progName, string label, string desc)
		{
			m_type = type;
			m_progName = progName;
			m_label = label;
			m_desc = desc;

			// by default make key == program name
			setKey(progName);
		}
        /// <summary>
        /// Constructor that also takes a default value
        /// </summary>
        public ConnectorParam(int type, String defaultValue, string progName, 
            string label, string desc)
        {
			m_type = type;
			m_value = defaultValue;
			m_progName = progName;
			m_label = label;
			m_desc = desc;

			// by default make key == program name
			setKey(progName);
        }

		/// <summary>
		/// Copies every field, so a copied parameter does not share later setValue calls with the
		/// original.
		/// </summary>
		public override object deepCopy()
		{
			ConnectorParam csCopy = (ConnectorParam)base.deepCopy();

			csCopy.m_progName = m_progName;
			csCopy.m_type     = m_type;
			csCopy.m_label    = m_label;
			csCopy.m_desc     = m_desc;
			csCopy.m_value    = m_value;
			csCopy.m_isEnum   = m_isEnum;

			return csCopy;
		}

		/// <summary>
		/// Save the connector parameter as an XML element.
		/// </summary>
		public override XmlElement	save(XmlDocument doc, string objName)
		{
			XmlElement parentNode = base.save(doc, objName);

			addNode(doc, parentNode, "progName",	m_progName);
			addNode(doc, parentNode, "type",		m_type);
			addNode(doc, parentNode, "label",		m_label);
			addNode(doc, parentNode, "desc",		m_desc);

			// Only TYPE_CRYPTSTR values go through encrypt on save; all other types are written as
			// plain text.
			if (m_type == TYPE_CRYPTSTR)
				addNode(doc, parentNode, "value", encrypt(m_value));
			else
				addNode(doc, parentNode, "value", m_value);

			return parentNode;
		}

		/// <summary>
		/// Loads the connector parameter.
		/// </summary>
		public override object load(XmlNode root)
		{
			return load(this, root);
		}

		/// <summary>
		/// Load a connector parameter from an XML node.
		/// </summary>
		public object	load(ConnectorParam loadObj, XmlNode root)
		{
			XmlNode newNode;

			base.load(loadObj, root);

			XmlNodeList myNodes = root.ChildNodes;

			for (int i = 0; i < myNodes.Count; i++)
			{
				newNode = myNodes.Item(i);
				// The type is applied wherever its element appears. If "value" comes before "type"
				// in the XML, m_type still holds the old type when the value is read, so the value
				// may be decrypted, or left encrypted, according to that old type.
				if (newNode.Name.Equals("progName"))
					loadObj.m_progName = newNode.InnerText;
				else if (newNode.Name.Equals("type"))
					loadObj.m_type = getNodeInt(newNode);
				else if (newNode.Name.Equals("label"))
					loadObj.m_label = newNode.InnerText;
				else if (newNode.Name.Equals("desc"))
					loadObj.m_desc = newNode.InnerText;
				else if (newNode.Name.Equals("value"))
				{
					if (loadObj.m_type == TYPE_CRYPTSTR)
						loadObj.m_value = decrypt(newNode.InnerText);
					else
						loadObj.m_value = newNode.InnerText;
				}
			}
			return loadObj;
		}
		/// <summary>
		/// Returns what type of a parameter this is.
		/// One of the TYPE_* constants.
		/// </summary>
		public int getType()
		{
			return m_type;
		}

		/// <summary>
		/// Every connector has its own set of names it uses for its params
		/// You can change these names to anything you want, but you can _never_
		/// change them once you start using the connector!
		/// </summary>
		public string getProgName()
		{
			return m_progName;
		}
		/// <summary>
		/// This is private because you can never change it!
		/// </summary>
		private void setProgName(String newName)
		{
			// Renaming also rekeys the parameter, so the map key and progName stay equal.
			m_progName = newName;
			setKey(newName);
		}
        public String getLabel()
        {
            return m_label;
        }
        public String getDesc()
        {
            return m_desc;
        }

		public String getValue()
		{
			return m_value;
		}

		public void setValue(String val)
		{
			m_value = val;
		}
		public int getIntValue()
		{
			// An empty value is stored back as "0". Any non-numeric text makes Convert.ToInt32
			// throw FormatException.
			if (m_value == null || m_value.Equals(""))
			{
				m_value = "0";
				return 0;
			}
			return Convert.ToInt32(m_value);
		}

		public void setValue(int val)
		{
			m_value = System.Convert.ToString(val);
		}

		public bool getBoolValue()
		{
			if (m_value == null || m_value.Equals(""))
			{
				m_value = FALSE;
				return false;
			}
			// Convert.ToBoolean accepts only "True" or "False", ignoring case. Any other text
			// throws FormatException.
			return System.Convert.ToBoolean(m_value);
		}

		public void setValue(bool val)
		{
			if (val == true)
				m_value = TRUE;
			else
				m_value = FALSE;
		}

        public DateTime getDateTimeValue()
        {
            if (m_value == null || m_value.Equals(""))
            {
                // An unset value reads as DateTime.MinValue, stored as
                // "0001-01-01T00:00:00.0000000".
                m_value = DateTime.MinValue.ToString("O"); // default, round-trip date/time pattern, 2005-10-03T17:16:45.1515320Z
                return DateTime.MinValue;
            }
            return System.Convert.ToDateTime(m_value);
        }

        public void setValue(DateTime val)
        {
            m_value = val.ToString("O");  // default, round-trip date/time pattern, 2005-10-03T17:16:45.1515320Z
        }

		/// <summary>
		/// Gets the parameter as a string value formatted for the flexgrid.
		/// </summary>
		/// <returns></returns>
		public String getAsFlxStr()
		{
			// Tab-separated in the order label, value, description. A tab inside any of them would
			// shift the grid columns.
			return m_label + "\t" + m_value + "\t" + m_desc;
		}

	} // class ConnectorParam
}
